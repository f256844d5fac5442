/*
 * Entering runs the base entry and starts a coroutine that sets the time scale, hides the seats
 * arrow and waits one second. It then deals the table's top cards into community slots from 3 up.
 * Cards are flipped with sound when the round is complete or the loaded round comes before the
 * turn bet. Otherwise each card is placed directly. Hands and hand texts then refresh and
 * onDealtCards fires. A wait for bets is requested only if waitForBets is set, and the arrow is
 * shown again last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseCode;
using UnityEngine;

internal class TurnState : BaseBetState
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
        base.EnterState();
        StartCoroutine(TurnBet());
    }

    public override void ExitState()
    {
    }

    private IEnumerator TurnBet()
    {
        Time.timeScale = CustomTimeScale;
        allBetStatesContext.SeatsArrow.Disable();
        // This one-second wait is in scaled time, so it follows the CustomTimeScale set just
        // above.
        yield return new WaitForSeconds(1f);

        List<Card> communityCards = allBetStatesContext.Table.GetTopCards();

        for (int i = 0; i < communityCards.Count; i++)
        {
            if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete()
                || Singleton<LastGameOutcomeManager>.Instance.LoadedRound <
                BettingRounds.TurnBet)
            {
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(
                    communityCards[i],
                    int.MinValue);

                // Card i goes to slot i + 3, so the first top card lands in slot 3, right after
                // the three flop slots 0 to 2.
                StartCoroutine(Helper.RotateCard(allBetStatesContext.CommunityCardsContainer.playerCards[i + 3].GetComponent<UnityEngine.UI.Image>(),
                    allBetStatesContext.CommunityCardsContainer.cardBack, 0.5f,
                    allBetStatesContext.CommunityCardsContainer.playerCardsPositions[i + 3].rotation.z));
                yield return StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.CardDealingCommunity));
            }
            else
            {
                // This direct path uses the same i + 3 offset as the flip path.
                allBetStatesContext.CommunityCardsContainer.AssignSingleCard(communityCards[i],
                    i + 3);
            }
        }

        RefreshPlayerHands();
        // Hand texts are built from PlayerHands only after RefreshPlayerHands has updated them.
        allBetStatesContext.HandTextsDisplayer.UpdateHandTexts(allBetStatesContext.PlayerHands);
        onDealtCards?.Invoke();

        if (waitForBets)
        {
            allBetStatesContext.stateController.WaitForBets();
        }

        // Unlike the river state, the arrow is re-enabled after the wait-for-bets request, not
        // before it.
        allBetStatesContext.SeatsArrow.Enable();
    }
}
