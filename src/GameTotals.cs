/*
 * Shows the round's total bet and total win as localized currency text and sets the sorting order
 * of the canvas that holds them. When the stake screen reports a stake change, both totals are
 * refreshed from BetCalculator and BetManager. One frame after an undo in the main
 * BuyInBetHistory, the bet total is refreshed again. Both start at zero in Start.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using BaseCode;
/// <summary>
/// The total bets and total wins on the side of the screen.
/// </summary>
public class GameTotals : MonoBehaviour, IReferenceProvider
{
    // Original Sorting Orders
    const int ORIGINAL_TOTALS_SORTING_ORDER = 50;
    const int RESULTS_TOTALS_SORTING_ORDER = 50;


    [SerializeField] private Canvas canvas;
    private IReferenceHolder _holder;
    [SerializeField] private TextMeshProUGUI roundWin;
    [SerializeField] private TextMeshProUGUI roundBet;
    private BuyInBetHistory history;

    private StakesScreen _stakeScreen;

    /// <summary>
    /// Looks the StakesScreen up on first use, including inactive objects, and caches it; Awake is
    /// its first caller.
    /// </summary>
    private StakesScreen StakeScreen { get 
        {
            if (_stakeScreen is null)
                _stakeScreen = FindFirstObjectByType<StakesScreen>(FindObjectsInactive.Include);
            return _stakeScreen;
        } }


    private void Awake()
    {
        // Each stake change recomputes both totals from their sources rather than adjusting the
        // shown values.
        StakeScreen.OnChangedStake += (s, c) =>
        {
            UpdateTotalBet(BetCalculator.GetTotalBet());
            UpdateTotalWin(BetManager.totalWin);
        };
        // First throws unless a BuyInBetHistory that isn't a SideBetsHistory is in the scene, and
        // OnEnable needs this field set.
        history = FindObjectsByType<BuyInBetHistory>(FindObjectsSortMode.None)
                        .First(a => !(a is SideBetsHistory));

    }
    private void OnEnable()
    {
        history.onUndoBet += OnUndoBet;

    }

    private void OnDisable()
    {
        history.onUndoBet -= OnUndoBet;
    }

    private void Start()
    {
        UpdateTotalBet(0);
        UpdateTotalWin(0);

        ResetSortingOrder();
    }

    /// <summary>
    /// Change the value of totals bets.
    /// </summary>
    /// <param name="amount"></param>
    public void UpdateTotalBet(decimal amount)
    {
        NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(roundBet, amount);

    }

    /// <summary>
    /// Change the value of total wins.
    /// </summary>
    /// <param name="amount"></param>
    public void UpdateTotalWin(decimal amount)
    {
        NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(roundWin, amount);
    }

    #region IReferenceProvider functions
    public void RegisterReference(IReferenceHolder holder)
    {
        _holder = holder;
        _holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
        _holder.UnregisterReference(this);
    }
    #endregion

    public void ShowOverSideBetsBackground()
    {
        canvas.sortingOrder = ORIGINAL_TOTALS_SORTING_ORDER;
    }

    public void ResetSortingOrder()
    {
        canvas.sortingOrder = ORIGINAL_TOTALS_SORTING_ORDER;
    }



    private void OnUndoBet(object sender, BetAction e)
    {
        StartCoroutine(UpdateTotalBetWithDelay());

    }

    private IEnumerator UpdateTotalBetWithDelay()
    {
        // Waits a frame so GetTotalBet runs after the undo event has returned, not inside it.
        yield return null;
        // update bet total
        UpdateTotalBet(BetCalculator.GetTotalBet());


    }
}
