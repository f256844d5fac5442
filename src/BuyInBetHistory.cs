/*
 * Keeps a stack of placed bet actions so that bets can be undone newest first, and lets callers
 * drop bets by type and index. PlaceBet pushes a bet, CancelBetAction pops one and raises
 * onUndoBet so listeners can reverse it, and the two clear methods rebuild the stack without the
 * matching entries while keeping the rest in their order. Awake creates the stack, so it must run
 * before any other call here.
 */
using System;

using System.Linq; using UnityEngine;

using BaseCode;
using System.Collections.Generic;

public class BuyInBetHistory : MonoBehaviour
{
    protected Stack<BetAction> betsStack;

    protected IReferenceHolder holder;

    public EventHandler<BetAction> onUndoBet;

    public void Awake()
    {
        betsStack = new Stack<BetAction>();
    }

    public void CancelAllBets()
    {
        // Each pass pops one entry, so the loop ends once the stack is empty, even when a popped
        // BetAll entry empties it early through the nested call.
        while (betsStack.Count != 0)
        {
            CancelBetAction();
        }
    }

    public void CancelBetAction()
    {
        CancelBetAction(false);
    }

    public virtual void CancelBetAction(bool cancelAll)
    {
        if (betsStack.Count == 0)
        {
            return;
        }
        // Only the popped entry is removed here; bets placed before it stay on the stack for later
        // undos.
        BetAction mostRecentBet = betsStack.Pop();
        // A BetAll entry raises no onUndoBet of its own; instead every bet still below it is
        // undone one by one, each with its own event.
        if (mostRecentBet.BetAll)
        {
            CancelAllBets();
            return;
        }

        onUndoBet?.Invoke(this, mostRecentBet);
    }

    public void ClearBetsByIndexAndType(BetType betType, int index)
    {
        // Two passes are needed: the first drops plain bets matching both type and index, and the
        // second takes that index out of BetAll entries of the same type.
        ClearBetsMatchingCondition(bet => bet.BetType == betType && bet.BetIndex == index);
        ClearIndexFromBetAllBetType(index, betType);
    }

    protected void ClearBetsMatchingCondition(Func<BetAction, bool> predicate)
    {
        if (betsStack.Count == 0)
        {
            return;
        }

        Stack<BetAction> tempStack = new Stack<BetAction>();

        // Popping into tempStack reverses the order, and popping it back restores it. With A on
        // top, then B, then C, removing B leaves tempStack with C on top of A, and the refill
        // gives A on top of C again.
        while (betsStack.Count > 0)
        {
            BetAction currentBet = betsStack.Pop();
            if (!predicate(currentBet))
            {
                tempStack.Push(currentBet);
            }
        }

        // Refill the original stack
        while (tempStack.Count > 0)
        {
            betsStack.Push(tempStack.Pop());
        }
    }

    protected void ClearIndexFromBetAllBetType(int index, BetType betType)
    {
        if (betsStack.Count == 0)
        {
            return;
        }

        Stack<BetAction> tempStack = new Stack<BetAction>();

        while (betsStack.Count > 0)
        {
            BetAction currentBet = betsStack.Pop();

            if (currentBet is BetAllAction && currentBet.BetType == betType)
            {
                BetAllAction betAll = (BetAllAction)currentBet;
                // A BetAll entry of that type loses just this index; it is dropped only once it
                // has no indexes left, so with indexes {1, 2} removing 1 keeps it with {2}.
                betAll.BetIndexes.Remove(index);

                if (betAll.BetIndexes.Count > 0)
                {
                    tempStack.Push(betAll);
                }
            }
            else
            {
                tempStack.Push(currentBet);
            }
        }

        // Refill the original stack
        while (tempStack.Count > 0)
        {
            betsStack.Push(tempStack.Pop());
        }
    }

    public void PlaceBet(BetAction anteBetAction)
    {
        betsStack.Push(anteBetAction);
    }

    public BetAction GetMostRecentBet(BetType betTypeToFind)
    {
        // A Stack enumerates from the top, so this returns the most recently placed bet of that
        // type, or null when there is none.
        return betsStack.FirstOrDefault(a => a.BetType == betTypeToFind);
    }

    public bool IsBetsStackEmpty()
    {
        return betsStack.Count == 0;
    }
}
