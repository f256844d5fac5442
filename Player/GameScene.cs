/*
 * Builds the game table scene in code: the camera, the table canvas, the manager objects, the card
 * containers, four seats, the bet and buy-in controls, the totals, stakes, chips and lasers, and
 * the round's states and result panels. It then hands over to the side bet, settings and
 * walkthrough builders. The shared prefabs (card slot and mini card) live in static fields and are
 * made only on the first Build. Later builders find objects by path under Table, so the order of
 * Build's steps matters: each builder reads objects made by earlier ones. The helpers at the end
 * create a label, a localized text, a button or a toggle in one call each.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Flow_Scripts.State_machine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// Builder of build index 1, the game table: the objects the engine's game scene held and the
/// scripts read, each inspector method wired to its button. Art is blank placeholders.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// The values of StakesScreen's toggle list, in its order.
    /// </summary>
    static readonly decimal[] StakeValues = { 0.1m, 0.2m, 0.5m, 1m, 2, 3, 5, 10, 20, 50, 100, 1000 };

    /// <summary>
    /// One placeholder card back, shared by the card slots, every CardsContainer and the states.
    /// </summary>
    static readonly Sprite CardBack = new Sprite { name = "CardBack" };

    /// <summary>
    /// Made once and reused by later Build calls, since static fields outlast a single build.
    /// </summary>
    static GameObject cardSlot, miniCard;

    /// <summary>
    /// Side bets (GameScene.SideBets.cs): SideBetManager, SideBetsMenu, SideBetsResultsState and the
    /// rest, under table.
    /// </summary>
    static partial void BuildSideBets(Transform table);

    /// <summary>
    /// Settings, sound, walkthrough and dealer (GameScene.Settings.cs), under table.
    /// </summary>
    static partial void BuildSettings(Transform table);

    public static void Build()
    {
        // Made first: the engine runs RootReferenceHolder.Awake before the other scripts' Awake.
        Add<RootReferenceHolder>(Make("ReferenceHolder"));
        Add<Camera>(Make("Main Camera"));
        GameObject tableObject = Make("Table");
        Add<Canvas>(tableObject);
        Transform table = tableObject.transform;
        // Made before the containers, seats and dealer instantiator that copy it.
        if (cardSlot == null) cardSlot = CardSlot(EngineHost.CreatePrefab("CardSlot"));

        Transform managers = Make("Managers", table).transform;
        BetManager betManager = Add<BetManager>(Make("BetManager", managers));
        Add<BetCalculator>(Make("BetCalculator", managers));
        BuyInBetHistory history = Add<BuyInBetHistory>(Make("BuyInBetHistory", managers));
        Add<GameStateMachine>(Make("GameStateMachine", managers));
        Add<GameStateFactory>(Make("GameStateFactory", managers));
        Add<StateController>(Make("StateController", managers));
        Add<PlayingCardsLoader>(Make("PlayingCardsLoader", managers));
        Add<StakeLoader>(Make("StakeLoader", managers));
        Add<PlayerHandsTextDisplay>(Make("PlayerHandsTextDisplay", managers));
        Add<BlurController>(Make("BlurController", managers));
        Add<GameHistory>(Make("GameHistory", managers));
        // A new profile with only a depth of field setting, given to the post process volume.
        PostProcessProfile profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.AddSettings<DepthOfField>();
        Add<PostProcessVolume>(Make("PostProcessVolume", managers)).profile = profile;
        // The third argument is a tag, so the deck origin is tagged DeckOrigin.
        Make("DeckOrigin", table, "DeckOrigin");

        // The community and dealer containers have no fold marker (null).
        CardsContainer community = Container(Make("CommunityCards", table), null);
        for (int i = 0; i < 9; i++)
        {
            // Nine copies of the slot, named card1Pos to card9Pos.
            Object.Instantiate(cardSlot, community.playerPositionsContainer).name = "card" + (i + 1) + "Pos";
        }
        CardsContainer dealer = Container(Make("DealerCards", table), null);
        // The dealer's instantiator copies cardSlot and gets a count controller; the count panel's
        // minus and plus buttons change this count.
        CardsCountController dealerCount = Counted(Add<DealerCardsInstantiator>(dealer.playerPositionsContainer.gameObject).Set("cardPrefab", cardSlot));

        // The bet panel is made first, because the bet states context takes it.
        MainGameBetPanel betPanel = BuildBetPanel(table, betManager);
        Add<AllBetStatesContext>(Make("AllBetStatesContext", managers))
            .Set("MainGameBetPanel", betPanel)
            .Set("_communityCardsContainer", community)
            .Set("_dealerCardsContainer", dealer)
            .Set("_cardBackSprite", CardBack);

        Transform anteSpots = Make("AnteSpots", table).transform;
        Transform seats = Make("Seats", table).transform;
        Add<AllSeatsContext>(seats.gameObject);
        // Seats 0 to 3. Each call's i is its own parameter, so the lambdas inside BuildSeat
        // capture the right seat.
        for (int i = 0; i < 4; i++) BuildSeat(seats, anteSpots, i, cardSlot, betManager);

        GameObject arrow = Make("SeatsArrow", table);
        Add<RectTransform>(arrow);
        ScaleWaveEffect wave = Add<ScaleWaveEffect>(arrow);
        // The wave effect starts disabled.
        wave.enabled = false;
        Add<SeatsArrow>(arrow)
            .Set("image", Add<Image>(arrow))
            .Set("waveEffect", wave)
            .Set("alphaTransition", Add<AlphaTransitionEffect>(arrow));
        // The message keeps the {seat} placeholder as given.
        Add<CurrentSeatText>(LocalizedText("CurrentSeatText", table, "").gameObject).Set("message", "Seat {seat}");

        BuildTotals(table);
        BuildStakes(table);
        // The returned controls are hidden by the count panel while it is open.
        GameObject controls = BuildBuyIn(table, betManager, history);
        GameObject countPanel = Make("CardsCountPanel", table);
        GameObject countContent = Make("CardsCountContent", countPanel.transform, active: false);
        TextButton("FewerCardsButton", countContent.transform, "-", dealerCount.DecreaseCardCount);
        Add<CardsCountText>(LocalizedText("CardsCountText", countContent.transform, "").gameObject);
        TextButton("MoreCardsButton", countContent.transform, "+", dealerCount.IncreaseCardCount);
        // While the count panel is shown, the buy-in controls and the ante spots are hidden.
        CardsCountPanel cardsCount = Add<CardsCountPanel>(countPanel)
            .Set("UIToHideWhenActive", new[] { controls, anteSpots.gameObject })
            .Set("panelContent", countContent);
        TextButton("CardsCountDoneButton", countContent.transform, "Done", cardsCount.Hide);
        TextButton("CardsCountButton", controls.transform, "Cards in hand", cardsCount.Show);

        Transform chips = Make("Chips", table).transform;
        RectTransform playerChips = Add<RectTransform>(Make("PlayerChipsPos", chips));
        // The check and fold buttons are found by name in the bet panel made by BuildBetPanel.
        Add<BettingUIUpdater>(Make("BettingUIUpdater", managers))
            .Set("playerChipsPos", playerChips)
            .Set("dealerChipsPos", Add<RectTransform>(Make("DealerChipsPos", chips)))
            .Set("checkBtn", betPanel.transform.Find("CheckButton").gameObject)
            .Set("foldBtn", betPanel.transform.Find("FoldButton").gameObject);
        GameObject laser = Make("DealerChipLaser", table);
        // The dealer's chip laser aims at the player chips position made just above.
        Add<DealerChipLaser>(laser)
            .Set("laser", Laser(laser, "ChipParticles"))
            .Set("target", playerChips);

        GameObject colours = Make("CardsColorToggles", table);
        // Both colour toggles share one ToggleGroup, so only one is on at a time.
        ToggleGroup colourGroup = Add<ToggleGroup>(colours);
        Add<CardsColorToggles>(colours)
            .Set("_twoColorToggle", GroupToggle("TwoColorCards", colours.transform, colourGroup, "2 colours"))
            .Set("_fourColorToggle", GroupToggle("FourColorCards", colours.transform, colourGroup, "4 colours"));

        // The states need both card containers, so this runs after they are made.
        BuildStates(managers, table, community, dealer);

        // These three run last and in this order: the side bets read BuyInControls and
        // Managers/States, and the walkthrough finds side bet buttons by path.
        BuildSideBets(table);
        BuildSettings(table);
        BuildWalkthroughAndDealer(table);
    }

    /// <summary>
    /// One card position: the card image tagged DemoCard and the "Glow" child with Image and Canvas.
    /// </summary>
    static GameObject CardSlot(GameObject slot)
    {
        Add<RectTransform>(slot);
        Add<Canvas>(slot);
        // The Glow child has its own Canvas and starts with its image disabled.
        GameObject glowObject = Make("Glow", slot.transform);
        Image glow = Add<Image>(glowObject);
        glow.enabled = false;
        Add<Canvas>(glowObject);
        // The card image is tagged DemoCard and starts hidden, showing the shared card back.
        Image card = Add<Image>(Make("Card", slot.transform, "DemoCard"));
        card.sprite = CardBack;
        card.enabled = false;
        CardContainer container = Add<CardContainer>(slot);
        // Both image and glowImage are given the glow image.
        container.image = glow;
        container.glowImage = glow;
        container.animator = Add<Animator>(slot);
        return slot;
    }

    static CardsContainer Container(GameObject go, GameObject fold)
    {
        CardsContainer container = Add<CardsContainer>(go);
        container.cardBack = CardBack;
        // The positions child is named after the container, for example Seat0Positions, and cards
        // are placed under it.
        container.playerPositionsContainer = Make(go.name + "Positions", go.transform).transform;
        container.fold = fold;
        return container;
    }

    /// <summary>
    /// A CardsCountController beside each cards instantiator, so every hand follows the count.
    /// </summary>
    static CardsCountController Counted(AbstractCardsInstantiator instantiator)
    {
        // The count controller sits on the instantiator's own object and is given the
        // instantiator.
        return Add<CardsCountController>(instantiator.gameObject).Set("CardsInstantiator", instantiator);
    }

    static void BuildSeat(Transform seats, Transform anteSpots, int i, GameObject cardPrefab, BetManager betManager)
    {
        // For example, "Seat0" for i = 0.
        string n = "Seat" + i;
        // The buy-in button sits outside the seat (UnBuy hides the seat); its parent's name ends in the seat.
        Button ante = TextButton(n + "Ante", Make("AnteSpot" + i, anteSpots).transform, "Buy in", () => betManager.PlaceAnte(i), "Buy In Btn");
        // Tagged "Bet Holder", with a CanvasGroup on the seat.
        GameObject seat = Make(n, seats, "Bet Holder");
        Add<CanvasGroup>(seat);
        // The FOLD label starts inactive and becomes the container's fold marker.
        CardsContainer cards = Container(seat, Label(n + "Fold", seat.transform, "FOLD", false).gameObject);
        Counted(Add<PlayerCardsInstantiator>(cards.playerPositionsContainer.gameObject).Set("cardPrefab", cardPrefab));
        // The bet and buy-in groups start inactive.
        GameObject bet = Make(n + "Bet", seat.transform, active: false);
        GameObject buyIn = Make(n + "BuyIn", seat.transform, active: false);
        GameObject meter = Make(n + "Strength", seat.transform);
        // _buyIn is the ante button outside the seat. addToBuyIn is a second button inside the
        // seat that starts hidden and places the same ante for seat i.
        Add<SeatContext>(seat)
            .Set("_bet", bet)
            .Set("_buyIn", ante.gameObject)
            .Set("_chipsPosition", Make(n + "ChipsPos", seat.transform).transform)
            .Set("_anteValueText", LocalizedText(n + "AnteText", buyIn.transform, ""))
            .Set("_blindValueText", LocalizedText(n + "BlindText", buyIn.transform, ""))
            .Set("_buyInPanel", Add<BetPanelContext>(buyIn).Set("_actionText", Label(n + "ActionText", buyIn.transform, "")))
            .Set("_handText", LocalizedText(n + "HandText", seat.transform, ""))
            .Set("_betText", LocalizedText(n + "BetText", bet.transform, ""))
            .Set("_strengthMeter", Add<StrengthMeter>(meter).Set("_slider", Add<Slider>(meter)))
            .Set("addToBuyIn", TextButton(n + "AddAnte", seat.transform, "+", () => betManager.PlaceAnte(i), active: false).gameObject)
            .Set("_cardsContainer", cards)
            .Set("_arrow", Add<Image>(Make(n + "Arrow", seat.transform)));
    }

    /// <summary>
    /// Bet, Check and Fold of the betting rounds, shown by WaitingForBets.
    /// </summary>
    static MainGameBetPanel BuildBetPanel(Transform table, BetManager betManager)
    {
        // The panel starts inactive.
        GameObject panel = Make("BetPanel", table, active: false);
        MainGameBetPanel betPanel = Add<MainGameBetPanel>(panel);
        betPanel.animator = Add<Animator>(panel);
        // Bet is called with false; Check and Fold take no argument.
        TextButton("BetButton", panel.transform, "Bet", () => betManager.Bet(false));
        Button check = TextButton("CheckButton", panel.transform, "Check", betManager.Check);
        Button fold = TextButton("FoldButton", panel.transform, "Fold", betManager.Fold);
        // The seat actions text is given the check and fold buttons.
        Add<SeatActionsText>(LocalizedText("SeatActionsText", panel.transform, "").gameObject)
            .Set("checkButton", check.gameObject)
            .Set("foldButton", fold.gameObject);
        TextMeshProUGUI stake = Label("BetPanelStakeText", panel.transform, "");
        // The stake label is also the field CurrentStakeText writes to.
        Add<CurrentStakeText>(stake.gameObject).Set("stakeText", stake);
        return betPanel;
    }

    static void BuildTotals(Transform table)
    {
        GameObject totals = Make("Totals", table);
        // The bet and win labels are shared by GameTotals and UIManager.
        TextMeshProUGUI bet = Label("TotalBetText", totals.transform, "");
        TextMeshProUGUI win = Label("TotalWinText", totals.transform, "");
        Add<GameTotals>(totals)
            .Set("canvas", Add<Canvas>(totals))
            .Set("roundBet", bet)
            .Set("roundWin", win);
        GameObject top = Make("TopBar", table);
        GameObject stakeField = Make("StakeField", top.transform);
        // The top bar shows the stake field, a "Balance" label, the balance amount and the same
        // totals.
        Add<UIManager>(top)
            .Set("stakeField", stakeField)
            .Set("curStake", Label("StakeText", stakeField.transform, ""))
            .Set("balanceNameText", Label("BalanceLabel", top.transform, "Balance"))
            .Set("balanceAmountText", Label("BalanceText", top.transform, ""))
            .Set("totalBetText", bet)
            .Set("totalWinText", win);
    }

    static void BuildStakes(Transform table)
    {
        GameObject screen = Make("Stakes", table);
        ToggleGroup group = Add<ToggleGroup>(screen);
        // StakesScreen switches a refused stake's toggle off.
        group.allowSwitchOff = true;
        // Invariant culture keeps the decimal point, so 0.1m becomes "0.1" (toggle Stake0.1) and
        // 1000 becomes "1000". The list keeps StakeValues' order.
        List<Toggle> toggles = StakeValues
            .Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))
            .Select(v => GroupToggle("Stake" + v, screen.transform, group, v)).ToList();
        // Selected stake texts are given a yellow colour.
        Add<StakesScreen>(screen)
            .Set("StakeTogglesList", toggles)
            .Set("selectedCoinSizeTextColor", Color.yellow)
            .Set("chipScrollStakeText", Label("ChipStakeText", screen.transform, ""))
            .Set("coinSizeStakeText", Label("CoinSizeText", screen.transform, ""));
        // The stake is chosen during the buy-in only.
        Add<EnableOnStateEnter>(screen).statesToShowOn = new List<PlayerStateType> { PlayerStateType.BUY_IN };
    }

    /// <summary>
    /// The buy-in controls, shown in the buy-in state only: before any ante repeat and double of the
    /// last round (from the second round on), after one undo, clear and approve.
    /// </summary>
    static GameObject BuildBuyIn(Transform table, BetManager betManager, BuyInBetHistory history)
    {
        GameObject controls = Make("BuyInControls", table);
        // Buy-in for all seats at once.
        TextButton("BuyAllButton", controls.transform, "Buy in all", betManager.AutoBuyIn);
        GameObject autoBet = Make("AutoBetButtons", controls.transform);
        // Repeat and Double pass false and true to AutoBet; BuildSideBets later adds its own
        // listeners to these same buttons.
        GameObject repeat = TextButton("RepeatButton", autoBet.transform, "Repeat", () => betManager.AutoBet(false)).gameObject;
        GameObject twice = TextButton("DoubleButton", autoBet.transform, "Double", () => betManager.AutoBet(true)).gameObject;
        // Undo, clear and deal start inactive; BuyInStageUI swaps them in for the repeat and
        // double group.
        GameObject undo = TextButton("UndoButton", controls.transform, "Undo", () => history.CancelBetAction(), active: false).gameObject;
        GameObject clear = TextButton("ClearButton", controls.transform, "Clear", history.CancelAllBets, active: false).gameObject;
        GameObject approve = TextButton("ApproveButton", controls.transform, "Deal", betManager.ApproveAnteBets, active: false).gameObject;
        Add<BuyInStageUI>(controls)
            .Set("preSwitchBtns", new[] { autoBet })
            .Set("postSwitchBtns", new[] { undo, clear, approve });
        Add<ObjectsToDisableOnFirstGame>(controls).Set("objectsToDisable", new[] { repeat, twice });
        Add<EnableOnStateEnter>(controls).statesToShowOn = new List<PlayerStateType> { PlayerStateType.BUY_IN };
        return controls;
    }

    /// <summary>
    /// The round's states (internal to the scripts, so added by type name) and the result panels.
    /// </summary>
    static void BuildStates(Transform managers, Transform table, CardsContainer community, CardsContainer dealer)
    {
        // All states go under Managers/States, where the side bet results state is also placed.
        Transform states = Make("States", managers).transform;
        // Each name must be a type in BaseGameState's assembly; otherwise Assembly.GetType returns
        // null and AddComponent fails.
        foreach (string state in new[] { "BuyInState", "PostBuyInState", "WaitingForBets", "FlopState", "TurnState", "RiverState" })
        {
            State(state, states);
        }

        Transform results = Make("ResultPanels", table).transform;
        // Made only on the first Build and then reused.
        if (miniCard == null)
        {
            miniCard = EngineHost.CreatePrefab("MiniCard");
            Add<RectTransform>(miniCard);
            Add<Image>(miniCard);
        }
        PlayerResultPanel player = ResultPanel<PlayerResultPanel>("PlayerResultPanel", results, miniCard);
        GameObject win = Make("PlayerWinResult", player.transform, active: false);
        player.anteText = LocalizedText("PlayerAnteText", win.transform, "");
        player.blindText = LocalizedText("PlayerBlindText", win.transform, "");
        player.betText = LocalizedText("PlayerBetText", win.transform, "");
        player.winText = LocalizedText("PlayerWinText", win.transform, "");
        player.totalWinText = Label("PlayerTotalWinText", win.transform, "");
        GameObject lose = Make("PlayerLoseResult", player.transform, active: false);
        Label("LoseTitle", lose.transform, "Dealer wins");
        player.loseSeatsText = LocalizedText("LoseSeatsText", lose.transform, "");
        GameObject push = Make("PlayerPushResult", player.transform, active: false);
        Label("PushTitle", push.transform, "Push");
        player.pushPanelText = LocalizedText("PushSeatsText", push.transform, "");
        GameObject notQualified = Make("DealerNotQualifiedResult", player.transform, active: false);
        Label("NotQualifiedTitle", notQualified.transform, "Dealer does not qualify");
        // In the order win, lose, push, dealer not qualified.
        player.playerPanelResults = new[] { win, lose, push, notQualified };
        // The blind panel gets shiny lines made beside it under ResultPanels.
        BlindResultPanel blind = ResultPanel<BlindResultPanel>("BlindResultPanel", results, miniCard)
            .Set("shinyLines", Add<BlindScreenShinyLines>(Make("ShinyLines", results)));

        // Win thresholds of 5, 10 and 20, the same values the side bet results state gets.
        State("ResultsState", states)
            .Set("playerResultsPanel", player)
            .Set("dealerResultsPanel", ResultPanel<DealerResultPanel>("DealerResultPanel", results, miniCard))
            .Set("blindResultsPanel", blind)
            .Set("minBigWin", 5f)
            .Set("minSuperWin", 10f)
            .Set("minMegaWin", 20f)
            .Set("_communityCardsContainer", community)
            .Set("_dealerCardsContainer", dealer)
            .Set("_cardBackSprite", CardBack)
            .Set("glowSpritesArr", new[] { new Sprite { name = "WinGlow" }, new Sprite { name = "LoseGlow" }, new Sprite { name = "DealerGlow" } });
    }

    static BaseGameState State(string type, Transform parent)
    {
        // The name must be the type's full name as Assembly.GetType expects it. Every state starts
        // with a time scale of 1.
        BaseGameState state = (BaseGameState)Make(type, parent).AddComponent(typeof(BaseGameState).Assembly.GetType(type));
        state.customTimeScale = 1f;
        return state;
    }

    static T ResultPanel<T>(string name, Transform parent, GameObject miniCard) where T : BaseResultPanel
    {
        // Every result panel starts inactive, with its hand type text, mini card display and four
        // hidden win labels.
        GameObject go = Make(name, parent, active: false);
        T panel = Add<T>(go);
        panel.animator = Add<Animator>(go);
        panel.handTypeText = LocalizedText(name + "HandType", go.transform, "");
        panel.handCardsDisplayer = Add<MiniHandCardsDisplayer>(Make(name + "Cards", go.transform)).Set("cardPrefab", miniCard);
        panel.normalWin = Label(name + "Win", go.transform, "WIN", false).gameObject;
        panel.bigWin = Label(name + "BigWin", go.transform, "BIG WIN", false).gameObject;
        panel.superWin = Label(name + "SuperWin", go.transform, "SUPER WIN", false).gameObject;
        panel.megaWin = Label(name + "MegaWin", go.transform, "MEGA WIN", false).gameObject;
        return panel;
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text, bool active = true)
    {
        // The active flag lets win labels and fold markers start hidden.
        TextMeshProUGUI label = Add<TextMeshProUGUI>(Make(name, parent, active: active));
        label.text = text;
        return label;
    }

    /// <summary>
    /// A text whose English source is localized, wired as LocalizationHelper.AddLocalizationComponents does.
    /// </summary>
    static LocalizedTextMeshPro LocalizedText(string name, Transform parent, string text)
    {
        GameObject go = Label(name, parent, text).gameObject;
        LocalizeStringEvent localizeEvent = Add<LocalizeStringEvent>(go);
        localizeEvent.SetTable("Three of a Kind");
        // The entry key is the English text itself.
        localizeEvent.SetEntry(text);
        LocalizedTextMeshPro localized = Add<LocalizedTextMeshPro>(go);
        // A run-time listener, not a persistent one as in PrefabText; these texts are scene
        // objects rather than prefabs that are copied.
        localizeEvent.OnUpdateString.AddListener(localized.LocalizeText);
        return localized;
    }

    static Button TextButton(string name, Transform parent, string text, UnityAction onClick, string tag = null, bool active = true)
    {
        // The tag and active flag are passed straight through, so a button can start hidden.
        GameObject go = Make(name, parent, tag, active);
        Label("Text", go.transform, text);
        Button button = Add<Button>(go);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle GroupToggle(string name, Transform parent, ToggleGroup group, string text)
    {
        GameObject go = Make(name, parent);
        Label("Text", go.transform, text);
        Toggle toggle = Add<Toggle>(go);
        // A null group leaves the toggle independent of the others.
        toggle.group = group;
        return toggle;
    }

    /// <summary>
    /// A chip laser on the holder, whose particles play once.
    /// </summary>
    static ChipLaser Laser(GameObject holder, string particlesName)
    {
        ParticleSystem particles = Add<ParticleSystem>(Make(particlesName, holder.transform));
        // MainModule is a struct handle, and setting its properties changes the particle system
        // itself, so no assignment back is needed.
        ParticleSystem.MainModule main = particles.main;
        main.loop = false;
        // The particles run once, for one second, without looping.
        main.duration = 1f;
        return Add<ChipLaser>(holder).Set("system", particles);
    }
}
