/*
 * Entering stops betting and shows bet UI for each seat with a nonzero buy-in. It then starts the
 * pre-flop coroutine. When the round is complete, dealer cards are shown face down, then
 * community, dealer and player cards are moved into place with sound and short pauses. Otherwise
 * every card jumps straight into position. Both paths end by updating seat sprites for the active
 * seat and, if waitForBets is set, asking the controller to wait for bets.
 */
using System.Collections;
using System.Collections.Generic;
using BaseCode;
using UnityEngine;

internal class PostBuyInState : BaseBetState
{
    public override void EnterState()
    {
        base.EnterState();
        allBetStatesContext.BetManager.StopBetting();
        
        for (int j = 0; j < allBetStatesContext.AllSeats.seats.Count; j++)
        {
            // BuyInPerSeat is indexed by seat position, so it must have at least as many entries
            // as there are seats.
            if (allBetStatesContext.gameSessionData.LastEngineState.BuyInPerSeat[j] != 0)
            {
                allBetStatesContext.AllSeats.ShowSeatsBetUI(j);
            }
        }

        StartCoroutine(PreFlop());
    }

    public override void ExitState()
    {
    }

    private IEnumerator PreFlop()
    {
        Time.timeScale = CustomTimeScale;
        allBetStatesContext.BetManager.StopBetting();

        if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete())
        {
            allBetStatesContext.DealerCardsContainer.AssignCards();

            // The loop is bounded by the positions count but indexes playerCards, so playerCards
            // must be at least as long.
            for (int i = 0; i < allBetStatesContext.DealerCardsContainer.playerCardsPositions.Count; i++)
            {
                allBetStatesContext.DealerCardsContainer.playerCards[i].GetComponent<UnityEngine.UI.Image>().sprite = allBetStatesContext
                    .CardBackSprite;
            }
        }

        // WaitForSeconds uses scaled time, so this half second stretches or shrinks with the
        // CustomTimeScale set above.
        yield return new WaitForSeconds(0.5f);
        // The completion check runs again after the wait rather than reusing the first result.
        if (Singleton<LastGameOutcomeManager>.Instance.GameRoundComplete())
        {
            Singleton<AudioManager>.Instance.PlaySound(AudioClipNames.CardDealingPlayer);
            // Community cards finish moving before dealer cards start, because each move is
            // awaited in turn.
            yield return StartCoroutine(allBetStatesContext.CommunityCardsContainer.MoveCardsToPositionsCoroutine());
            yield return StartCoroutine(allBetStatesContext.DealerCardsContainer.MoveCardsToPositionsCoroutine());

            Singleton<AudioManager>.Instance.PlaySound(AudioClipNames.CardDealingPlayer);

            // PlayerHands is read with the same index, so it must have one entry for each card
            // container.
            for (int i = 0; i < allBetStatesContext.PlayerCardsContainers.Count; i++)
            {
                allBetStatesContext.PlayerCardsContainers[i].AssignCards();
                allBetStatesContext.PlayerCardsContainers[i].AssignCardsToList(allBetStatesContext.PlayerHands[i]);
                allBetStatesContext.PlayerCardsContainers[i].MoveCardsToPositions();

                // Each player's cards start moving 0.2 scaled seconds after the previous player's
                // cards.
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            // This path plays no sound and has no waits, so cards appear in place within the same
            // frame.
            allBetStatesContext.CommunityCardsContainer.InstantMoveCardsToPosition();
            allBetStatesContext.DealerCardsContainer.InstantMoveCardsToPosition();

            for (int i = 0; i < allBetStatesContext.PlayerCardsContainers.Count; i++)
            {
                allBetStatesContext.PlayerCardsContainers[i].AssignCards();
                allBetStatesContext.PlayerCardsContainers[i].AssignCardsToList(allBetStatesContext.PlayerHands[i]);
                allBetStatesContext.PlayerCardsContainers[i].InstantMoveCardsToPosition();
            }
        }

        // Seat sprites are updated on both paths, after all cards have been placed.
        allBetStatesContext.BettingUIUpdater.UpdateSeatSpritesPostBuyIn(allBetStatesContext.BetManager.CurrentActiveSeat);

        if (waitForBets)
        {
            allBetStatesContext.stateController.WaitForBets();
        }
    }
}
