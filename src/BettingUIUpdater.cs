/*
 * Turns betting events into seat visuals, bet texts, totals and the check/fold buttons. Awake
 * finds the collaborators: buy-in buttons by tag, the buy-in stage UIs, GameTotals,
 * AllSeatsContext and BetCalculator. The public methods rely on those references being set. Seat
 * states come from BetCalculator's per-seat bets: seats with no bet go inactive, seats with a bet
 * wait, and the seat at the head of the bets queue takes action. Amounts shown per seat are the
 * ante/blind units multiplied by StakesScreen.CurStake and formatted with the currency code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BaseCode;

public class BettingUIUpdater : MonoBehaviour
{
    public RectTransform playerChipsPos;
    public RectTransform dealerChipsPos;
    public GameObject checkBtn, foldBtn;

    private LocalizedTextMeshPro[] betAmountTxts;

    BuyInStageUI[] buyInStageUIs;

    AllSeatsContext allSeats;
    GameTotals gameTotals;


    BetCalculator betCalculator;

    GameObject[] buyInBtns;

    private void Awake()
    {
        // Sorting by the last character of each parent's name lets buyInBtns[i] act as seat i's
        // button. For example, parents ending in '2', '0' and '1' give buttons ordered 0, 1, 2.
        buyInBtns = GameObject.FindGameObjectsWithTag("Buy In Btn").OrderBy(a => a.transform.parent.name.Last()).ToArray();

        buyInStageUIs = FindObjectsByType<BuyInStageUI>(FindObjectsInactive.Include,FindObjectsSortMode.None);

        gameTotals = FindFirstObjectByType<GameTotals>(FindObjectsInactive.Include);
        allSeats = FindFirstObjectByType<AllSeatsContext>(FindObjectsInactive.Include);
        betCalculator = FindFirstObjectByType<BetCalculator>(FindObjectsInactive.Include);

        // The text array follows allSeats.seats order, so SetSeatBetText(amount, i) addresses the
        // same seat i.
        betAmountTxts = allSeats.seats.Select(c => c.betText).ToArray();

        // Starts with check shown and fold hidden; UpdateCheckFoldButtons switches them later.
        checkBtn.SetActive(true);
        foldBtn.SetActive(false);
    }

    void Start()
    {
        // Start runs after Awake has filled betAmountTxts, and sets every seat's bet text to a
        // zero amount.
        for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
        {
            SetSeatBetText(0, i);
        }
    }

    public AllSeatsContext GetAllSeats()
    {
        return allSeats;
    }

    /// <summary>
    /// When restoring an unfinished game, the add-to-buy-in prompts are hidden first. Only seats
    /// with a nonzero stored buy-in are then activated; the others are left untouched.
    /// </summary>
    public void OnUnfishedGameInitialized(Game_Engine.EngineStateData args)
    {
        allSeats.HideAllAddToBuyIn();
        for (int i = 0; i < args.BuyInPerSeat.Length; i++)
        {
            if (args.BuyInPerSeat[i] != 0)
            {
                allSeats.seats[i].ActivateSeat();
            }
        }
    }

    public void OnUnfinishedGameDisplayed(Game_Engine.EngineStateData args, Queue<int> betsQueue)
    {
        // betsQueue must not be empty, because Queue.Peek throws on an empty queue. Its head is
        // the seat marked to take action.
        UpdateSeatSpritesPostBuyIn(betsQueue.Peek());
        for (int i = 0; i < args.BuyInPerSeat.Length; i++)
        {
            if (args.BuyInPerSeat[i] != 0)
            {
                // Shows the stored buy-in value as it is, with no stake multiplication.
                UpdateSeatBuyInText(i, args.BuyInPerSeat[i]);
            }
        }
    }

    public void UpdateSeatsBuyInTexts()
    {
        for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
        {
            // For example, 3 units at stake 0.5 shows 1.5, formatted with the currency code.
            UpdateSeatBuyInText(i, betCalculator.AnteAndBlindBets[i] * StakesScreen.CurStake);
        }
    }

    /// <summary>
    /// First every seat is set to inactive or wait by its bet, then currentSeat is switched to take
    /// action, overriding its wait state.
    /// </summary>
    public void UpdateSeatSpritesPostBuyIn(int currentSeat)
    {
        for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
        {
            if (!betCalculator.HasBetInSeat(i))
            {
                allSeats.SeatInactive(i);
            }
            else
            {
                allSeats.SeatWait(i);
            }
        }
        allSeats.SeatTakeAction(currentSeat);
    }

    public void UpdateTotalBet()
    {
        gameTotals.UpdateTotalBet(BetCalculator.GetTotalBet());
    }

    public void UpdateTotalWin()
    {
        gameTotals.UpdateTotalWin(BetManager.totalWin);
    }

    /// <summary>
    /// Marks the seat as bought in and moves the previously acting seat back to wait. A
    /// lastAnteIndex of -1 means there is none, and the same seat is skipped so it keeps its state.
    /// Once any bet exists, the buy-in stage buttons are switched off. The seat's own buy-in button
    /// is hidden and its text refreshed.
    /// </summary>
    public void UpdateOnAntePlaced(int anteIndex, int lastAnteIndex)
    {
        allSeats.BuyInSeat(anteIndex);
        if (lastAnteIndex != anteIndex && lastAnteIndex != -1)
        {
            allSeats.SeatWait(lastAnteIndex);
        }
        allSeats.SeatTakeAction(anteIndex);

        if (BetCalculator.GetTotalBet() != 0)
        {
            for (int i = 0; i < buyInStageUIs.Length; i++)
            {
                buyInStageUIs[i].SwitchBtns(false);
            }
        }
        buyInBtns[anteIndex].SetActive(false);
        UpdateSeatBuyInText(anteIndex, betCalculator.AnteAndBlindBets[anteIndex] * StakesScreen.CurStake);
    }

    /// <summary>
    /// While seats remain queued, a check puts the acting seat back to wait, seats without a bet go
    /// inactive, and the next queued seat takes action. With an empty queue, a check leaves the
    /// seat waiting if it still has a bet, otherwise inactive. Fold is applied last in either case,
    /// so the fold state wins.
    /// </summary>
    public void UpdateOnPlayerAction(PlayerActions action, int seat, Queue<int> betsQueue)
    {
        if (betsQueue.Count > 0)
        {
            if (action == PlayerActions.Check)
            {
                allSeats.SeatWait(seat);
            }
            for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
            {
                if (!betCalculator.HasBetInSeat(i))
                {
                    allSeats.SeatInactive(i);
                }
            }
            allSeats.SeatTakeAction(betsQueue.Peek());
        }
        else if (action == PlayerActions.Check)
        {
            if (betCalculator.HasBetInSeat(seat))
            {
                allSeats.SeatWait(seat);
            }
            else
            {
                allSeats.SeatInactive(seat);
            }
        }
        if (action == PlayerActions.Fold)
        {
            allSeats.SeatFold(seat);
        }
    }

    /// <summary>
    /// The losing seat is marked; every other active seat returns to wait.
    /// </summary>
    public void LoseHand(int index)
    {
        allSeats.seats[index].Lose();

        for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
        {
            if (i != index && allSeats.seats[i].isSeatActive)
            {
                allSeats.SeatWait(i);
            }
        }
    }

    /// <summary>
    /// Marks the winner, returns other active seats to wait, then refreshes the win total from
    /// BetManager.totalWin.
    /// </summary>
    public void WinHand(int index)
    {
        allSeats.seats[index].Win();

        for (int i = 0; i < allSeats.seats.Count; i++)
        {
            if (i != index)
            {
                if (allSeats.seats[i].isSeatActive)
                {
                    allSeats.SeatWait(i);
                }
            }
        }
        UpdateTotalWin();
    }

    /// <summary>
    /// The pushed seat's own visual is not changed here; only the other active seats return to wait
    /// before the win total is refreshed.
    /// </summary>
    public void PushHand(int index)
    {
        for (int i = 0; i < allSeats.seats.Count; i++)
        {
            if (i != index)
            {
                if (allSeats.seats[i].isSeatActive)
                {
                    allSeats.SeatWait(i);
                }
            }
        }
        UpdateTotalWin();
    }

    /// <summary>
    /// After the antes are approved, the bet display of each seat that holds no bet is hidden.
    /// </summary>
    public void UpdateOnAnteBetsApproved()
    {
        allSeats.HideAllAddToBuyIn();
        for (int i = 0; i < Game_Engine.EngineStateData.SEATS_IN_GAME; i++)
        {
            if (!betCalculator.HasBetInSeat(i))
            {
                allSeats.seats[i].bet.SetActive(false);
            }
        }
    }

    public void UpdateCheckFoldButtons(Queue<int> betsQueue)
    {
        // Count is checked first, so Peek is never reached on an empty queue. Check is shown while
        // the next queued seat has a nonzero hand bet; otherwise fold is shown.
        if (betsQueue.Count > 0 && betCalculator.BetPerHand[betsQueue.Peek()] != 0)
        {
            checkBtn.SetActive(true);
            foldBtn.SetActive(false);
        }
        else
        {
            //Message/Content: Inform the game to update and reflect that the player is now simply waiting for the Dealer's cards to be revealed.
            StaticActions.ChangeTextFold?.Invoke();
            checkBtn.SetActive(false);
            foldBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Only ante undos are handled. If an ante remains in the history, seat backgrounds are reset,
    /// the undone seat's text is refreshed and the most recent ante seat takes action. If the
    /// undone seat has no bet left, its buy-in button returns, its bet text goes to zero and the
    /// seat is un-bought. Both branches can run for one undo.
    /// </summary>
    public void UpdateOnBetUndo(BetAction betAction, BuyInBetHistory betHistory)
    {
        if (betAction.BetType != BaseCode.BetType.ANTE)
        {
            return;
        }
        BetAction _action = betHistory.GetMostRecentBet(BaseCode.BetType.ANTE);
        if (_action != null)
        {
            int actionSeat = _action.BetIndex;
            allSeats.ResetSeatsBackgrounds();
            UpdateSeatBuyInText(betAction.BetIndex, betCalculator.AnteAndBlindBets[betAction.BetIndex] * StakesScreen.CurStake);
            allSeats.SeatTakeAction(actionSeat);
        }

        if (!betCalculator.HasBetInSeat(betAction.BetIndex))
        {
            buyInBtns[betAction.BetIndex].SetActive(true);
            SetSeatBetText(0, betAction.BetIndex);
            allSeats.seats[betAction.BetIndex].UnBuy();
        }
    }

    #region New HandTexts

    public void SetSeatBetText(decimal betOnSeat, int index)
    {
        // The template with its placeholder is set before Format fills it with the formatted
        // amount.
        betAmountTxts[index].EnglishText = "BET: {0}";
        betAmountTxts[index].Format(NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(betOnSeat));
    }

    void UpdateSeatBuyInText(int index, decimal total)
    {
        string textT = NumberLocalizationHelper.FormatNumberWithCurrencyCodeAndLocale(total);
        // The same formatted text serves as both the ante and the blind value.
        allSeats.seats[index].anteValueT = textT;
        allSeats.seats[index].blindValueT = textT;
    }

    #endregion
}
