/*
 * Entering the flop state runs the base entry and then starts a coroutine. The coroutine sets the
 * time scale, stops betting and deals the table's middle cards into the community container. It
 * then refreshes player hands and, if waitForBets is set, asks the state controller to wait for
 * bets. A card is flipped with sound when the round is complete or the loaded round comes before
 * the flop bet. Otherwise it is placed straight into its slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseCode;
using UnityEngine;

internal class FlopState : BaseBetState
{
    public Action onDealtCards;

    public override void EnterState()
    {
        base.EnterState();
        StartCoroutine(Flop());
    }

    public override void ExitState()
    {
    }

    private IEnumerator Flop()
    {
        Time.timeScale = CustomTimeScale;
        allBetStatesContext.BetManager.StopBetting();

        // Hands are refreshed only after every community card has been assigned.
        yield return StartCoroutine(OpenFlop());
        RefreshPlayerHands();

        if (waitForBets)
        {
            allBetStatesContext.stateController.WaitForBets();
        }
    }

    IEnumerator OpenFlop()
    {
        List<Card> communityCards = allBetStatesContext.Table.GetMiddleCards();

        // Flop cards fill slots from 0 up, while turn and river cards use offsets 3 and 6.
        for (int i = 0; i < communityCards.Count; i++)
        {
            if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete()
                || Singleton<LastGameOutcomeManager>.Instance.LoadedRound <
                BettingRounds.FlopBet)
            {
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(
                    communityCards[i],
                    int.MinValue);

                // The flip coroutine is not awaited, so only the dealing sound paces each card.
                StartCoroutine(Helper.RotateCard(allBetStatesContext.CommunityCardsContainer.playerCards[i].GetComponent<UnityEngine.UI.Image>(),
                    allBetStatesContext.CommunityCardsContainer.cardBack, 0.5f,
                    allBetStatesContext.CommunityCardsContainer.playerCardsPositions[i].rotation.z));
                yield return StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.CardDealingCommunity));
            }
            else
            {
                // This path places card i directly in slot i, with no flip or sound.
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(communityCards[i],
                    i);
            }
        }

        // Subscribers are notified once, after the last card is assigned.
        onDealtCards?.Invoke();

        yield break;
    }
}
