/*
 * Base for a side bet that keeps one decimal stake per bet container and places chips through
 * managers found in the scene. Bet rules, history entries, undo and resolution are left to
 * subclasses. OnEnable finds the managers and subscribes to undo and stake-change events, and
 * OnDisable removes those subscriptions. ButtonBet animates the chips and calls Bet, then updates
 * the overall total and history only when the stake actually changed. Resolution is exposed as
 * three per-seat coroutine hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseCode;
using UnityEngine;

public abstract class BaseSideBet : MonoBehaviour, ISideBetLogic
{
    protected SideBetsHistory sideBetHistory;
    
    public decimal[] SideBets { get; protected set; }
    
    public BetContainer[] betContainers { get; protected set; }
    
    public BetManager betManager;
    
    public BettingUIUpdater bettingUIUpdater;

    public BetCalculator betCalculator;
    
    public bool hasEnterAnimation;

    public bool hasExitAnimation;
    
    private StakesScreen stakesScreen;
    
    protected virtual void Awake()
    {
        // Sorting by GameObject name makes the index used by SideBets and every method here follow
        // child names, not hierarchy order.
        betContainers = transform.GetComponentsInChildren<BetContainer>()
            .OrderBy(a => a.transform.name).ToArray();
    }
    
    protected virtual void OnEnable()
    {
        // Only the stakes screen is searched with inactive objects included, and only once. The
        // other references are searched again on each enable among active objects.
        if (stakesScreen is null)
        {
            stakesScreen = FindFirstObjectByType<StakesScreen>(FindObjectsInactive.Include);
        }

        betManager = FindFirstObjectByType<BetManager>();
        bettingUIUpdater = FindFirstObjectByType<BettingUIUpdater>();
        betCalculator = FindFirstObjectByType<BetCalculator>();
        sideBetHistory = FindFirstObjectByType<SideBetsHistory>();
        
        // This requires a SideBetsHistory and a StakesScreen in the scene, or these lines throw.
        // Each subscription here has a matching removal in OnDisable.
        sideBetHistory.onUndoBet += OnUndoBet;
        stakesScreen.OnChangedStake += OnCoinSizeChange;
    }

    protected virtual void OnDisable()
    {
        sideBetHistory.onUndoBet -= OnUndoBet;
        stakesScreen.OnChangedStake -= OnCoinSizeChange;
    }
    
    /// <summary>
    /// This overload uses the bet manager's current bet as the amount.
    /// </summary>
    public virtual void ButtonBet(int index) => ButtonBet(index, betManager.CurrentBet);

    public virtual void ButtonBet(int index, decimal totalBet)
    {
        betContainers[index].MoveAndCreateBetChips(totalBet, SideBets[index], bettingUIUpdater.playerChipsPos);
        // The stake is recorded before Bet so the check below can tell whether Bet changed it.
        decimal placed = SideBets[index];
        Bet(totalBet, index);
        // Bet refuses an amount over the limit or after the buy-in; a refused one is neither totalled nor undone.
        if (SideBets[index] == placed) return;
        betManager.AddSideBetToTotal(totalBet);
        AddBetToHistory(totalBet,index);
    }

    public void InitZero()
    {
        foreach (var s in betContainers)
        {
            s.Zero();
        }
    }

    /// <summary>
    /// The selected coin size is not read. Each container is simply told its current stake again,
    /// which assumes betContainers is at least as long as SideBets.
    /// </summary>
    public void OnCoinSizeChange(object sender, decimal selectedCoinSize)
    {
        for (int i = 0; i < SideBets.Length; i++)
        {
            betContainers[i].BetPlaced(SideBets[i]);
        }
    }

    /// <summary>
    /// Subclasses decide the bet limits, history format, undo handling and what Bet and BetAll
    /// change in SideBets.
    /// </summary>
    public abstract bool ValidateBetAmount(decimal newBetTotal, decimal multiplier = 1);
    public abstract void AddBetToHistory(decimal amount, int index);
    public abstract void OnUndoBet(object sender, BetAction betAction);

    public abstract void Bet(decimal amount, int index);
    public abstract void BetAll();
    
    public virtual void RemoveBetFromTotal(int index, decimal? betTotal = null)
    {
        // Null removes the whole stake. With SideBets[1] = 10, removing 4 leaves 6 and redraws;
        // null leaves 0 and zeroes the container. No more than the stake is removed.
        decimal amount = Math.Min(betTotal ?? SideBets[index], SideBets[index]);
        betManager.RemoveSideBetFromTotal(amount);
        SideBets[index] -= amount;
        if (SideBets[index] == 0)
        {
            betContainers[index].Zero();
        }
        else
        {
            betContainers[index].BetPlaced(SideBets[index]);
        }

        if (SideBets[index] < 0)
        {
            SideBets[index] = 0;
            Debug.LogWarning($"Side bets cannot be negative. Index - {index}. Total Bet - {SideBets[index]}");
        }
    }
    /// <summary>
    /// Per-seat coroutine hooks, each of which may receive card glows to act on.
    /// </summary>
    public abstract IEnumerator Resolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);

    public abstract IEnumerator PreResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);
    
    public abstract IEnumerator PostResolve(int seatToResolve, decimal totalWin, bool isWin = true, List<CardAndGlow> cardsAndGlows = null);

    public abstract string GetTextByIndex(int index);

    public virtual IEnumerator EnterAnimation()
    {
        yield return null;
    }

    public virtual IEnumerator ExitAnimation()
    {
        yield return null;
    }
    
    /// <summary>
    /// The default mapping returns the index unchanged.
    /// </summary>
    public virtual int WrapIndex(int index)
    {
        return index;
    }

    public virtual void InitBeforeResolving()
    {
        
    }

    public BetContainer GetBetContainer(int index)
    {
        return betContainers[index];
    }

    /// <summary>
    /// Returns 0 when SideBets is null. For example, stakes {5, 10, 0} give 15.
    /// </summary>
    internal decimal GetTotalBet()
    {
        return SideBets?.Sum() ?? 0;
    }
}
