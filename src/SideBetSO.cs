/*
 * Describes one side bet and owns a scene instance of its UI prefab. The description covers its
 * name, text, icon, card flags, payout table and resolve state. The instance's BaseSideBet
 * component holds the chip array. Both CurrentUIInstance and SideBetLogic build the UI on first
 * access when none exists, so most members work without an explicit InstantiateUI call. Amounts
 * stay in chip units here, except GetBetData, which multiplies them by the current stake.
 */
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using System.Linq;
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "New Side Bet", menuName = "SideBet/Create side bet")]
public class SideBetSO : ScriptableObject
{
    /// <summary>
    /// InstantiateUI parents new instances under the object with this tag, so one has to exist in
    /// the scene.
    /// </summary>
    private const string SIDEBET_TAG = "SideBetsHolder";

    public bool ShowCommunityCards;
    public bool ShowPlayerCards;

    [Header("Settings")]
    public string betName;
    public string betDescription;

    [Header("UI")]
    public Sprite betIcon;
    public GameObject betUIPrefab;
    private GameObject currentUIInstance;
    /// <summary>
    /// Reading this while it is empty logs a warning and builds the UI, so it returns a fresh
    /// instance instead of null.
    /// </summary>
    GameObject CurrentUIInstance
    {
        get
        {
            if(currentUIInstance == null)
            {
                Debug.LogWarning("CurrentUIInstance is null");
                InstantiateUI();
            }
            return currentUIInstance;
        }
        set => currentUIInstance = value;
    }

    [Header("Side Bet")]
    public SideBetsId id;
    private BaseSideBet _sideBetLogic;
    /// <summary>
    /// Also builds the UI when empty; it stays null if the prefab has no BaseSideBet component.
    /// </summary>
    public BaseSideBet SideBetLogic
    {
        get
        {
            if (_sideBetLogic == null)
            {
                InstantiateUI();
            }
            return _sideBetLogic;
        }
        set => _sideBetLogic = value;
    }
    public PlayerStateType stateToResolveOn;

    [Header("Payout Table")]
    public SideBetPayoutSO payoutTable;

    //Methods
    public void Bet(int index)
    {
        SideBetLogic.ButtonBet(index);
    }

    public void Bet(int index, decimal amount)
    {
        SideBetLogic.ButtonBet(index, amount);
    }

    public void BetAll()
    {
        SideBetLogic.BetAll();
    }

    /// <summary>
    /// Example: chip array [2, 0, 3] at stake 0.5 gives Bets [1, 0, 1.5].
    /// </summary>
    public SideBetData GetBetData()
    {
        return new SideBetData()
        {
            BetId = this.id,
            Bets = SideBetLogic.SideBets.Select(a => a * StakesScreen.CurStake).ToArray()
        };
    }

    public bool ValidateAllSideBetsAfterStakeChange(decimal newBet, decimal newStake)
    {
        return SideBetLogic.ValidateBetAmount(newBet, newStake);
    }

    public void InstantiateUI()
    {
        CurrentUIInstance = Instantiate(betUIPrefab, Vector3.zero, Quaternion.identity, GameObject.FindGameObjectWithTag(SIDEBET_TAG).transform);
        RectTransform tempRectTransform = CurrentUIInstance.GetComponent<RectTransform>();
        var betUIPrefabRectTransform = betUIPrefab.GetComponent<RectTransform>();

        // Copies the prefab's anchored position and depth onto the instance, replacing the world
        // origin passed to Instantiate.
        tempRectTransform.anchoredPosition = betUIPrefabRectTransform.anchoredPosition;
        tempRectTransform.localPosition = new(tempRectTransform.localPosition.x, tempRectTransform.localPosition.y, betUIPrefabRectTransform.localPosition.z);
        SideBetLogic = CurrentUIInstance.GetComponent<BaseSideBet>();
    }

    public void HideUI()
    {
        // Only the first child is turned off; the root stays active, so the stored instance is
        // kept and reused.
        CurrentUIInstance.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowUI()
    {
        CurrentUIInstance.transform.GetChild(0).gameObject.SetActive(true);
        // Side bets that implement IShouldRefreshSideBets redraw their state each time they are
        // shown.
        if(SideBetLogic is IShouldRefreshSideBets shouldRefresh)
        {
            shouldRefresh.RefreshSideBets();
        }
    }

    public void DestroyUI()
    {
        Destroy(CurrentUIInstance);
    }

    public void DestroyUIInEditor()
    {
        DestroyImmediate(CurrentUIInstance);
    }

    public decimal[] GetBets()
    {
        // Returns a copy of the array, so later bets do not change an array already handed out.
        return SideBetLogic.SideBets.Clone() as decimal[];
    }

    public decimal GetBet(int index)
    {
        return SideBetLogic.SideBets[index];
    }

    internal decimal GetTotalBet()
    {
        return SideBetLogic.GetTotalBet();
    }
}
