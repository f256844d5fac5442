/*
 * Entering starts a coroutine that sets the time scale and runs the base entry. It then hides the
 * seats arrow, waits one second and deals the table's bottom cards into community slots from 6 up.
 * Cards are flipped with sound when the round is complete or the loaded round comes before the
 * river bet. Otherwise each card is placed directly. Afterwards hands refresh, onDealtCards fires,
 * and after another second the arrow returns. A wait for bets is requested only if waitForBets is
 * set. Bet, Check and Fold do nothing here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseCode;
using UnityEngine;


internal class RiverState : BaseBetState
{
    public Action onDealtCards;

    public override void Bet()
    {
    }

    public override void Check()
    {
    }

    public override void EnterState()
    {
        StartCoroutine(RiverBet());
    }

    public override void ExitState()
    {
    }

    public void Fold()
    {
    }

    private IEnumerator RiverBet()
    {
        Time.timeScale = CustomTimeScale;
        // Base entry runs inside the coroutine, after the time scale is set. StartCoroutine runs
        // this code before returning.
        base.EnterState();
        allBetStatesContext.SeatsArrow.Disable();
        yield return new WaitForSeconds(1f);

        List<Card> communityCards = allBetStatesContext.Table.GetBottomCards();

        for (int i = 0; i < communityCards.Count; i++)
        {
            if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete()
                || Singleton<LastGameOutcomeManager>.Instance.LoadedRound <
                BettingRounds.RiverBet)
            {
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(
                    communityCards[i],
                    int.MinValue);

                // Card i goes to slot i + 6, so the first bottom card lands in slot 6, after the
                // flop and turn slots.
                StartCoroutine(Helper.RotateCard(allBetStatesContext.CommunityCardsContainer.playerCards[i + 6].GetComponent<UnityEngine.UI.Image>(),
                    allBetStatesContext.CommunityCardsContainer.cardBack, 0.5f,
                    allBetStatesContext.CommunityCardsContainer.playerCardsPositions[i + 6].rotation.z));
                yield return StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.CardDealingCommunity));
            }
            else
            {
                // This direct path uses the same offset, placing card i in slot i + 6 without a
                // flip.
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(communityCards[i],
                    i + 6);
            }
        }

        RefreshPlayerHands();
        onDealtCards?.Invoke();

        yield return new WaitForSeconds(1f);
        // The arrow is re-enabled one scaled second after onDealtCards fires, and before any wait
        // for bets is requested.
        allBetStatesContext.SeatsArrow.Enable();

        if (waitForBets)
        {
            allBetStatesContext.stateController.WaitForBets();
        }
    }
}
