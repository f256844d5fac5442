/*
 * Drives the buy-in and the betting rounds for the seats. PlaceAnte records each seat's ante in
 * the buy-in history and in BetCalculator. ApproveAnteBets then checks the limits, builds the
 * first queue of seats holding bets and raises OnFinalizedBuyIn. Bet, Check and Fold only announce
 * an action through OnPlaceBetOrCheck. The matching server response in OnReceivedRGSResponse
 * applies it to the seat at the front of betsQueue, and a new queue is built whenever one empties
 * until the fourth has run out. Wins and pushes add to the static totalWin, and the round's antes
 * are kept in LastRoundBetData for AutoBet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game_Engine;
using Newtonsoft.Json;
using UnityEngine;
using BaseCode;

/// <summary>
/// Snapshot of one round's bets kept between rounds; the shown code fills only anteAndBlindBets, in
/// OnDisable, and AutoBet reads it back.
/// </summary>
public class BetHistoryContainer
{
    public Dictionary<SideBetsId, decimal[]> SideBetBets;
    public decimal[] anteAndBlindBets;
    public decimal lastRoundStake;
}

public class BetManager : MonoBehaviour
{
    /// <summary>
    /// Static so it outlives this component; it is null until the first OnDisable, and AutoBet does
    /// nothing while it is null.
    /// </summary>
    public static BetHistoryContainer LastRoundBetData { get; set; }

    [HideInInspector] public bool canBet = false;
    /// <summary>
    /// While true, Bet, Check and Fold are ignored; StartBetting clears it and StopBetting sets it
    /// again.
    /// </summary>
    [HideInInspector] public bool canMainGameBet = true;

    /// <summary>
    /// Counts BuildQueue calls: 0 during the buy-in, when PlaceAnte accepts antes, then 1 after
    /// ApproveAnteBets. Betting stops when a queue built at count 4 empties.
    /// </summary>
    [HideInInspector] public int timesBuilt;

    public decimal _selectedChipFaceValue = 5;

    public decimal selectedChipFaceValue
    {
        get => _selectedChipFaceValue;
        // Also writes the static BetCalculator.AnteBet, so CurrentBet and the next PlaceAnte use
        // the new chip value.
        set
        {
            _selectedChipFaceValue = value;
            BetCalculator.AnteBet = _selectedChipFaceValue;
        }
    }

    public decimal CurrentBet => BetCalculator.AnteBet;
    /// <summary>
    /// The seat at the front of the queue, or the seat of the last placed ante before any queue
    /// exists.
    /// </summary>
    public int CurrentActiveSeat => betsQueue.Count > 0 ? betsQueue.Peek() : currentAnteIndex;
    [HideInInspector] public int currentAnteIndex = -1;

    private Queue<int> betsQueue = new Queue<int>();
    private PlayerActions lastPlayerAction;

    private BuyInBetHistory betHistory;
    private StakesScreen _stakesScreen;
    private GameSessionData gameSessionData;
    private SideBetManager sideBetManager;
    private BettingUIUpdater uiUpdater;
    private BetCalculator betCalculator;

    public static decimal totalWin = 0;

    private bool _approvedAnteBets = false;

    /// <summary>
    /// Called before sending the antes request.
    /// </summary>
    public Action onApproveAnteBets;

    public System.EventHandler<ClientExtraData> OnFinalizedBuyIn;

    public void ApproveAnteBets()
    {
        // Runs before the already-approved check, so the sum is validated on every call.
        bool proceedWithBets = Singleton<ErrorHandler>.Instance.ValidateBuyInSum(BetCalculator.GetTotalBet());

        if (_approvedAnteBets)
        {
            return;
        }

        // The ante limits apply to the money amount: chip units times the current stake.
        proceedWithBets = proceedWithBets && ValidateAnteSeatBet(BetCalculator.BuyInTotalBet * StakesScreen.CurStake);

        if (!proceedWithBets)
        {
            return;
        }

        onApproveAnteBets?.Invoke();
        // BuildQueue raises timesBuilt above 0, which stops PlaceAnte from taking more antes.
        betsQueue = BuildQueue();
        uiUpdater.UpdateOnAnteBetsApproved();
        _approvedAnteBets = true;

        // Antes go out in money, as chip units times the stake; OnFinishedBuyIn, subscribed in
        // Awake, then updates the sprites of the first queued seat.
        ClientExtraData data = new()
        {
            PlacedAnteBets = betCalculator.AnteAndBlindBets.Select(a => a * StakesScreen.CurStake).ToArray(),
            CardsInSeat    = CardsCountController.GetCardsCount()
        };

        if (sideBetManager != null)
        {
            data.SideBets = sideBetManager.GetAllSideBetData().ToArray();
        }

        OnFinalizedBuyIn?.Invoke(this, data);
    }
    public void StartBetting()
    {
        canMainGameBet = false; //canMainGameBet false allows the BetButton to respond to BetRequestedAction

        canBet = true; //can bet boolean allows the BetCalculator to keep track of the amount bet by each user

        if (betsQueue.Count > 0)
        {
            uiUpdater.GetAllSeats().SeatTakeAction(betsQueue.Peek());
        }

        // At 4 this queue is the last one of the round (see ApplyPlayerAction), and only then are
        // the check and fold buttons updated.
        if (timesBuilt == 4)
        {
            uiUpdater.UpdateCheckFoldButtons(betsQueue);
        }

        OnStopOrStartBetting?.Invoke(this, canMainGameBet);
    }

    public void OnUndoBet(object sender, BetAction betAction)
    {
        if (betAction.BetType != BaseCode.BetType.ANTE)
        {
            return;
        }

        // History entries for antes carry twice the seat's ante, for ante plus blind (see
        // PlaceAnte). So the total drops by the full amount and the seat by half: undoing an
        // action of 10 removes 10 from BuyInTotalBet and 5 from the seat.
        BetCalculator.BuyInTotalBet                    -= betAction.BetAmount;
        betCalculator.AnteAndBlindBets[betAction.BetIndex] -= betAction.BetAmount / 2;

        uiUpdater.UpdateOnBetUndo(betAction, betHistory);
        // The active ante seat falls back to the latest remaining ante, or -1 when none is left.
        BetAction currentAnte = betHistory.GetMostRecentBet(BaseCode.BetType.ANTE);
        currentAnteIndex = currentAnte != null ? currentAnte.BetIndex : -1;
    }

    private void Awake()
    {
        // Takes the first BuyInBetHistory that is not a SideBetsHistory; First throws if no such
        // object exists.
        betHistory = FindObjectsByType<BuyInBetHistory>(FindObjectsSortMode.None)
            .First(a => !(a is SideBetsHistory));
        _stakesScreen = FindFirstObjectByType<StakesScreen>(FindObjectsInactive.Include);
        sideBetManager = FindFirstObjectByType<SideBetManager>(FindObjectsInactive.Include);
        uiUpdater = FindFirstObjectByType<BettingUIUpdater>(FindObjectsInactive.Include);
        betCalculator = FindFirstObjectByType<BetCalculator>(FindObjectsInactive.Include);
        gameSessionData = FindAnyObjectByType<GameSessionData>(FindObjectsInactive.Include);

        // Subscribed in Awake, before OnEnable adds OnChangedStake, so the static CurStake is
        // already updated when the seat texts and totals are refreshed.
        _stakesScreen.OnChangedStake += (s, a) => { StakesScreen.CurStake = a; };

        timesBuilt = 0;
        totalWin = 0;
        // Goes through the setter, so BetCalculator.AnteBet is reset to 5 as well.
        selectedChipFaceValue = 5;
        betCalculator.ResetVariables();
        
        anteBetLimit = Singleton<ConnectionManager>.Instance.GetBetLimits(BaseCode.BetType.ANTE);

        OnFinalizedBuyIn    += OnFinishedBuyIn;
    }

    public void AutoBet(bool multiplyByTwo)
    {
        if (LastRoundBetData == null)
        {
            return;
        }

        int multiplier = multiplyByTwo ? 2 : 1;
        // Replays each nonzero ante of the last round as an explicit total, so a stored 5 becomes
        // 10 with multiplyByTwo. PlaceAnte still refuses the antes once timesBuilt is above zero
        // and checks each against the limits.
        for (int i = 0; i < LastRoundBetData.anteAndBlindBets.Length; i++)
        {
            if (LastRoundBetData.anteAndBlindBets[i] != 0)
            {
                PlaceAnte(i, LastRoundBetData.anteAndBlindBets[i] * multiplier);
            }
        }
    }
    
    public void AutoBuyIn()
    {
        // The cost of one more chip on every seat plus the current buy-in sum is validated as a
        // whole before any seat gets an ante; each PlaceAnte then checks its own amount again.
        decimal totalCost = CurrentBet * EngineStateData.SEATS_IN_GAME + betCalculator.BuyInSum;

        if (!ValidateAnteSeatBet(totalCost * StakesScreen.CurStake))
        {
            Debug.Log("Couldn't place bet. over limits: " + (totalCost * 2));
            return;
        }
        
        for (int i = 0; i < EngineStateData.SEATS_IN_GAME; i++)
        {
            PlaceAnte(i);
        }
    }
    private void OnEnable()
    {
        Singleton<ConnectionManager>.Instance.OnReceivedRGSResponse    += OnReceivedRGSResponse;
        Singleton<LastGameOutcomeManager>.Instance.OnInitializeUnfinishedGame += OnInitializeUnfishedGame;
        Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame    += OnDisplayUnfinishedGame;
        betHistory.onUndoBet += OnUndoBet;
        _approvedAnteBets = false;
        _stakesScreen.OnChangedStake += OnChangedStake;
    }

    private void OnChangedStake(object sender, decimal stake)
    {
        uiUpdater.UpdateSeatsBuyInTexts();
        SetBuyInTotalBet();
    }

    private void OnDisable()
    {
        if (LastRoundBetData == null)
        {
            LastRoundBetData = new BetHistoryContainer();
        }

        LastRoundBetData.anteAndBlindBets = betCalculator.AnteAndBlindBets;

        Singleton<ConnectionManager>.UnsubscribeFromEvents(
            () => { Singleton<ConnectionManager>.Instance.OnReceivedRGSResponse -= OnReceivedRGSResponse; });

        Singleton<LastGameOutcomeManager>.UnsubscribeFromEvents(() =>
        {
            Singleton<LastGameOutcomeManager>.Instance.OnInitializeUnfinishedGame -= OnInitializeUnfishedGame;
            Singleton<LastGameOutcomeManager>.Instance.OnDisplayUnfinishedGame    -= OnDisplayUnfinishedGame;
        });

        betHistory.onUndoBet                    -= OnUndoBet;
        _stakesScreen.OnChangedStake            -= OnChangedStake;
    }

    private void OnInitializeUnfishedGame(object sender, EngineStateData args)
    {
        // The restored queue is in place before the bets are replayed, because each replay ends in
        // ApplyPlayerAction, which checks it.
        betsQueue       = args.BetsQueue;
        // Every hand gets as many card slots as it was dealt.
        CardsCountController.OnChangeCardCount?.Invoke(this, args.PlayerHands[0].Cards.Length);

        for (int i = 0; i < args.BuyInPerSeat.Length; i++)
        {
            if (args.BuyInPerSeat[i] != decimal.Zero)
            {
                // The seat's ante as sent in the buy-in, in money, back in chip units at the round's
                // stake; PlaceAnte records it doubled with its blind.
                PlaceAnte(i, args.BuyInPerSeat[i] / StakesScreen.CurStake);
            }
        }
        // Set after the antes: PlaceAnte refuses antes once a round is built.
        timesBuilt      = args.CurrentRound;
        // Before the bets: activating a seat shows its bet as zero.
        uiUpdater.OnUnfishedGameInitialized(args);

        for (int i = 0; i < args.BetPerHand.Length; i++)
        {
            if (args.BetPerHand[i] != decimal.Zero)
            {
                // Passing the seat means nothing is dequeued here. Each replay still runs
                // ApplyPlayerAction, which rebuilds the queue or stops betting if the restored
                // queue is empty.
                ApplyBetAfterRequest(i, args.BetPerHand[i]);
            }
        }

        betCalculator.InitializeUnfinishedGame(args);
    }

    private void OnDisplayUnfinishedGame(object sender, EngineStateData args)
    {
        uiUpdater.OnUnfinishedGameDisplayed(args, betsQueue);
    }

    private void PlaceAnteBetAction(decimal totalBet, int index)
    {
        var betAction = new BetAction(BaseCode.BetType.ANTE, totalBet, index);
        if (betHistory == null)
        {
            Debug.Log("Bet History is null");
            betHistory = FindObjectsByType<BuyInBetHistory>(FindObjectsSortMode.None)
                .First(a => !(a is SideBetsHistory));
        }

        Debug.Log("placed ante.");
        betHistory.PlaceBet(betAction);
    }

    protected virtual void OnFinishedBuyIn(object sender, ClientExtraData args)
    {
        uiUpdater.UpdateSeatSpritesPostBuyIn(betsQueue.Peek());
    }

    #region Misc

    private BaseCode.BetLimit anteBetLimit;
    private bool          canPlaceBetSwedenRegulation = true;

    private bool ValidateAnteSeatBet(decimal SeatBet)
    {
        // Both bounds are inclusive: with MinBet 1 and MaxBet 100, 100 passes, while 0.5 shows the
        // notification and fails.
        if (SeatBet < anteBetLimit.MinBet || SeatBet > anteBetLimit.MaxBet)
        {
           
                Singleton<ErrorHandler>.Instance.ShowAnteBuyInNotification(SeatBet, anteBetLimit);
            
            return false;
        }

        return true;
    }

    #endregion

    public Queue<int> BuildQueue()
    {
        var queue = new Queue<int>();
        for (int i = 0; i < EngineStateData.SEATS_IN_GAME; i++)
        {
            if (betCalculator.HasBetInSeat(i))
            {
                queue.Enqueue(i);
            }
        }
        if (queue.Count != 0)
        {
            uiUpdater.GetAllSeats().SeatTakeAction(queue.Peek());
        }

        timesBuilt++;
        return queue;
    }

    //Adding and removing the sidebets from the total
    public void AddSideBetToTotal(decimal sideBet)
    {
        betCalculator.AddSideBet(sideBet);
        uiUpdater.UpdateTotalBet();
    }

    public void RemoveSideBetFromTotal(decimal sideBet)
    {
        betCalculator.RemoveSideBet(sideBet);
        uiUpdater.UpdateTotalBet();
    }

    public void PlaceAnte(int index) => PlaceAnte(index, null);
    public void PlaceAnte(int index, decimal? totalBetInput)
    {
        // The check allows index up to SEATS_IN_GAME, one higher than the message states.
        if (index >= EngineStateData.SEATS_IN_GAME + 1 || index < 0)
        {
            throw new Exception($"Buy in ante index cannot be less then zero or larger then {EngineStateData.SEATS_IN_GAME - 1}. Input index: {index}");
        }
        
        if (timesBuilt != 0)
        {
            return;
        }

        // Without an explicit amount, the limit check uses one chip plus the current buy-in sum.
        var totalBet = totalBetInput ?? (CurrentBet + betCalculator.BuyInSum);
        
        //We must check seat bet first since seatBet is sent in RGS outside of totalBet.
        if (!ValidateAnteSeatBet(totalBet * StakesScreen.CurStake))
        {
            Debug.Log("Couldn't place bet. over limits: " + (totalBet * 2));
            return;
        }
        
        // Recorded in the history at twice the seat amount, for ante plus blind, and OnUndoBet
        // halves it back. With CurrentBet 5 the action holds 10.
        decimal anteBet = 2 * (totalBetInput ?? CurrentBet);
        PlaceAnteBetAction(anteBet, index);
        // An explicit total replaces the seat's ante, while a chip adds to it, so two chips of 5
        // leave 10 on the seat.
        betCalculator.AnteAndBlindBets[index] = totalBetInput ?? (CurrentBet + betCalculator.AnteAndBlindBets[index]);

        SetBuyInTotalBet();
        uiUpdater.UpdateOnAntePlaced(index, currentAnteIndex);
        currentAnteIndex     = index;
    }

    public event System.EventHandler<ClientExtraData> OnPlaceBetOrCheck;
    public event System.EventHandler<bool>            OnStopOrStartBetting;

    private void OnReceivedRGSResponse(object sender, BettingRounds args)
    {
        // The response to the buy-in (PreflopBet) is skipped; later responses apply the action this
        // client last sent.
        if (args == BettingRounds.PreflopBet)
        {
            return;
        }
        switch (lastPlayerAction)
        {
            case PlayerActions.Bet:
                ApplyBetAfterRequest();
                break;
            case PlayerActions.Check:
                ApplyCheckAfterRequest();
                break;
            case PlayerActions.Fold:
                ApplyFoldAfterRequest();
                break;
        }
    }

    private void PlacePlayerAction(PlayerActions action)
    {
        if (canMainGameBet)
        {
            return;
        }

        ClientExtraData data = new ClientExtraData()
        {
            IsBetAction = action == PlayerActions.Bet,
        };
        // Stored so that OnReceivedRGSResponse knows what to apply; nothing changes locally until
        // that response arrives.
        lastPlayerAction = action;
        OnPlaceBetOrCheck?.Invoke(this, data);
    }

    private void ApplyPlayerAction(PlayerActions action, int seat = -1)
    {
        // -1 means the acting seat is the queue front and is dequeued here; callers that have
        // already dequeued pass the seat in.
        seat = seat != -1 ? seat : betsQueue.Dequeue();
        uiUpdater.UpdateOnPlayerAction(action, seat, betsQueue);

        if (betsQueue.Count > 0)
        {
            return;
        }

        canBet = false;

        // timesBuilt above 3 means the emptied queue was the fourth one built, the first being
        // built at ante approval, so betting ends instead of another round starting.
        if (timesBuilt > 3)
        {
            StopBetting();
            return;
        }
        betsQueue = BuildQueue();
    }

    private System.Collections.IEnumerator BetCooldown()
    {
        // Real time, so the cooldown stays three seconds whatever Time.timeScale GameSpeed has
        // set.
        yield return new WaitForSecondsRealtime(3);
        canPlaceBetSwedenRegulation = true;
    }
    
    //Used by the bet button in the floor!
    public void Bet(bool bet4x)
    {
        if (canMainGameBet)
        {
            return;
        }

        if (gameSessionData.LoadGameData.RegulationSettings != null)
        {
            // Either the loaded regulation settings or the launch data can put the session under
            // Sweden rules, which allow one bet request per cooldown.
            bool isUnderRegulation = gameSessionData.LoadGameData.RegulationSettings.RegulationId == regulationType.Sweden
                                  || (gameSessionData.LaunchGameData.RegulationType == regulationType.Sweden);
            
            if (!canPlaceBetSwedenRegulation && isUnderRegulation)
            {
                return;
            }

            if (isUnderRegulation)
            {
                canPlaceBetSwedenRegulation = false;
                StartCoroutine(BetCooldown());
            }
          
        }

        PlacePlayerAction(PlayerActions.Bet);
    }

    //Called by the event BettingRoundAction sent by the RGS. This event causes all the over events to trigger.
    private void ApplyBetAfterRequest(int? seat = null, decimal? betSum = null)
    {
        int seatIndex = seat ?? -1;
        if (betsQueue.Count != 0 && seatIndex == -1)
        {
            seatIndex = betsQueue.Dequeue();
        }
        // Without an explicit amount, the bet is the total of the last server ticket.
        decimal betAmount = betSum ?? gameSessionData.LastRGSTicket.TotalBet;
        betCalculator.BetPerHand[seatIndex] += betAmount;
        BetCalculator.BetTotalBet += betAmount;

        uiUpdater.UpdateTotalBet();
        uiUpdater.SetSeatBetText(betCalculator.BetPerHand[seatIndex], seatIndex);

        // The seat is passed on so ApplyPlayerAction does not dequeue a second seat.
        ApplyPlayerAction(PlayerActions.Bet, seatIndex);
    }

    public void Check()
    {
        PlacePlayerAction(PlayerActions.Check);
    }

    private void ApplyCheckAfterRequest()
    {
        ApplyPlayerAction(PlayerActions.Check);
    }

    public void Fold()
    {
        PlacePlayerAction(PlayerActions.Fold);
    }

    private void ApplyFoldAfterRequest()
    {
        // Dequeued here to mark the hand as lost, then passed on so the queue advances only once.
        int seat = betsQueue.Dequeue();
        uiUpdater.LoseHand(seat);
        ApplyPlayerAction(PlayerActions.Fold, seat);
    }
    
    public void SetBuyInTotalBet()
    {
       betCalculator.UpdateBuyInTotal();
       uiUpdater.UpdateTotalBet();
    }
    
    public decimal WinHand(int index, int handNum, bool updateUI)
    {
        decimal moneyWon = betCalculator.CalculateHandWin(index);
        // From hand number 5 up the ante earns the seat's blind multiplier at the current stake;
        // below that the blind is returned, also at the current stake.
        moneyWon += handNum >= 5 ? BetCalculator.GetMultiplierForBlind(index) * betCalculator.AnteAndBlindBets[index] *
                                   StakesScreen.CurStake : betCalculator.AnteAndBlindBets[index] * StakesScreen.CurStake;
        // With an ante of 5 at stake 2, a hand number below 5 returns 10 on top of
        // CalculateHandWin, and from 5 up it adds the blind multiplier times 10. totalWin is
        // static and is only reset in Awake.
        totalWin += moneyWon;
        
        if (updateUI)
        {
            uiUpdater.WinHand(index);
        }

        return moneyWon;
    }

    public void WinSideBet(decimal amount)
    {
        totalWin += amount;
        uiUpdater.UpdateTotalWin();
    }

    public void PushHand(int index)
    {
        totalWin += betCalculator.CalculatePushWin(index);
        uiUpdater.PushHand(index);
    }

    public void StopBetting()
    {
        if (!canMainGameBet)
        {
            canMainGameBet = true;
        }
        if (betsQueue.Count > 0)
        {
            uiUpdater.GetAllSeats().SeatWait(betsQueue.Peek());
        }
        OnStopOrStartBetting?.Invoke(this, canMainGameBet);
    }
}
