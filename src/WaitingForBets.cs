/*
 * Opens the main bet panel, enables betting, and waits each frame until BetManager clears canBet,
 * then closes the panel.
 */
using System.Collections;
using UnityEngine;

internal class WaitingForBets : BaseBetState
{
    public override void EnterState()
    {
        Time.timeScale = CustomTimeScale;
        StartCoroutine(WaitForBets());
    }

    public override void ExitState()
    {
    }

    protected IEnumerator WaitForBets()
    {
        Time.timeScale = CustomTimeScale;
        yield return new WaitForSeconds(1f);

        allBetStatesContext.MainGameBetPanel.gameObject.SetActive(true);

        allBetStatesContext.BetManager.StartBetting();

        yield return StartCoroutine(allBetStatesContext.MainGameBetPanel.EnterAnimation());

        // Set only after the entry animation, so bets cannot be placed while the panel is still
        // animating in.
        allBetStatesContext.BetManager.canBet = true;

        // Other code ends the wait by setting canBet false; until then this loop polls once per
        // frame.
        while (allBetStatesContext.BetManager.canBet)
        {
            yield return null;
        }

        yield return StartCoroutine(allBetStatesContext.MainGameBetPanel.ExitAnimation());

        allBetStatesContext.MainGameBetPanel.gameObject.SetActive(false);
    }
}
