/*
 * Controls the side-bet banner, which slides between a shown anchored position of zero and a
 * hidden one offset on Y by the background height, and toggles the menu, payouts and bet buttons
 * around it. Open and Close start the slide coroutines and update seat state through
 * AllSeatsContext, which comes from ResolveReferences and must be set before either is called.
 * While a slide runs, finishedAnimation is false; at its end the coroutine sets BannerOpen and
 * raises the end callback, so WaitForAnimation and the resolution handler can tell when the banner
 * is at rest. The component also registers itself with the reference holder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class SideBetsUIManager : MonoBehaviour, IReferenceRequest, IReferenceProvider
{
    [Header("Buttons")]
    [SerializeField] private GameObject closeButton;
    [SerializeField] private GameObject openButton;
    [SerializeField] private GameObject bannerButton;
    [SerializeField] private GameObject betAllButton;
    [SerializeField] private GameObject clearBetsButton;
    [SerializeField] private LocalizedTextMeshPro betAllButtonText;

    [Header("Banner")]
    [SerializeField] private RectTransform banner;
    [SerializeField] private RectTransform bannerBackground;
    /// <summary>
    /// Fraction of the slide covered per second, so 2 finishes in about half a second; it must be
    /// positive for a slide to end.
    /// </summary>
    [SerializeField] private float bannerAnimationSpeed;

    [Header("Elements")]
    [SerializeField] private GameObject sideBetMenu;
    [SerializeField] private GameObject payouts;

    [Header("Scripts")]
    [SerializeField] private SideBetsMenu sideBetsPayoutTable;

    private AllSeatsContext seatContext;
    private GameStateMachine stateMachine;
    private GameStateFactory stateFactory;

    private Vector2 bannerHiddenPos;
    private Vector2 bannerShownPos;

    private IReferenceHolder _holder;

    public System.Action onBannerOpenStart { get; set; }
    public System.Action onBannerOpenEnd { get; set; }
    public System.Action onBannerCloseStart { get; set; }
    public System.Action onBannerCloseEnd { get; set; }

    public bool BannerOpen { get; private set; } = false;

    /// <summary>
    /// True whenever no slide coroutine is moving the banner; starts true.
    /// </summary>
    private bool finishedAnimation = true;

    private void Awake()
    {
        AddListenersToButtons();
        // Subscribed in Awake and removed in OnDestroy, so it stays active while the object is
        // disabled.
        ResolutionChangeDetector.ResolutionChanged += OnResolutionChanged;
    }

    private void Start()
    {
        // The banner starts hidden, matching BannerOpen's initial false.
        CalculateBannerPositions();
        HideBanner();
    }

    private void OnDestroy()
    {
        ResolutionChangeDetector.ResolutionChanged -= OnResolutionChanged;
    }

    /// <summary>
    /// Only a closed banner that is not sliding is re-snapped after a resolution change, because
    /// the hidden offset depends on the background height. An open or sliding banner keeps its
    /// anchored position.
    /// </summary>
    private void OnResolutionChanged()
    {
        if (!BannerOpen && finishedAnimation)
        {
            HideBanner();
        }
    }

    public void ChangePayoutsVisibility(bool shouldShow)
    {
        payouts.SetActive(shouldShow);
    }

    public void ChangeMenuVisibility(bool shouldShow)
    {
        sideBetMenu.SetActive(shouldShow);
    }

    private void CalculateBannerPositions()
    {
        if (banner == null) return;

        bannerShownPos = Vector2.zero;
        // The hidden Y is the background height above the shown position, in anchored units, so
        // recalculating it while the banner is hidden gives the same place.
        bannerHiddenPos = new Vector2(0, bannerShownPos.y + bannerBackground.rect.height);
    }

    private void AddListenersToButtons()
    {
        // Listeners are attached once in Awake; Open and Close can also be called directly.
        closeButton.GetComponentInFamily<Button>().onClick.AddListener(() => { Close(); });
        openButton.GetComponentInFamily<Button>().onClick.AddListener(() => { Open(); });
        bannerButton.GetComponentInFamily<Button>().onClick.AddListener(() => { Open(); });
    }

    public void HideButtons()
    {
        closeButton.SetActive(false);
        openButton.SetActive(false);
        clearBetsButton.SetActive(false);
        betAllButton.SetActive(false);
        bannerButton.SetActive(false);
    }

    public void ShowButtons()
    {
        closeButton.SetActive(true);
        openButton.SetActive(true);
        clearBetsButton.SetActive(true);
        betAllButton.SetActive(true);
        bannerButton.SetActive(true);
    }

    public void Open(bool shouldPlayAnimations = true)
    {
        openButton.SetActive(false);
        // Hides the banner button's parent, not just the button, until CloseBanner turns it back
        // on.
        bannerButton.transform.parent.gameObject.SetActive(false);

        // The slide runs over later frames, while the seat updates below happen at once.
        StartCoroutine(OpenBanner(shouldPlayAnimations));
        for (int i = 0; i < seatContext.seats.Count; i++)
        {
            if (seatContext.seats[i].isSeatActive)
            {
                seatContext.SeatWait(i);
            }
        }

        seatContext.HideAllButtons();
        RefreshPlayerHands();
    }

    public void Close()
    {
        // Seat buttons come back immediately, although the banner closes over later frames after
        // the payout table's exit animation.
        StartCoroutine(CloseBanner());
        seatContext.ShowAllButtons();
        for (int i = 0; i < seatContext.seats.Count; i++)
        {
            if (seatContext.seats[i].isSeatActive)
            {
                seatContext.SeatWait(i);
            }
        }
        // Gives the turn to the seat at BetManager's current ante index, found by a scene search
        // on each call.
        seatContext.SeatTakeAction(FindFirstObjectByType<BetManager>().currentAnteIndex);
    }

    private void RefreshPlayerHands()
    {
        // Only active children of this object that implement IShouldRefreshSideBets are refreshed,
        // since GetComponentsInChildren skips inactive ones by default.
        var shouldRefreshComponents = GetComponentsInChildren<IShouldRefreshSideBets>();
        foreach (var sideBetComponent in shouldRefreshComponents)
        {
            sideBetComponent.RefreshSideBets();
        }
    }

    IEnumerator OpenBanner(bool playEnterAnimation = true)
    {
        if (banner == null) yield break;

        finishedAnimation = false;

        onBannerOpenStart?.Invoke();

        float t = 0;
        while (t < 1)
        {
            // t grows by deltaTime × speed each frame; with speed 2 at 60 fps each step adds about
            // 0.033, so the slide takes about 30 frames, and Lerp clamps the final overshoot.
            t += Time.deltaTime * bannerAnimationSpeed;
            banner.anchoredPosition = Vector2.Lerp(bannerHiddenPos, bannerShownPos, t);
            yield return null;
        }

        // Snaps exactly to the target after the loop, since t usually ends above 1.
        banner.anchoredPosition = bannerShownPos;

        // Cards are assigned only once the slide has finished.
        for (int i = 0; i < seatContext.seats.Count; i++)
        {
            seatContext.seats[i].CardContainer.AssignCards();
        }

        if (playEnterAnimation)
        {
            // Replays the current payout table with its enter animation; Open(false) skips this.
            sideBetsPayoutTable.ChangeSideBetPayoutTable((int)sideBetsPayoutTable.CurrentSideBetsId, true);
        }

        BannerOpen = true;
        finishedAnimation = true;

        onBannerOpenEnd?.Invoke();
    }

    public System.Collections.IEnumerator CloseBanner(bool playExitAnimation = true)
    {
        if (playExitAnimation)
        {
            // The payout table's exit animation finishes before the slide starts, and it runs even
            // when there is no banner.
            yield return StartCoroutine(sideBetsPayoutTable.CurrentSideBet.ExitAnimation());
        }

        if (banner == null) yield break;

        finishedAnimation = false;

        onBannerCloseStart?.Invoke();

        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * bannerAnimationSpeed;
            banner.anchoredPosition = Vector2.Lerp(bannerShownPos, bannerHiddenPos, t);
            yield return null;
        }

        banner.anchoredPosition = bannerHiddenPos;
        openButton.SetActive(true);
        bannerButton.transform.parent.gameObject.SetActive(true);

        BannerOpen = false;
        finishedAnimation = true;

        onBannerCloseEnd?.Invoke();
    }

    /// <summary>
    /// Returns at once when no slide is running; it does not tell which direction finished.
    /// </summary>
    public System.Collections.IEnumerator WaitForAnimation()
    {
        while (!finishedAnimation)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Snaps the banner back only when it sits at the stored hidden position, recomputing that
    /// position from the current background height.
    /// </summary>
    public void RepositionBanner()
    {
        if ((Vector2)banner.localPosition == bannerHiddenPos)
        {
            HideBanner();
        }
    }

    private void ShowBanner()
    {
        CalculateBannerPositions();
        banner.anchoredPosition = bannerShownPos;
    }

    private void HideBanner()
    {
        // Recalculating first picks up a changed background height.
        CalculateBannerPositions();
        banner.anchoredPosition = bannerHiddenPos;
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        seatContext = holder.RequestReference<AllSeatsContext>();
        stateMachine = holder.RequestReference<GameStateMachine>();
        stateFactory = holder.RequestReference<GameStateFactory>();
    }

    public void RegisterReference(IReferenceHolder holder)
    {
        // UnregisterReference uses the holder kept here, so registration must happen first.
        _holder = holder;
        _holder.RegisterReference(this);
    }

    public void UnregisterReference()
    {
        _holder.UnregisterReference(this);
    }

    public void ChangeBetAllButtonToSingleBet()
    {
        betAllButtonText.EnglishText = "BET";
    }
    
    public void ChangeBetAllButtonToMultipleBet()
    {
        betAllButtonText.EnglishText = "BET ALL";
    }
}
