using System;
using System.Collections.Generic;
using System.Linq;
using BaseCode;
using UnityEngine;

/// <summary>
/// Undo history for side bets; ante bets are never undone here, and cancelling keeps the remaining
/// bets in their original stack order.
/// </summary>
public class SideBetsHistory : BuyInBetHistory, IReferenceRequest
{
    private SideBetsMenu sideBetsPayoutTable;

    /// <summary>
    /// Cancels the most recent bet of whichever side bet is currently selected in the payout table.
    /// </summary>
    public override void CancelBetAction(bool cancelAll) {
        CancelBetAction(cancelAll, GetBetTypeFromSideBetsIds(sideBetsPayoutTable.CurrentSideBetsId));
    }

    /// <summary>
    /// Removes only the most recently pushed bet of the given type, or every bet of that type when
    /// cancelAll is set. Throws for ANTE, and does nothing on an empty stack or when no bet of that
    /// type exists.
    /// </summary>
    public void CancelBetAction(bool cancelAll, BetType betTypeToCancel) {
        if (betTypeToCancel == BetType.ANTE) {
            throw new Exception("Ante bet cannot be undone in side bets history");
        }
        if (betsStack.Count == 0) {
            return;
        }

        // Bets popped above the match are held here so they can be pushed back in their original
        // order.
        var tempStack = new Stack<BetAction>();
        BetAction betActionToCancel = null;

        // Iterate the stack, looking for a BetAction with the matching BetType
        while (betsStack.Count > 0 && betActionToCancel == null) {
            BetAction betAction = betsStack.Pop();
            if (betAction.BetType == betTypeToCancel) {
                betActionToCancel = betAction;
                // Found the item to cancel, keep the others in the same position in the stack
            }
            else {
                tempStack.Push(betAction);
            }
        }

        // The found bet is already popped, so CancelAllBetsOfBetType only removes and reports the
        // remaining ones; the found one is reported just below.
        if (betActionToCancel != null && cancelAll) {
            CancelAllBetsOfBetType(betActionToCancel.BetType);
        }

        if (betActionToCancel != null) {
            onUndoBet?.Invoke(this, betActionToCancel);
        }

        // Store the iterated items back in the stack without the cancelled item
        while (tempStack.Count > 0) {
            betsStack.Push(tempStack.Pop());
        }
    }

    public void ClearAllSideBets() {
        // Every BetType value except ANTE, so the ante stays on the stack until the final Clear.
        int[] values = ((int[])Enum.GetValues(typeof(BetType))).Where((int number) => number != (int)BetType.ANTE).ToArray();
        for (int i = 0; i < values.Length; i++) {
            CancelBetAction(true, (BetType)values[i]);
        }

        // Also drops the ante entries that the loop above left in place.
        betsStack.Clear();
    }


    /// <summary>
    /// Removes every bet of the given type and raises onUndoBet once per removed bet, starting with
    /// the newest.
    /// </summary>
    private void CancelAllBetsOfBetType(BetType betTypeToCancel) {
        if (betsStack.Count == 0) {
            return;
        }

        var tempStack = new Stack<BetAction>();
        var betsToCancel = new List<BetAction>();

        // Iterate the stack, looking for a BetAction with the matching BetType
        while (betsStack.Count > 0) {
            BetAction betAction = betsStack.Pop();
            if (betAction.BetType == betTypeToCancel) {
                // Found the item to cancel, keep the others in the same position in the stack
                betsToCancel.Add(betAction);
            }
            else {
                tempStack.Push(betAction);
            }
        }

        foreach (BetAction bet in betsToCancel) {
            onUndoBet?.Invoke(this, bet);
        }
     
        // Store the iterated items back in the stack without the cancelled item
        while (tempStack.Count > 0) {
            betsStack.Push(tempStack.Pop());
        }
       
    }

    public void ResolveReferences(IReferenceHolder holder) {
        // Looked up by type in the scene rather than taken from the holder; stays null if no
        // SideBetsMenu exists, which makes the single-argument CancelBetAction throw.
        sideBetsPayoutTable = UnityEngine.Object.FindFirstObjectByType<SideBetsMenu>();
    }

    /// <summary>
    /// Only the four side bets map; any other id, including one for the ante, throws.
    /// </summary>
    public BetType GetBetTypeFromSideBetsIds(SideBetsId sideBetId) {
        switch (sideBetId) {
            case SideBetsId.TwoBet:
                return BetType.TWO_BET;
            case SideBetsId.ThreeBet:
                return BetType.THREE_BET;
            case SideBetsId.ThreeCardCombo:
                return BetType.THREE_CARD_COMBO;
            case SideBetsId.NineCardComboBet:
                return BetType.NINE_CARD_COMBO;
            default:
                throw new Exception("Could not find matchin BetType for sideBetId");
        }
    }
}
