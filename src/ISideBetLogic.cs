/*
 * Contract for side-bet resolution in three coroutine steps: pre, main and post. Each step takes a
 * seat, a total win, a win flag that defaults to true, and an optional card glow list that
 * defaults to null.
 */
using System.Collections;
using System.Collections.Generic;

public interface ISideBetLogic
{
    IEnumerator Resolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);
    IEnumerator PreResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);
    IEnumerator PostResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);
}
