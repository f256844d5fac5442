/*
 * Manages stake (coin size) selection, held in the static CurStake that bet amounts elsewhere are
 * multiplied by. LoadPage rebuilds the allowed set from the load response and picks an initial
 * stake if none is set. It maps the fixed value list to toggles by index, hides disallowed
 * toggles, wires listeners and selects the current stake. SelectStake checks the buy-in and
 * side-bet limits, falls back to the current stake if a check fails, updates both stake texts and
 * raises OnChangedStake.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StakesScreen : MonoBehaviour, IReferenceProvider
{
    [SerializeField]
    private List<Toggle> StakeTogglesList = new List<Toggle>();
    [SerializeField]
    private Color selectedCoinSizeTextColor;
    [SerializeField]
    private TextMeshProUGUI chipScrollStakeText, coinSizeStakeText;

    /// <summary>
    /// stakeToggleValues[i] is the value of StakeTogglesList[i], so the two orders must match. The
    /// toggle list can hold at most this many entries.
    /// </summary>
    private readonly decimal[] stakeToggleValues = new decimal[]
    {
        0.1m, 0.2m, 0.5m, 1m, 2, 3, 5, 10, 20, 50, 100, 1000
    };

    private HashSet<decimal> allowedStakes = new HashSet<decimal>();
    private readonly Dictionary<decimal, Toggle> stakeAndToggleDic = new Dictionary<decimal, Toggle>();

    /// <summary>
    /// -1 means no stake chosen yet. Being static, both fields outlive any single instance.
    /// </summary>
    private static decimal _curStake = -1;
    private static decimal lastGameStake = -1;

    public static decimal CurStake
    {
        get { return _curStake; }
        set
        {
            _curStake = value;
        }
    }

    public EventHandler<decimal> OnChangedStake;

    private void OnEnable()
    {
        Singleton<LastGameOutcomeManager>.Instance.OnInitializeUnfinishedGame += OnInitializeUnfishedGame;
    }

    private void OnDisable()
    {
        Singleton<LastGameOutcomeManager>.UnsubscribeFromEvents(
            () => { Singleton<LastGameOutcomeManager>.Instance.OnInitializeUnfinishedGame -= OnInitializeUnfishedGame; });
    }

    private void OnInitializeUnfishedGame(object sender, Game_Engine.EngineStateData e)
    {
        // The restored round's stake, set before this event, is shown and selected.
        SelectStake(CurStake);
    }

    public void LoadPage(BaseCode.LoadGameResponse args)
    {
        allowedStakes.Clear();
        stakeAndToggleDic.Clear();
        allowedStakes = new HashSet<decimal>(args.Stakes);

        // A stake is only chosen while none is set; later loads keep the current one.
        if (CurStake == -1)
        {
            InitStake(args);
        }
        for (int i = 0; i < StakeTogglesList.Count; i++)
        {
            // Dictionary.Add throws on a duplicate key, which is why the map is cleared above
            // before repeat loads.
            stakeAndToggleDic.Add(stakeToggleValues[i], StakeTogglesList[i]);
        }
        DisplayAllowedStakes();
        AddEventListenerToToggles();
        SelectStake(CurStake);      
    }

    private void InitStake(BaseCode.LoadGameResponse args)
    {
        // For example, a last stake of 2 with allowed stakes {1, 5} falls back to the default
        // stake.
        if (lastGameStake == -1 || !StakeIsAllowed(lastGameStake))
        {
            CurStake = args.DefaultStake;
        }
        else
        {
            CurStake = lastGameStake;
        }
    }

    public bool StakeIsAllowed(decimal stake)
    {
        return allowedStakes.Contains(stake);
    }

    public void DisplayAllowedStakes()
    {
        // Disable stakes not in allowedStakes.

        for (int i = 0; i < StakeTogglesList.Count; i++)
        {
            if (!StakeIsAllowed(stakeToggleValues[i]))
            {
                StakeTogglesList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SelectStake(decimal stake)
    {
        if (StakeIsAllowed(stake))
        {
            // The total buy-in units times the candidate stake must pass; 10 units at stake 5, for
            // example, checks 50. On failure the toggle is switched off and the current stake is
            // kept.
            if (!Singleton<ErrorHandler>.Instance.ValidateBuyInSumWithoutMinimum(BetCalculator.GetTotalBuyInWithoutStake() * stake))
            {
                stakeAndToggleDic[stake].isOn = false;
                stake = CurStake;
            }
            // The side-bet check sees the stake possibly already reverted by the buy-in check.
            if (!FindFirstObjectByType<SideBetManager>(FindObjectsInactive.Include).ValidateAllSideBetsAfterStakeChange(stake))
            {
                stakeAndToggleDic[stake].isOn = false;
                stake = CurStake;
            }
            // Turning the final stake's toggle on fires its listener, which re-enters SelectStake
            // with the same value.
            if (!stakeAndToggleDic[stake].isOn)
            {
                stakeAndToggleDic[stake].isOn = true;
            }

            CurStake = stake;
            lastGameStake = stake;
            NumberLocalizationHelper.SetTextToLocalizedNumberWithCurrencyCode(chipScrollStakeText, CurStake);
            chipScrollStakeText.text = "=" + chipScrollStakeText.text;
            // Stakes below 1 keep their decimal text, so 0.5 shows "0.5"; others are rounded to a
            // whole number, so 20 shows "20".
            string coinSizeText = stake < 1 ? stake.ToString() : Mathf.RoundToInt((float)stake).ToString();
            
            coinSizeStakeText.text = coinSizeText;

            OnChangedStake?.Invoke(this, stake);

            // The highlight is applied last; the toggle's listener resets it to white on any value
            // change.
            stakeAndToggleDic[stake].GetComponentInChildren<TextMeshProUGUI>().color = selectedCoinSizeTextColor;
        }
        else
        {
            // The warning is logged only when a different stake was requested.
            if (CurStake != stake)
            {
                Debug.LogWarning("Tried to select stake which is not allowed. Stake tried: " + stake);
            }
        }
    }

    public void AddEventListenerToToggles()
    {
        for (int i = 0; i < StakeTogglesList.Count; i++)
        {
            // Per-iteration copies give each closure its own value and toggle.
            decimal valueToActivate = stakeToggleValues[i];
            Toggle curToggle = StakeTogglesList[i];
            // Removing old listeners keeps repeated LoadPage calls from stacking handlers.
            curToggle.onValueChanged.RemoveAllListeners();

            curToggle.onValueChanged.AddListener(delegate (bool value) {

                // Switching on or off resets the colour; only switching on selects the stake.
                curToggle.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
                if (value)
                {
                    SelectStake(valueToActivate);
                }
            });
        }
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
          
    }
}
