/*
 * Drives the side-bets menu. One toggle per side bet switches which bet is shown, rebuilds its
 * payout table, title and description, and reorders the card canvases so the cards that bet is
 * about sit above the overlay. Every switch runs through ChangeSideBetPayoutTableCoroutine. It
 * disables the toggles, refuses to start while another switch runs, and hides every side-bet UI
 * with its exit animation before showing the chosen one. It raises OnSideBetChanged when the
 * current id changes, OnCurrentBetChangedBuyin for the seats' buy-in objects, and onTransitionEnd
 * when an event-raising switch ends.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SideBetsMenu : MonoBehaviour, IReferenceRequest, IReferenceProvider
{
    [SerializeField] Canvas communityCards;
    [SerializeField] Canvas overlay;

    /// <summary>
    /// For community-card bets the overlay goes to 40 and the community cards above it at 45. For
    /// player-card bets the overlay drops to 12 and the community cards return to 10 beneath it.
    /// </summary>
    const int COMMUNITY_CARDS_OVERLAY_SORT_LAYER = 40;
    const int PLAYER_CARDS_OVERLAY_SORT_LAYER = 12;
    const int ORIGINAL_COMMUNITY_CARDS_SORT_LAYER = 10;
    const int COMMUNITY_CARDS_SORT_LAYER_ABOVE = 45;
    const string NEXT_SIDE_BET_BUTTON_TEXT = "NEXT SIDE BET";
    const string NEXT_SIDE_BET_BUTTON_LAST_TEXT = "RETURN TO TABLE";

    /// <summary>
    /// Raised at the end of a switch, and only when that switch was asked to trigger events.
    /// </summary>
    public System.Action<SideBetsId> onTransitionEnd;

    [Header("Prefabs")]
    [SerializeField] GameObject[] toggles;
    [SerializeField] GameObject payoutHolderPrefab;

    [Header("Text objects")]
    [SerializeField] LocalizedTextMeshPro betDescription;
    [SerializeField] LocalizedTextMeshPro betTitle;
    [SerializeField] LocalizedTextMeshPro payoutTitle;
    [SerializeField] LocalizedTextMeshPro nextSideBetButtonText;

    [Header("Other")]
    [SerializeField] Transform payoutsHolder;
    [SerializeField] ToggleGroup toggleGroup;
    AllSeatsContext seatsContext;
    SideBetManager sideBetManager;
    SideBetsUIManager sideBetsUIManager;

    public System.Action<SideBetsId> OnSideBetChanged;
    public System.Action<SideBetsId, bool> OnCurrentBetChangedBuyin;
    private SideBetsId _currentSideBet;
    /// <summary>
    /// The setter raises OnSideBetChanged only on a real change; assigning the same id is silent.
    /// </summary>
    public SideBetsId CurrentSideBetsId
    {
        get => _currentSideBet;
        set
        {
            if (_currentSideBet != value)
            {
                _currentSideBet = value;
                OnSideBetChanged?.Invoke(_currentSideBet);
            }
        }
    }
    /// <summary>
    /// Looks up the asset on every read; its SideBetLogic builds the UI if none exists.
    /// </summary>
    public BaseSideBet CurrentSideBet { get => sideBetManager.GetSideBetSO(CurrentSideBetsId).SideBetLogic; }
    IReferenceHolder _holder;
    /// <summary>
    /// Shared by the next-bet coroutine and the switch coroutine, so no second switch starts while
    /// one is running.
    /// </summary>
    bool _isSwitchSideBetCoroutineRunning;

    void OnEnable()
    {
        StartCoroutine(DelayedStart());
    }

    void OnDisable()
    {
        // ResetToggles adds the toggles' listeners again on the next enable.
        foreach (GameObject toggle in toggles)
        {
            toggle.GetComponent<CallWhenToggleIsTrue>().onToggleTrue.RemoveAllListeners();
        }
    }

    IEnumerator DelayedStart()
    {
        // The toggles are wired and the current table drawn 0.2 s after enable, not on enable
        // itself.
        yield return new WaitForSeconds(0.2f);
        ResetToggles();
        // showAnimations is false, so the first display after enable plays no exit or enter
        // animation.
        ChangeSideBetPayoutTable((int)CurrentSideBetsId, false);
    }

    void ResetToggles()
    {
        // Skips None; every other id needs a toggle at its numeric index and an asset in the
        // manager.
        foreach (SideBetsId sideBetID in System.Enum.GetValues(typeof(SideBetsId)))
        {
            if (sideBetID == SideBetsId.None) continue;
            var toggle = toggles[(int)sideBetID];
            toggle.tag = "SideBetToggle";
            var text = toggle.GetComponentInChildren<LocalizedTextMeshPro>();
            var toggleComponent = toggle.GetComponentInChildren<Toggle>();
            var callWhenToggleIsTrue = toggle.GetComponentInChildren<CallWhenToggleIsTrue>();
            var sideBet = sideBetManager.GetSideBetSO(sideBetID);
            text.EnglishText = sideBet.betName;

            toggleComponent.group = toggleGroup;
            if (sideBetID == SideBetsId.TwoBet)
            {
                toggleComponent.isOn = true;
            }
            // A listener is added on every enable and removed on disable, so one toggle press
            // switches the table once.
            callWhenToggleIsTrue.onToggleTrue.AddListener(() =>
            {
                ChangeSideBetPayoutTable((int)sideBetID);
                OnCurrentBetChangedBuyin?.Invoke(sideBetID, false);
            });
        }
    }

    /// <summary>
    /// Moves to the next side bet; on the last one it closes the menu and resets to TwoBet instead.
    /// </summary>
    public void ShowNextSideBetUI()
    {
        StartCoroutine(ShowNextSideBetUICoroutine());
    }

    IEnumerator ShowNextSideBetUICoroutine()
    {
        if (_isSwitchSideBetCoroutineRunning) yield break;

        int[] allSideBets = (int[])System.Enum.GetValues(typeof(SideBetsId));
        int maxSideBetsId = allSideBets.Max();

        int nextSideBetId = (int)CurrentSideBetsId + 1;

        // The button reads RETURN TO TABLE when the next id is the largest one. Example: with
        // largest value m and current id m-1, the next is m, so the last-bet label is set.
        SetNextBetButtonText(nextSideBetId, maxSideBetsId);

        // Not yet on the last id: the next toggle is turned on and listeners are told the banner
        // stays open.
        if ((int)CurrentSideBetsId != maxSideBetsId)
        {
            toggles[nextSideBetId].GetComponent<Toggle>().isOn = true;
            OnCurrentBetChangedBuyin?.Invoke(CurrentSideBetsId, false);
        }
        else
        {
            // On the last id: waits for the close animation and sets TwoBet's toggle without its
            // event. The coroutine below then switches to TwoBet silently, and the buy-in event
            // reports the banner closed.
            sideBetsUIManager.Close();
            yield return sideBetsUIManager.WaitForAnimation();

            var callWhenToggleIsTrue = toggles[(int)SideBetsId.TwoBet].GetComponent<CallWhenToggleIsTrue>();
            callWhenToggleIsTrue.SetToggleStateWithoutEvent(true);
            // Buttons shown, no animations, no events: _currentSideBet is written directly, so
            // OnSideBetChanged and onTransitionEnd stay silent.
            StartCoroutine(ChangeSideBetPayoutTableCoroutine((int)SideBetsId.TwoBet, true, false, false));
            OnCurrentBetChangedBuyin?.Invoke(SideBetsId.TwoBet, true);
        }
    }

    private void SetNextBetButtonText(int nextSideBet, int maxSideBetsId)
    {
        if (nextSideBet == maxSideBetsId)
        {
            nextSideBetButtonText.EnglishText = NEXT_SIDE_BET_BUTTON_LAST_TEXT;
            return;
        }

        nextSideBetButtonText.EnglishText = NEXT_SIDE_BET_BUTTON_TEXT;
    }

    /// <summary>
    /// The labels update at once, but the switch itself runs only while the menu is active and
    /// enabled, because coroutines cannot start on an inactive object.
    /// </summary>
    public void ChangeSideBetPayoutTable(int idValue, bool showAnimations = true)
    {
        int[] allSideBets = (int[])System.Enum.GetValues(typeof(SideBetsId));
        int maxSideBetsId = allSideBets.Max();

        SetNextBetButtonText(idValue, maxSideBetsId);
        SetPayoutTitle((SideBetsId)idValue);

        if (isActiveAndEnabled) StartCoroutine(ChangeSideBetPayoutTableCoroutine(idValue, true, showAnimations));
    }

    void SetPayoutTitle(SideBetsId id)
    {
        // Only the four named ids have titles; any other id, None included, throws.
        string payoutTitle = id switch
        {
            SideBetsId.TwoBet => "2 BET",
            SideBetsId.ThreeBet => "3 BET",
            SideBetsId.ThreeCardCombo => "3 CARD COMBO",
            SideBetsId.NineCardComboBet => "9 CARD COMBO",
            _ => throw new System.Exception($"Invalid side bet id: {id}")
        };

        payoutTitle += "\nPAYOUT TABLE";

        this.payoutTitle.EnglishText = payoutTitle;
    }

    /// <summary>
    /// The toggles are disabled before the running check, so a call refused by it leaves them
    /// disabled until the switch already running re-enables them at its end.
    /// </summary>
    public IEnumerator ChangeSideBetPayoutTableCoroutine(int idValue, bool showButtons, bool playAnimations = true, bool triggerEvent = true)
    {
        foreach (GameObject toggle in toggles)
        {
            toggle.GetComponent<Toggle>().enabled = false;
        }

        if (_isSwitchSideBetCoroutineRunning) yield break;
        _isSwitchSideBetCoroutineRunning = true;

        SideBetsId id = (SideBetsId)idValue;
        // With triggerEvent, the property setter raises OnSideBetChanged on a real change; without
        // it, the field is set silently.
        if (triggerEvent) CurrentSideBetsId = id;
        else _currentSideBet = id;
        SideBetSO sideBet = sideBetManager.GetSideBetSO(id);

        // Only logs the missing piece; the switch goes on with the lines below.
        if (sideBet == null || payoutsHolder == null || payoutHolderPrefab == null || sideBet.payoutTable == null)
        {
            Debug.LogError("Can't access null object");
        }

        SetBetAllButton(sideBet);

        betDescription.EnglishText = sideBet.betDescription;

        SideBetPayoutSO payoutTable = sideBet.payoutTable;
        // Destroy takes effect at the end of the frame, so the old and new rows sit under the
        // holder together until then.
        DestroyCurrentPayouts();

        foreach (var payout in payoutTable.payouts)
        {
            InstantiatePayout(payout);
        }

        betTitle.EnglishText = "BOOST WINS - SIDE BET NOW FOR {0}x REWARDS!";
        // Passes the table's largest Multiplier to Format for the {0}, for example 100 for rows of
        // 5, 20 and 100.
        betTitle.Format(payoutTable.payouts.Max(a => a.Multiplier));

        // Each seat's card container reassigns its cards on every switch.
        for (int i = 0; i < seatsContext.seats.Count; ++i)
        {
            seatsContext.seats[i].CardContainer.AssignCards();
        }

        // Waits for every exit animation before the new bet is shown.
        yield return HideSideBets(playAnimations);
        ShowUIBasedOnSideBet(sideBet);
        ShowSideBet(sideBet, showButtons, playAnimations);

        _isSwitchSideBetCoroutineRunning = false;
        foreach (GameObject toggle in toggles)
        {
            toggle.GetComponent<Toggle>().enabled = true;
        }

        if (triggerEvent) onTransitionEnd?.Invoke(id);
    }

    /// <summary>
    /// A side bet with a single slot gets the single-bet button; one with several slots, or with no
    /// logic, gets the multiple-bet one.
    /// </summary>
    private void SetBetAllButton(SideBetSO sideBet)
    {
        if (sideBet.SideBetLogic == null)
        {
            sideBetsUIManager.ChangeBetAllButtonToMultipleBet();
        }
        else if (sideBet.SideBetLogic.SideBets.Length == 1)
        {
            sideBetsUIManager.ChangeBetAllButtonToSingleBet();
        }
        else
        {
            sideBetsUIManager.ChangeBetAllButtonToMultipleBet();
        }
    }

    /// <summary>
    /// Community cards win when both flags are set; with neither flag, the sort orders stay as they
    /// were.
    /// </summary>
    public void ShowUIBasedOnSideBet(SideBetSO sideBet)
    {
        if (sideBet.ShowCommunityCards)
        {
            ShowCommunityCards();
        }
        else if (sideBet.ShowPlayerCards)
        {
            ShowPlayerCards();
        }
    }

    public void ShowPlayerCards()
    {
        overlay.sortingOrder = PLAYER_CARDS_OVERLAY_SORT_LAYER;
        communityCards.sortingOrder = ORIGINAL_COMMUNITY_CARDS_SORT_LAYER;
    }

    public void ShowCommunityCards()
    {
        overlay.sortingOrder = COMMUNITY_CARDS_OVERLAY_SORT_LAYER;
        communityCards.sortingOrder = COMMUNITY_CARDS_SORT_LAYER_ABOVE;
    }

    void InstantiatePayout(SideBetPayout payout)
    {
        GameObject newPayout = Instantiate(payoutHolderPrefab, payoutsHolder);

        PayoutContainer container = newPayout.GetComponent<PayoutContainer>();
        container.SetContainer(payout);
    }

    /// <summary>
    /// Destroys every child under the holder, including any not made by InstantiatePayout.
    /// </summary>
    void DestroyCurrentPayouts()
    {
        foreach (Transform child in payoutsHolder)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// sideBetManager must already be registered; the null check only logs. Each id except None
    /// then has its logic zeroed, which builds its UI if none exists.
    /// </summary>
    public void ResolveReferences(IReferenceHolder holder)
    {
        sideBetManager = holder.RequestReference<SideBetManager>();
        if (sideBetManager == null)
        {
            Debug.LogError("Couldn't find SideBetManager reference");
        }
        foreach (SideBetsId id in System.Enum.GetValues(typeof(SideBetsId)))
        {
            if (id == SideBetsId.None) continue;
            sideBetManager.GetSideBetSO(id).SideBetLogic.InitZero();
        }
        seatsContext = holder.RequestReference<AllSeatsContext>();
        sideBetsUIManager = holder.RequestReference<SideBetsUIManager>();
    }

    /// <summary>
    /// Each active side bet that has an exit animation starts it and then waits 0.6 s, so animated
    /// bets leave one after another. Afterwards every side bet's UI is hidden, animated or not.
    /// </summary>
    IEnumerator HideSideBets(bool playAnimations)
    {
        foreach (SideBetsId id in System.Enum.GetValues(typeof(SideBetsId)))
        {
            if (id == SideBetsId.None) continue;
            BaseSideBet sideBet = sideBetManager.GetSideBetSO(id).SideBetLogic;
            if (sideBet != null)
            {
                if (sideBet.isActiveAndEnabled && sideBet.hasExitAnimation && playAnimations)
                {
                    StartCoroutine(sideBet?.ExitAnimation());
                    yield return new WaitForSeconds(0.6f);
                }
            }
        }

        foreach (SideBetsId id in System.Enum.GetValues(typeof(SideBetsId)))
        {
            if (id == SideBetsId.None) continue;
            sideBetManager.GetSideBetSO(id).HideUI();
        }
    }

    /// <summary>
    /// Shows the chosen bet and sets each bet holder's visibility from showButtons. It then starts
    /// the enter animation when the bet has one and animations are on.
    /// </summary>
    void ShowSideBet(SideBetSO sideBet, bool showButtons, bool playAnimation)
    {
        sideBet.ShowUI();

        foreach (var bet in sideBet.SideBetLogic.betContainers)
        {
            bet.betHolder.gameObject.SetActive(showButtons);
        }

        if (sideBet.SideBetLogic.hasEnterAnimation && playAnimation)
            StartCoroutine(sideBet.SideBetLogic.EnterAnimation());
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        _holder = holder;
        _holder.RegisterReference<SideBetsMenu>(this);
    }

    public void UnregisterReference()
    {
        _holder.UnregisterReference<SideBetsMenu>(this);
    }
}
