/*
 * Base for the betting states. Awake finds the scene's shared AllBetStatesContext, throwing if
 * there is none, and marks the state as waiting for bets until SetDontWaitForBets clears the flag.
 * RefreshPlayerHands pushes the context's hands to the hand texts and to each seat's strength
 * meter.
 */
using Assets.Scripts.Game_Flow_Scripts.State_machine;
using System;
using UnityEngine;

public abstract class BaseBetState : BaseGameState
{
    protected bool waitForBets;

    protected AllBetStatesContext allBetStatesContext;

    protected void Awake()
    {
        allBetStatesContext = FindFirstObjectByType<AllBetStatesContext>();
        if (allBetStatesContext == null)
        {
            Debug.LogError("Could not find AllBetStatesContext in scene.");
            throw new Exception("Could not find AllBetStatesContext in scene.");
        }
        waitForBets = true;
    }

    public virtual void Check()
    {
    }

    public virtual void Bet()
    {
    }

    public void SetDontWaitForBets() => waitForBets = false;

    protected void RefreshPlayerHands()
    {
        allBetStatesContext.HandTextsDisplayer.UpdateHandTexts(allBetStatesContext.PlayerHands);
        for (int index = 0; index < allBetStatesContext.PlayerHands.Length; index++)
        {
            allBetStatesContext.AllSeats.seats[index].strengthMeter.Show();
            // Seat i shows hand i, scaled by 9: HandNum 3 gives a meter value of about 0.33.
            float value = allBetStatesContext.PlayerHands[index].HandNum / 9f;
            allBetStatesContext.AllSeats.seats[index].strengthMeter.value = value;
        }
    }
}
