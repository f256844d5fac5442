/*
 * Plays back a round's side-bet results. For each side-bet response in order, it sets the card
 * layers, opens that bet's payout table, and runs all losing positions together behind one lose
 * panel. It then runs each winning position in turn through the bet logic's PreResolve, Resolve
 * and PostResolve steps and a win panel. Afterwards it restores card layers, seats, glows and the
 * hidden objects. DisplayHands drives all of this; it is started by EnterState or run directly by
 * other code. The objects found in Awake and the references from ResolveReferences must be set
 * before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;
using UnityEngine.UI;
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using Assets.Scripts.Side_Bets.All_side_bet_logic;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;

internal class SideBetsResultsState : BaseGameState, IReferenceRequest
{
    /// <summary>
    /// Invoked once, when the first side bet that has a stake opens the banner; it is never invoked
    /// if no side bet has a stake.
    /// </summary>
    public Action onResolveStart;
    /// <summary>
    /// Invoked at the end of DisplayHands whether or not onResolveStart fired.
    /// </summary>
    public Action onResolveEnd;

    /// <summary>
    /// A sorting order of 50 lifts a canvas above the seat cards. PLAYER_CARDS_HIDE_LAYER (10) is
    /// used as a relative shift, not as an absolute order.
    /// </summary>
    private const int COMMUNITY_CARDS_SHOW_LAYER = 50;
    private const int COMMUNITY_CARDS_HIDE_LAYER = 11;
    private const int PLAYER_CARDS_SHOW_LAYER = 50;
    private const int PLAYER_CARDS_HIDE_LAYER = 10;
    private const int DEALER_SHOWING_LAYER = 50;
    private const int DEALER_DEFAULT_LAYER = 11;

    private GameTotals gameTotals;

    /// <summary>
    /// Index 0 is written to every collected glow at the end of DisplayHands, index 1 to losing
    /// cards, and index 2 to winning cards and to every player container in ExitState.
    /// </summary>
    [SerializeField]
    private Sprite[] glowSpritesArr = new Sprite[3];

    /// <summary>
    /// WaitForSeconds counts scaled time, so the CustomTimeScale set in DisplayHands stretches or
    /// shrinks every delay here.
    /// </summary>
    private const float DELAY_HAND_RESULT = 1.5f;
    private const float DELAY_AFTER_BANNER_OPEN = 1f;

    private BetManager betManager;

    [SerializeField]
    private Canvas dealerCanvas;

    [SerializeField]
    private SideBetsResultsPanel resultsPanel;
    [SerializeField]
    private MegaWinsSideBetsPanel megaWinsPanel;

    [SerializeField]
    private SideBetsUIManager sideBetsUIManager;
    private SideBetManager sideBetsManager;

    [SerializeField]
    private CardsContainer _communityCardsContainer;
    private CardsContainer CommunityCardsContainer => _communityCardsContainer;

    /// <summary>
    /// Built on first access and then cached, so holders tagged after that first access are not
    /// included.
    /// </summary>
    private List<CardsContainer> _playerHands;
    private List<CardsContainer> PlayerCardsContainers
    {
        get
        {
            if (_playerHands == null)
            {
                _playerHands = new List<CardsContainer>();

                foreach (var betHolder in GameObject.FindGameObjectsWithTag("Bet Holder"))
                {
                    _playerHands.Add(betHolder.GetComponent<CardsContainer>());
                }

                // Ordering by sibling index gives a fixed seat order; FindGameObjectsWithTag does
                // not guarantee one.
                _playerHands = _playerHands.OrderBy(c => c.transform.GetSiblingIndex()).ToList();
            }

            return _playerHands;
        }
    }

    [SerializeField]
    private SideBetsMenu sideBetsPayoutTable;

    [SerializeField]
    private GameObject[] objectsToHideOnResolve;

    /// <summary>
    /// Filled by a hide call and read by the next show call; it maps each object to whether it was
    /// active before hiding.
    /// </summary>
    private Dictionary<GameObject, bool> objectsActiveState;

    private GameSessionData gameSessionData;

    /// <summary>
    /// Read again on every access, so it reflects whatever responses the session data currently
    /// holds.
    /// </summary>
    private SideBetResponse[] SideBetsResponses => gameSessionData.EngineExtraData.SideBetsResponses;

    private BlurController blurController;
    private SideBetsChipLaser chipLaser;

    private List<CardAndGlow> currentCardsAndGlows;

    /// <summary>
    /// Win-tier thresholds on the multiplier, which is win divided by stake. ProcessPlayerWin
    /// checks mega first, then super, then big, so the first one met wins.
    /// </summary>
    [SerializeField]
    private float minBigWin;
    [SerializeField]
    private float minSuperWin;
    [SerializeField]
    private float minMegaWin;

    private void Awake()
    {
        // FindObjectsInactive.Include lets these be found even while their objects are disabled.
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);
        betManager = FindFirstObjectByType<BetManager>(FindObjectsInactive.Include);
    }

    public override void EnterState()
    {
        base.EnterState();
        // EnterState returns at once; the playback runs as a coroutine on this component.
        StartCoroutine(DisplayHands());
    }

    public override void ExitState()
    {
        // Sets every player container's glow to sprite 2, whatever the glows were left at by the
        // playback.
        gameTotals.ResetSortingOrder();
        for (int i = 0; i < PlayerCardsContainers.Count; i++)
        {
            PlayerCardsContainers[i].SetGlows(glowSpritesArr[2]);
        }
    }

    public void ResolveReferences(IReferenceHolder holder)
    {
        // DisplayHands and ProcessSideBet use these, so the holder must resolve them before the
        // state is entered.
        sideBetsManager = holder.RequestReference<SideBetManager>();
        gameTotals = holder.RequestReference<GameTotals>();
        blurController = holder.RequestReference<BlurController>();
        chipLaser = holder.RequestReference<SideBetsChipLaser>();
    }

    public IEnumerator DisplayHands()
    {
        // Records each listed object's active state and disables it; the matching restore is the
        // last step of DisplayHands.
        HideOrShowObjectsOnResolve(true);

        bool changedSeatCanvas = false;

        Time.timeScale = CustomTimeScale;
        Debug.Log($"Timescale: {CustomTimeScale}");

        // Lifts the dealer canvas above the seats for the whole playback; it drops back to the
        // default layer after the banner closes.
        dealerCanvas.sortingOrder = DEALER_SHOWING_LAYER;
        FindFirstObjectByType<AllSeatsContext>().HideAllButtons();

        gameTotals.ShowOverSideBetsBackground();

        sideBetsUIManager.gameObject.SetActive(true);
        sideBetsUIManager.HideButtons();
        sideBetsUIManager.ChangeMenuVisibility(false);
        sideBetsUIManager.ChangePayoutsVisibility(false);
        // Guards the one-time banner opening and onResolveStart call.
        var openedBanner = false;

        for (int n = 0; n < PlayerCardsContainers.Count; n++)
        {
            // Clears leftover glows so only cards highlighted during this playback light up.
            PlayerCardsContainers[n].DisableAllCardGlows();
        }

        // Gathers every glow touched during the playback so they can all be reset to sprite 0 at
        // the end.
        List<CardAndGlow> allGlowsAndCards = new List<CardAndGlow>();

        for (int i = 0; i < SideBetsResponses.Length; i++)
        {
            // This pause happens for every response, including bets with no stake.
            yield return new WaitForSeconds(0.5f);

            var id = SideBetsResponses[i].BetId;
            var sideBet = sideBetsManager.GetSideBetSO(id);

            //display dealer cards on top of seats
            if (id == SideBetsId.TwoBet || id == SideBetsId.ThreeBet)
            {
                // For TwoBet and ThreeBet the community cards go back to the default layer. For
                // the two combo bets they are raised above the seats, because those bets highlight
                // community and seat cards together.
                foreach (CardContainer card in CommunityCardsContainer.cardsVisuals)
                {
                    card.image.GetComponent<Canvas>().sortingOrder = DEALER_DEFAULT_LAYER;
                }
            }
            else if (id == SideBetsId.ThreeCardCombo || id == SideBetsId.NineCardComboBet)
            {
                foreach (CardContainer card in CommunityCardsContainer.cardsVisuals)
                {
                    card.image.GetComponent<Canvas>().sortingOrder = DEALER_SHOWING_LAYER;
                }

                // This is a relative shift, not an absolute value, so it must be undone by the
                // same amount. It runs for the first combo bet of the round only, as the restore
                // after the loop runs once.
                if (!changedSeatCanvas)
                {
                    foreach (CardsContainer cardContainer in PlayerCardsContainers)
                    {
                        foreach (CardContainer card in cardContainer.cardsVisuals)
                        {
                            var componentCanvas = card.GetComponent<Canvas>();
                            componentCanvas.sortingOrder -= PLAYER_CARDS_HIDE_LAYER;
                            var glowCanvas = card.transform.Find("Glow").GetComponent<Canvas>();
                            glowCanvas.sortingOrder -= PLAYER_CARDS_HIDE_LAYER;
                        }
                    }
                }
                changedSeatCanvas = true;
            }

            // Layer changes above still apply to an unstaked bet; only the table, banner and
            // resolution are skipped.
            if(!NoBetsInSideBet(sideBet))
            {
                //open side bets table
                yield return StartCoroutine(sideBetsPayoutTable.ChangeSideBetPayoutTableCoroutine((int)id, false, false, true));

                // Called before either pass over the positions, so the bet logic can prepare its
                // state first.
                sideBet.SideBetLogic.InitBeforeResolving();

                if (!openedBanner)
                {
                    openedBanner = true;
                    onResolveStart?.Invoke();
                    sideBetsUIManager.Open(false);

                    yield return new WaitForSeconds(DELAY_AFTER_BANNER_OPEN);
                }

                // Holds mapped indices of positions that have a stake and a non-null result but no
                // win.
                List<int> lossIndices = new List<int>();
                for (int j = 0; j < SideBetsResponses[i].WinData.Length; j++)
                {
                    BaseSideBet sideBetLogic = sideBet.SideBetLogic;

                    // j is mapped through WrapIndex before it indexes SideBets, WinData and
                    // betContainers, and the mapped index is what gets stored as a loss index.
                    int index = sideBetLogic.WrapIndex(j);

                    // Positions without a stake are skipped in both passes.
                    if (sideBetLogic.SideBets[index] == decimal.Zero) continue;

                    // A null result is skipped, so such a position counts as neither a win nor a
                    // loss.
                    if (SideBetsResponses[i].WinData[index] == null) continue;
                    bool isWin = SideBetsResponses[i].WinData[index] != null && SideBetsResponses[i].WinData[index].Win != decimal.Zero;

                    if (!isWin)
                    {
                        //This is so some seat bets that are displayed in the same time as the indicator will not cover the indicator and confuse but only last bet
                        FindFirstObjectByType<SeatsArrow>()?.Disable();
                        // The arrow is disabled before any losing position resolves.
                        lossIndices.Add(index);
                        // With isWin false this takes the dealt Cards of the position rather than
                        // its WinningsCards.
                        currentCardsAndGlows = GetCurrentCardsAndGlows(isWin ? SideBetsResponses[i].WinData[index].WinningsCards : SideBetsResponses[i].WinData[index].Cards, isWin);
                        allGlowsAndCards = allGlowsAndCards.Concat(currentCardsAndGlows).ToList();
                        foreach(CardAndGlow cardAndGlow in currentCardsAndGlows)
                        {
                            // Replaces the sprite just set by GetCurrentCardsAndGlows with the
                            // loss glow.
                            cardAndGlow.Glow.sprite = glowSpritesArr[1]; ;
                        }

                        // Not yielded, so every losing position of this bet animates at the same
                        // time. The list is copied because currentCardsAndGlows is reassigned for
                        // the next position while this coroutine is still running.
                        StartCoroutine(ResolveSideBetInOrder(SideBetsResponses[i].WinData, index, sideBetLogic, isWin, currentCardsAndGlows.ToList()));

                        continue;
                    }
                }

                // For seat-paired bets, only the losing seats stay enabled while the lose panel is
                // shown.
                var multipleSeatSideBet = sideBet.SideBetLogic as MultipleSeatSideBet;
                if (multipleSeatSideBet != null && multipleSeatSideBet.ShouldPairToSeats)
                {
                    // Disables all seats and then re-enables only the losing ones, so just those
                    // stay enabled under the lose panel.
                    multipleSeatSideBet.DisableAllSeats();

                    for (int l = 0; l < lossIndices.Count; l++)
                    {
                        multipleSeatSideBet.EnableSeat(lossIndices[l]);
                    }
                }

                // One lose panel covers every losing position of the bet; with both waits it stays
                // about 6 scaled seconds.
                if (lossIndices.Count > 0)
                {
                    resultsPanel.DisplayLose(id, lossIndices.ToArray());
                    StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.LoseSound));
                    resultsPanel.EnterAnimation(false);

                    yield return new WaitForSeconds(3.75f);

                    resultsPanel.ExitAnimation();

                    yield return new WaitForSeconds(2.25f);
                }


                // Second pass over the same positions, handling only wins, one after another,
                // since every step is yielded.
                for (int j = 0; j < SideBetsResponses[i].WinData.Length; j++)
                {
                    BaseSideBet sideBetLogic = sideBet.SideBetLogic;

                    int index = sideBetLogic.WrapIndex(j);

                    if (sideBetLogic.SideBets[index] == decimal.Zero) continue;

                    if (SideBetsResponses[i].WinData[index] == null) continue;
                    bool isWin = SideBetsResponses[i].WinData[index] != null && SideBetsResponses[i].WinData[index].Win != decimal.Zero;

                    if (isWin)
                    {
                        //This is so some seat bets that are displayed in the same time as the indicator will not cover the indicator and confuse but only last bet
                        FindFirstObjectByType<SeatsArrow>(FindObjectsInactive.Include).Enable();

                        // A seat-paired bet enables only the winning seat while its result is
                        // shown.
                        var winSeatSideBet = sideBet.SideBetLogic as MultipleSeatSideBet;
                        if (winSeatSideBet != null && winSeatSideBet.ShouldPairToSeats)
                        {
                            winSeatSideBet.DisableAllSeats();
                            winSeatSideBet.EnableSeat(index);
                        }

                        // Uses WinningsCards here, so only the cards that formed the win glow.
                        currentCardsAndGlows = GetCurrentCardsAndGlows(isWin ? SideBetsResponses[i].WinData[index].WinningsCards : SideBetsResponses[i].WinData[index].Cards, isWin);
                        foreach (CardAndGlow cardAndGlow in currentCardsAndGlows)
                        {
                            cardAndGlow.Glow.sprite = glowSpritesArr[2];
                        }
                        allGlowsAndCards = allGlowsAndCards.Concat(currentCardsAndGlows).ToList();
                        yield return StartCoroutine(sideBetLogic.PreResolve(index, SideBetsResponses[i].WinData[index]?.Win ?? decimal.Zero, isWin, currentCardsAndGlows));

                        // The stake is the position's bet times the current stake, for example 2 ×
                        // 5 = 10. ProcessPlayerWin divides the win by this figure to get the
                        // multiplier.
                        yield return StartCoroutine(ProcessSideBet(SideBetsResponses[i].WinData[index], id, sideBetsManager.GetSideBetSO(id).GetBet(index) * StakesScreen.CurStake, isWin, index));

                        yield return StartCoroutine(sideBetLogic.Resolve( index, SideBetsResponses[i].WinData[index]?.Win ?? decimal.Zero, isWin, currentCardsAndGlows));

                        // Closes the results panel that ProcessSideBet opened.
                        resultsPanel.ExitAnimation();

                        yield return new WaitForSeconds(1.2f);

                        yield return StartCoroutine(sideBetLogic.PostResolve(index, SideBetsResponses[i].WinData[index]?.Win ?? decimal.Zero, isWin, currentCardsAndGlows));

                        // The seat is hidden only after PostResolve has finished.
                        yield return sideBetLogic.betContainers[index].HideSeat();

                        yield return new WaitForSeconds(0.6f);
                    }
                }
            }
        }

        // Community cards are left raised at 50 after every response, whatever layer the last bet
        // used.
        foreach (CardContainer card in CommunityCardsContainer.cardsVisuals)
        {
            card.image.GetComponent<Canvas>().sortingOrder = COMMUNITY_CARDS_SHOW_LAYER;
        }

        // Adds back the same 10 that the first combo bet subtracted, so the seat cards return to
        // their starting orders.
        if (changedSeatCanvas)
        {
            foreach (CardsContainer cardContainer in PlayerCardsContainers)
            {
                foreach (CardContainer card in cardContainer.cardsVisuals)
                {
                    var componentCanvas = card.GetComponent<Canvas>();
                    componentCanvas.sortingOrder += PLAYER_CARDS_HIDE_LAYER;
                    var glowCanvas = card.transform.Find("Glow").GetComponent<Canvas>();
                    glowCanvas.sortingOrder += PLAYER_CARDS_HIDE_LAYER;
                }
            }
        }

        var seatContext = FindFirstObjectByType<AllSeatsContext>();

        // Only seats marked active are re-enabled, which undoes the seat-paired disabling.
        for (int i = 0; i < seatContext.seats.Count; i++)
        {
            if (seatContext.seats[i].isSeatActive)
            {
                seatContext.seats[i].EnableSeat();
            }
        }

        // Resets every glow collected in either pass, including those of losing positions.
        for(int i = 0; i < allGlowsAndCards.Count; i++)
        {
            allGlowsAndCards[i].Glow.sprite = glowSpritesArr[0];
        }

        // Closes the banner even when no side bet opened it.
        yield return StartCoroutine(sideBetsUIManager.CloseBanner(false));

        onResolveEnd?.Invoke();
        sideBetsUIManager.gameObject.SetActive(false);
        dealerCanvas.sortingOrder = DEALER_DEFAULT_LAYER;

        // Brings back the seat buttons hidden at the start and re-enables the arrow that the loss
        // path may have disabled.
        FindFirstObjectByType<AllSeatsContext>().ShowAllButtons();
        FindFirstObjectByType<SeatsArrow>(FindObjectsInactive.Include).Enable();

        HideOrShowObjectsOnResolve(false);
    }

    /// <summary>
    /// Runs one losing position through the same three logic steps as a win, with fixed pauses
    /// between them and no results panel. The caller starts it without waiting, so several can
    /// overlap.
    /// </summary>
    private IEnumerator ResolveSideBetInOrder(SideBetWinData[] winData, int index, BaseSideBet sideBetLogic, bool isWin, List<CardAndGlow> cardsAndGlows)
    {
        // A null result is passed as a zero win.
        yield return StartCoroutine(sideBetLogic.PreResolve(index, winData[index] != null ? winData[index].Win : decimal.Zero, isWin, cardsAndGlows));

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(sideBetLogic.Resolve(index, winData[index] != null ? winData[index].Win : decimal.Zero, isWin, cardsAndGlows));

        yield return new WaitForSeconds(1.2f);
        yield return StartCoroutine(sideBetLogic.PostResolve(index, winData[index] != null ? winData[index].Win : decimal.Zero, isWin, cardsAndGlows));

        yield return sideBetLogic.betContainers[index].HideSeat();
    }

    /// <summary>
    /// With hide true, it saves each object's activeSelf and disables it. With hide false, it
    /// re-enables only objects saved as active. A null or empty array does nothing.
    /// </summary>
    public void HideOrShowObjectsOnResolve(bool hide)
    {
        if (objectsToHideOnResolve == null || objectsToHideOnResolve.Length < 1) return;

        if (hide)
        {
            objectsActiveState = new Dictionary<GameObject, bool>();
            foreach (GameObject go in objectsToHideOnResolve)
            {
                objectsActiveState[go] = go.activeSelf;
                go.SetActive(false);
            }
        }
        else
        {
            // Without an earlier hide, the empty map means a show call enables nothing.
            if (objectsActiveState == null)
                objectsActiveState = new Dictionary<GameObject, bool>();

            foreach (GameObject go in objectsToHideOnResolve)
            {
                if (objectsActiveState.ContainsKey(go) && objectsActiveState[go])
                    go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True when every position's stake is zero; a bet with no positions also counts as having no
    /// bets.
    /// </summary>
    private bool NoBetsInSideBet(SideBetSO sideBet)
    {
        return sideBet.SideBetLogic.SideBets.All(bet => bet == decimal.Zero);
    }

    /// <summary>
    /// The win path waits for ProcessPlayerWin, opens the results panel, waits, starts the win
    /// sound without waiting, and waits for the chip effect. The non-win path shows the lose text
    /// and sound and returns after about 0.6 scaled seconds.
    /// </summary>
    private IEnumerator ProcessSideBet(SideBetWinData winData, SideBetsId id, decimal totalBet, bool isWin, int index)
    {
        // The label for this position comes from the bet logic and is passed to the results panel.
        string indexText = sideBetsManager.GetSideBetSO(id).SideBetLogic.GetTextByIndex(index);

        if (!isWin)
        {
            resultsPanel.DisplayLose(id, indexText);
            resultsPanel.EnterAnimation(isWin);

            yield return new WaitForSeconds(0.4f);

            StartCoroutine(Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.LoseSound));

            yield return new WaitForSeconds(0.2f);
            yield break;
        }

        yield return StartCoroutine(ProcessPlayerWin(winData, id, totalBet, indexText));
        resultsPanel.EnterAnimation(isWin);

        yield return new WaitForSeconds(DELAY_HAND_RESULT);

        StartCoroutine(PlayWinSounds());

        yield return new WaitForSeconds(1.0f);

        yield return chipLaser.DisplayEffect();
    }

    /// <summary>
    /// Divides the win by the stake to get a multiplier and picks a tier from it. With thresholds
    /// 10, 25 and 50, a win of 300 on a stake of 10 gives 30, which is Super. Any tier above Normal
    /// plays a full-screen sequence before the win is credited.
    /// </summary>
    private IEnumerator ProcessPlayerWin(SideBetWinData winData, SideBetsId id, decimal totalBet, string indexText)
    {
        float multiplier = (float)(winData.Win / totalBet);

        var winType = WinType.Normal;
        if (multiplier >= minMegaWin)
        {
            winType = WinType.Mega;
        }
        else if (multiplier >= minSuperWin)
        {
            winType = WinType.Super;
        }
        else if (multiplier >= minBigWin)
        {
            winType = WinType.Big;
        }

        if (winType != WinType.Normal)
        {
            // Blurring is started but not awaited, so it runs alongside the panel's entry.
            StartCoroutine(blurController.EnableBlur());

            megaWinsPanel.Display(winType, winData.SideBetWinText, winData.WinningsCards);

            yield return megaWinsPanel.EnterAnimation();

            megaWinsPanel.PlayParticleSystem(winType);

            // The panel and particles stay up until the mega-win clip finishes playing.
            yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.MegaWin);

            megaWinsPanel.StopParticleSystems();

            yield return megaWinsPanel.ExitAnimation();

            megaWinsPanel.HidePanel();

            // Not awaited, so the results panel can appear while the blur fades out.
            StartCoroutine(blurController.DisableBlur());
        }

        // The win is credited before the results panel shows it, on both the normal and the tiered
        // path.
        betManager.WinSideBet(winData.Win);
        resultsPanel.DisplayWin(winType, id, winData.SideBetWinText, indexText, winData.Win, (decimal)multiplier);
    }

    private IEnumerator PlayWinSounds()
    {
        yield return Singleton<AudioManager>.Instance.PlayAndWaitForAudioSource(AudioClipNames.TotalWinIncrementation);
    }

    /// <summary>
    /// Finds the on-screen card visual for each requested card and returns it paired with its glow
    /// image. Player cards are searched first, then community cards. A requested card with no
    /// matching visual is left out.
    /// </summary>
    private List<CardAndGlow> GetCurrentCardsAndGlows(BaseCode.Card[] cardsToHighlight, bool isWin)
    {
        var currentCardGlow = new List<Image>();

        List<GameObject> playerCards = new List<GameObject>();
        List<Transform> playerCardPositions = new List<Transform>();

        // Cards and their position transforms are appended in the same container order, so index j
        // in allCards and allCardPositions refers to the same slot.
        for (int i = 0; i < PlayerCardsContainers.Count; i++)
        {
            playerCards = playerCards.Concat(PlayerCardsContainers[i].playerCards.Select(a => a.gameObject)).ToList();
            playerCardPositions = playerCardPositions.Concat(PlayerCardsContainers[i].playerCardsPositions).ToList();
        }


        List<GameObject> allCards = playerCards.Concat(CommunityCardsContainer.playerCards.Select(a => a.gameObject)).ToList();
        List<Transform> allCardPositions = playerCardPositions.Concat(CommunityCardsContainer.playerCardsPositions).ToList();

        var allCardsToHighlight = new List<RectTransform>();
        for (int i = 0; i < cardsToHighlight.Length; i++)
        {
            for (int j = 0; j < allCards.Count; j++)
            {
                string inputName = allCards[j].GetComponent<Image>().sprite.name;

                // The last two characters of the sprite name are dropped before comparing, so a
                // 6-character name is matched on its first 4.
                if (cardsToHighlight[i].ToString() == inputName.Substring(0, inputName.Length - 2))
                {
                    Image glow = allCardPositions[j].transform.Find("Glow").GetComponent<Image>();
                    // The caller overwrites this sprite straight after the call.
                    glow.sprite = isWin ? glowSpritesArr[0] : glowSpritesArr[1];
                    currentCardGlow.Add(glow);
                    allCardsToHighlight.Add(allCards[j].GetComponent<RectTransform>());
                    // Stops at the first matching visual, so each requested card highlights at
                    // most one slot.
                    break;
                }
            }
        }

        // Glows and cards were added together, so pairing them by position keeps each glow with
        // its card.
        return CardAndGlow.List(allCardsToHighlight, currentCardGlow);
    }
}

/// <summary>
/// Pairs a card's transform with the glow image drawn around it, so bet logic can animate both
/// together.
/// </summary>
public struct CardAndGlow
{
    public RectTransform Card;
    public Image Glow;

    public CardAndGlow(RectTransform card, Image glow)
    {
        Card = card;
        Glow = glow;
    }

    // Function to get the Image list from a CardAndGlow list
    public static List<Image> GetGlowsFromList(List<CardAndGlow> cardsAndGlows)
    {
        return cardsAndGlows.Select(element => element.Glow).ToList();
    }

    // Function to get the RectTransform list from a CardAndGlow list
    public static List<RectTransform> GetCardsFromList(List<CardAndGlow> cardsAndGlows)
    {
        return cardsAndGlows.Select(element => element.Card).ToList();
    }

    /// <summary>
    /// Pairs the two lists by position and stops at the shorter one; extra items in the longer list
    /// are dropped.
    /// </summary>
    public static List<CardAndGlow> List(List<RectTransform> cards, List<Image> glows)
    {
        List<CardAndGlow> result = new List<CardAndGlow>();

        for (int i = 0; i < Mathf.Min(cards.Count, glows.Count); i++)
        {
            result.Add(new CardAndGlow(cards[i], glows[i]));
        }

        return result;
    }
}
