/*
 * Builds the side bet part of the game table. It loads the side bet data once into static fields,
 * then creates the side bet manager and history, the menu with its toggles, the banner and buy-in
 * buttons, the result panels with their state, and the paytable and qualifying hand popups.
 * LoadSideBetAssets must run first, because every later builder here reads the bet UI prefabs,
 * payout rows, mini cards and paytables it fills. The paytables come from a JSON file keyed by
 * name, and each side bet finds its own paytable by the text of its SideBetsId. BuildSideBets
 * needs the Managers, CommunityCards, BuyInControls, Chips, DealerCards and Managers/States
 * objects to exist under table already.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Side_Bets.All_side_bet_logic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The side bets of the game table: the four bets and their menu, their results, the paytables
/// and the payout popups. The paytables come from Resources/SideBetPayouts.json, as the server pays.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// The four bets in menu order. The name and description arrays below are read with (int)id, so
    /// each id's numeric value must equal its position in those arrays.
    /// </summary>
    static readonly SideBetsId[] SideBetIds = { SideBetsId.TwoBet, SideBetsId.ThreeBet, SideBetsId.ThreeCardCombo, SideBetsId.NineCardComboBet };
    static readonly string[] SideBetNames = { "2 BET", "3 BET", "3 CARD COMBO", "9 CARD COMBO" };
    static readonly string[] SideBetDescriptions =
    {
        "Bet on a seat: its first two cards make a pair.",
        "Bet on a seat: its first three cards make a pair or better.",
        "Bet on a row, column or diagonal of the community cards: its three cards make a pair or better.",
        "Bet on all nine community cards: their best five cards make a pair or better."
    };
    /// <summary>
    /// The 3 card combo lines in the server's order (rows top to bottom, columns left to right, diagonals).
    /// </summary>
    static readonly string[] ComboLines = { "Top row", "Middle row", "Bottom row", "Left column", "Middle column", "Right column", "Diagonal", "Other diagonal" };
    /// <summary>
    /// Index 0 is the win glow and 1 the lose glow, which every bet container receives; the side
    /// bet results state gets all three.
    /// </summary>
    static readonly Sprite[] SideBetGlows = { new Sprite { name = "SideBetWinGlow" }, new Sprite { name = "SideBetLoseGlow" }, new Sprite { name = "SideBetGlow" } };

    /// <summary>
    /// The assets, loaded once as the engine loads them: one SideBetSO per SideBetsId, and every
    /// paytable by its key in the data file.
    /// </summary>
    static SideBetSO[] sideBetAssets;
    /// <summary>
    /// Filled from the JSON file. The keys must include TwoBet, ThreeBet, ThreeCardCombo and
    /// NineCardComboBet for the bets, and BlindQualified and BlindNotQualified for the paytable
    /// popup; otherwise the indexer lookups throw KeyNotFoundException.
    /// </summary>
    static Dictionary<string, SideBetPayoutSO> paytables;
    /// <summary>
    /// Prefabs made once by LoadSideBetAssets and shared by every bet UI, menu, result panel and
    /// paytable popup built afterwards.
    /// </summary>
    static GameObject payoutRow, sideBetMiniCard, paytablePanel, paytablesHeading, qualifyingHand;

    /// <summary>
    /// The shape of one entry in SideBetPayouts.json, filled by Json.NET by field name and then
    /// copied into a SideBetPayoutSO.
    /// </summary>
    class PaytableData
    {
        public string title;
        public SideBetPayout[] payouts;
    }

    /// <summary>
    /// Implements the partial method declared in GameScene.cs. Build calls it only after the seats,
    /// buy-in controls, chips and states exist, because the Find calls below need those paths.
    /// </summary>
    static partial void BuildSideBets(Transform table)
    {
        LoadSideBetAssets();
        Transform managers = table.Find("Managers");
        CardsContainer community = table.Find("CommunityCards").GetComponent<CardsContainer>();
        SideBetsHistory history = Add<SideBetsHistory>(Make("SideBetsHistory", managers));
        SideBetManager manager = Add<SideBetManager>(Make("SideBetManager", managers)).Set("sideBets", sideBetAssets);
        Transform autoBet = table.Find("BuyInControls/AutoBetButtons");
        // BuildBuyIn already gave these buttons the main game's AutoBet listener. One click
        // therefore repeats or doubles both the ante bets and the side bets from history, with the
        // same doubling flag.
        autoBet.Find("RepeatButton").GetComponent<Button>().onClick.AddListener(() => manager.PlaceBetsFromHistory(false));
        autoBet.Find("DoubleButton").GetComponent<Button>().onClick.AddListener(() => manager.PlaceBetsFromHistory(true));

        GameObject cellGlows = Make("CommunityCardsGlow", table);
        // Nine glows, CellGlow0 to CellGlow8, one for each community card position, each created
        // disabled by Glow.
        Add<CommunityCardsGlow>(cellGlows).Set("glows", Enumerable.Range(0, 9).Select(k => Glow("CellGlow" + k, cellGlows.transform)).ToArray());

        GameObject ui = Make("SideBets", table);
        // The open, banner and close buttons get empty listeners here; their objects are handed to
        // SideBetsUIManager and SeatsAddToBuyInHider below.
        Button open = TextButton("SideBetsOpenButton", ui.transform, "Side bets", delegate { });
        Button bannerButton = TextButton("SideBetsBannerButton", Make("SideBetsBannerButtonHolder", ui.transform).transform, "Side bets pay up to 200x", delegate { });
        RectTransform banner = Add<RectTransform>(Make("SideBetsBanner", ui.transform));
        Button close = TextButton("SideBetsCloseButton", banner, "Close", delegate { });
        GameObject menuObject = Make("SideBetsMenu", banner);
        GameObject payouts = Make("SideBetPayouts", banner);
        // The third argument is the tag parameter, the same one TextButton passes through, so the
        // holder is tagged with its own name.
        Make("SideBetsHolder", banner, "SideBetsHolder");
        ToggleGroup group = Add<ToggleGroup>(menuObject);
        // Declared null first so the Next button's lambda can capture the variable. It is assigned
        // in the next statement and read only when the button is clicked.
        SideBetsMenu menu = null;
        // One toggle per bet in SideBetIds order, all in one ToggleGroup, so only one bet's page
        // is selected at a time.
        GameObject[] toggles = SideBetIds.Select(id => SideBetToggle(id + "Toggle", menuObject.transform, group)).ToArray();
        Button next = LocalizedButton("NextSideBetButton", menuObject.transform, () => menu.ShowNextSideBetUI());
        menu = Add<SideBetsMenu>(menuObject)
            .Set("communityCards", community.GetComponent<Canvas>() ?? Add<Canvas>(community.gameObject))
            .Set("overlay", Add<Canvas>(Make("SideBetsOverlay", banner)))
            .Set("toggles", toggles)
            .Set("payoutHolderPrefab", payoutRow)
            .Set("betDescription", LocalizedText("SideBetDescription", menuObject.transform, ""))
            .Set("betTitle", LocalizedText("SideBetHeadline", menuObject.transform, ""))
            .Set("payoutTitle", LocalizedText("SideBetPayoutTitle", payouts.transform, ""))
            .Set("nextSideBetButtonText", next.GetComponentInChildren<LocalizedTextMeshPro>())
            .Set("payoutsHolder", Make("SideBetPayoutRows", payouts.transform).transform)
            .Set("toggleGroup", group);
        Button betAll = LocalizedButton("SideBetsBetAllButton", banner, manager.BetAll);
        GameObject buyInButtons = Make("SideBetsBuyInButtons", banner);
        // The clear, bet-all and undo buttons below are shown only while the player state is
        // BUY_IN.
        Add<EnableOnStateEnter>(buyInButtons).statesToShowOn = new List<PlayerStateType> { PlayerStateType.BUY_IN };
        Button clear = TextButton("ClearSideBetsButton", buyInButtons.transform, "Clear side bets", history.ClearAllSideBets);
        TextButton("BetAllSideBetsButton", buyInButtons.transform, "Bet all side bets", manager.BetAllSideBets);
        TextButton("UndoSideBetButton", buyInButtons.transform, "Undo side bet", () => history.CancelBetAction(false));
        // One UI manager ties the open, banner, close and bet-all buttons to the banner, its
        // background and the menu, with a banner animation speed of 2.
        Add<SideBetsUIManager>(ui)
            .Set("closeButton", close.gameObject)
            .Set("openButton", open.gameObject)
            .Set("bannerButton", bannerButton.gameObject)
            .Set("betAllButton", betAll.gameObject)
            .Set("clearBetsButton", clear.gameObject)
            .Set("betAllButtonText", betAll.GetComponentInChildren<LocalizedTextMeshPro>())
            .Set("banner", banner)
            .Set("bannerBackground", Add<RectTransform>(Make("SideBetsBannerBackground", banner)))
            .Set("bannerAnimationSpeed", 2f)
            .Set("sideBetMenu", menuObject)
            .Set("payouts", payouts)
            .Set("sideBetsPayoutTable", menu);
        Add<SeatsAddToBuyInHider>(ui)
            .Set("sideBetsOpenButtons", new[] { open, bannerButton })
            .Set("sideBetsCloseButton", close);

        // The results state takes the menu and the UI manager made above, so this call must come
        // after them.
        BuildSideBetResults(table, community, menu, ui.GetComponent<SideBetsUIManager>());
        // BuildPaytables reads paytablePanel, payoutRow, paytablesHeading, qualifyingHand and the
        // blind paytables, all set by LoadSideBetAssets at the start.
        BuildPaytables(table);
    }

    static void LoadSideBetAssets()
    {
        // sideBetAssets is assigned last in this method, so a non-null value means every prefab
        // and paytable already exists and a later Build reuses them.
        if (sideBetAssets != null) return;
        payoutRow = PayoutRowPrefab();
        // One mini card prefab, shared by the qualifying hand cards and the mega win cards.
        sideBetMiniCard = EngineHost.CreatePrefab("SideBetMiniCard");
        Add<RectTransform>(sideBetMiniCard);
        Add<Image>(sideBetMiniCard);
        paytablePanel = EngineHost.CreatePrefab("PaytablePanel");
        // The panel's title text and its PaytableRows holder are stored on its settingsPayOut
        // component.
        Add<settingsPayOut>(paytablePanel).Title = PrefabText("PaytableTitle", paytablePanel.transform);
        paytablePanel.GetComponent<settingsPayOut>().holder = Make("PaytableRows", paytablePanel.transform);
        // With a null parent, PrefabText makes the heading its own prefab root instead of a child.
        paytablesHeading = PrefabText("PaytablesHeading", null).gameObject;
        qualifyingHand = EngineHost.CreatePrefab("QualifyingHand");
        PrefabText("QualifyingHandName", qualifyingHand.transform);
        Add<MiniHandCardsDisplayer>(Make("QualifyingHandCards", qualifyingHand.transform)).Set("cardPrefab", sideBetMiniCard);
        // ReadAllText throws if the file is missing, which stops the whole build before any bet is
        // created.
        string json = File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "SideBetPayouts.json"));
        // The JSON is one object whose property names become the dictionary keys, and each value
        // holds a title and an array of payouts. Every entry becomes a SideBetPayoutSO named after
        // its key, so the asset's name equals its lookup key.
        paytables = JsonConvert.DeserializeObject<Dictionary<string, PaytableData>>(json).ToDictionary(p => p.Key, p =>
        {
            SideBetPayoutSO paytable = ScriptableObject.CreateInstance<SideBetPayoutSO>();
            paytable.name = p.Key;
            paytable.title = p.Value.title;
            paytable.payouts = p.Value.payouts;
            return paytable;
        });
        sideBetAssets = SideBetIds.Select(id =>
        {
            SideBetSO sideBet = ScriptableObject.CreateInstance<SideBetSO>();
            // Bets whose id is at most ThreeBet (the 2 and 3 bets) are played on the four seats;
            // the two combos are played on the community cards.
            bool seats = id <= SideBetsId.ThreeBet;
            sideBet.name = id.ToString();
            sideBet.id = id;
            sideBet.betName = SideBetNames[(int)id];
            sideBet.betDescription = SideBetDescriptions[(int)id];
            sideBet.ShowPlayerCards = seats;
            sideBet.ShowCommunityCards = !seats;
            // Seat bets resolve on POST_BUY_IN and community bets on RESULTS.
            sideBet.stateToResolveOn = seats ? PlayerStateType.POST_BUY_IN : PlayerStateType.RESULTS;
            // Looked up by the id's name, for example "TwoBet", so the JSON keys must match the
            // enum names exactly.
            sideBet.payoutTable = paytables[id.ToString()];
            // Built last, because BetUIPrefab reads sideBet.id and wires its buttons to
            // sideBet.Bet.
            sideBet.betUIPrefab = BetUIPrefab(sideBet);
            return sideBet;
        }).ToArray();
    }

    /// <summary>
    /// A bet's UI: the root holds the logic, its first child the bet containers (one per seat or
    /// line, sorted by name), each with a button that bets on its position.
    /// </summary>
    static GameObject BetUIPrefab(SideBetSO sideBet)
    {
        GameObject root = EngineHost.CreatePrefab(sideBet.id + "UI");
        Add<RectTransform>(root);
        Transform bets = Make(sideBet.id + "Bets", root.transform).transform;
        bool seats = sideBet.id <= SideBetsId.ThreeBet;
        // For example, the 2 bet gets TwoBetSeat0 to TwoBetSeat3, the 3 card combo gets ComboLine0
        // to ComboLine7 in ComboLines order, and the 9 card combo gets a single NineCardCombo.
        string[] names = seats ? Enumerable.Range(0, 4).Select(i => sideBet.id + "Seat" + i).ToArray()
            : sideBet.id == SideBetsId.ThreeCardCombo ? Enumerable.Range(0, 8).Select(i => "ComboLine" + i).ToArray()
            : new[] { "NineCardCombo" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = Make(names[i], bets);
            Add<CanvasGroup>(go);
            // Seat labels count from 1, so TwoBetSeat0 reads "Seat 1". More than one name on a
            // community bet means the 3 card combo, which takes its label from ComboLines; the
            // single container is the 9 card combo.
            Label(names[i] + "Name", go.transform, seats ? "Seat " + (i + 1) : names.Length > 1 ? ComboLines[i] : "All nine cards");
            GameObject buttonObject = Make(names[i] + "Button", go.transform);
            Label("Text", buttonObject.transform, "Bet");
            Button button = Add<Button>(buttonObject);
            // Registered as a persistent listener with i as its argument, so button i calls
            // sideBet.Bet(i) and the call is stored with the event, like PrefabText's listener.
            button.onClick.AddPersistentListener<int>(sideBet.Bet, i);
            // By operator precedence, the four Set calls apply only to the
            // ThreeCardComboBetContainer branch, so seat containers get none of them. Both combo
            // bets get a combo container; the 9 card combo passes -1 and so selects all nine
            // positions.
            BetContainer container = seats ? Add<BetContainer>(go) : Add<ThreeCardComboBetContainer>(go)
                .Set("selections", ComboSelection(names.Length > 1 ? i : -1))
                .Set("arrowImage", Add<Image>(Make(names[i] + "Arrow", go.transform)))
                .Set("preBetUI", Make(names[i] + "PreBet", go.transform))
                .Set("postBetUI", Make(names[i] + "PostBet", go.transform, active: false));
            // Every container, seat or combo, gets its bet text, the win and lose glow sprites,
            // and its own glow image.
            container.Set("totalBetText", PrefabText(names[i] + "BetText", go.transform))
                .Set("glowArr", new[] { SideBetGlows[0], SideBetGlows[1] })
                .Set("glow", Glow(names[i] + "Glow", go.transform));
            container.betHolder = button;
        }
        // One logic component per bet, chosen by id; only the 9 card combo also gets a background
        // glow.
        MultipleSeatSideBet logic = sideBet.id switch
        {
            SideBetsId.TwoBet => Add<TwoBet>(root),
            SideBetsId.ThreeBet => Add<ThreeBet>(root),
            SideBetsId.ThreeCardCombo => Add<ThreeCardCombo>(root),
            _ => Add<NineCardCombo>(root).Set("backgroundGlow", Glow("NineCardComboBackgroundGlow", root.transform))
        };
        // For example, 4 for a seat bet, 8 for the 3 card combo and 1 for the 9 card combo.
        logic.SideBetsCount = names.Length;
        logic.ShouldPairToSeats = seats;
        // Only the seat bets have enter and exit animations.
        logic.hasEnterAnimation = logic.hasExitAnimation = seats;
        return root;
    }

    /// <summary>
    /// The community card positions of a line (-1: all nine). Positions 0-2 hold the middle row
    /// (the flop), 3-5 the top row (the turn), 6-8 the bottom row (the river).
    /// </summary>
    static bool[] ComboSelection(int line)
    {
        // -1 is the 9 card combo, which covers every position.
        if (line < 0) return Enumerable.Repeat(true, 9).ToArray();
        bool[] selections = new bool[9];
        for (int k = 0; k < 3; k++)
        {
            int row = line < 3 ? line : k;
            int column = line < 3 ? k : line < 6 ? line - 3 : line == 6 ? k : 2 - k;
            selections[(row == 1 ? 0 : row == 0 ? 3 : 6) + column] = true;
        }
        return selections;
    }

    static Image Glow(string name, Transform parent)
    {
        Image glow = Add<Image>(Make(name, parent));
        // Created disabled, so no glow shows until a script enables it.
        glow.enabled = false;
        return glow;
    }

    static GameObject SideBetToggle(string name, Transform parent, ToggleGroup group)
    {
        GameObject go = Make(name, parent, "SideBetToggle");
        LocalizedText("Text", go.transform, "");
        Toggle toggle = Add<Toggle>(go);
        toggle.group = group;
        // A new UnityEvent, so the component holds an empty event rather than none.
        Add<CallWhenToggleIsTrue>(go).Set("toggle", toggle).onToggleTrue = new UnityEvent();
        return go;
    }

    static Button LocalizedButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        LocalizedText("Text", go.transform, "");
        Button button = Add<Button>(go);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject PayoutRowPrefab()
    {
        // The row prefab copied for each payout line by the menu and the paytable popup: a
        // multiplier text, a hand text and a background image on the row itself.
        GameObject row = EngineHost.CreatePrefab("PayoutRow");
        Add<PayoutContainer>(row)
            .Set("multiplier", PrefabText("Multiplier", row.transform))
            .Set("description", PrefabText("Hand", row.transform))
            .Set("background", Add<Image>(row));
        return row;
    }

    /// <summary>
    /// SideBetsResultsState, its panels and the chip laser.
    /// </summary>
    static void BuildSideBetResults(Transform table, CardsContainer community, SideBetsMenu menu, SideBetsUIManager ui)
    {
        Transform results = Make("SideBetResults", table).transform;
        // The panel and both its halves start inactive.
        GameObject panel = Make("SideBetsResultsPanel", results, active: false);
        GameObject win = Make("SideBetWinPanel", panel.transform, active: false);
        GameObject lose = Make("SideBetLosePanel", panel.transform, active: false);
        // The four win labels (WIN, BIG WIN, SUPER WIN, MEGA WIN) are plain texts created
        // inactive, beside the localized titles and seat texts.
        Add<SideBetsResultsPanel>(panel)
            .Set("loseTitleText", LocalizedText("SideBetLoseTitle", lose.transform, ""))
            .Set("winTitleText", LocalizedText("SideBetWinTitle", win.transform, ""))
            .Set("winText", LocalizedText("SideBetWinMultiplier", win.transform, ""))
            .Set("eventNameText", LocalizedText("SideBetWinHand", win.transform, ""))
            .Set("totalWinText", Label("SideBetWinAmount", win.transform, ""))
            .Set("winSeatText", LocalizedText("SideBetWinSeat", win.transform, "").gameObject)
            .Set("loseSeatText", LocalizedText("SideBetLoseSeats", lose.transform, "").gameObject)
            .Set("normalWin", Label("SideBetNormalWin", win.transform, "WIN", false).gameObject)
            .Set("bigWin", Label("SideBetBigWin", win.transform, "BIG WIN", false).gameObject)
            .Set("superWin", Label("SideBetSuperWin", win.transform, "SUPER WIN", false).gameObject)
            .Set("megaWin", Label("SideBetMegaWin", win.transform, "MEGA WIN", false).gameObject)
            .Set("animator", Add<Animator>(panel))
            .Set("winPanel", win)
            .Set("losePanel", lose);

        // A separate popup for large wins, with one particle system per tier and the winning cards
        // shown with the shared mini card.
        GameObject mega = Make("MegaWinsSideBetsPanel", results, active: false);
        GameObject shiny = Make("MegaWinShinyLines", mega.transform);
        Add<SpriteRenderer>(shiny);
        Add<MegaWinsSideBetsPanel>(mega)
            .Set("eventNameText", LocalizedText("MegaWinHand", mega.transform, ""))
            .Set("bigWinImage", Label("MegaWinBig", mega.transform, "BIG WIN", false).gameObject)
            .Set("superWinImage", Label("MegaWinSuper", mega.transform, "SUPER WIN", false).gameObject)
            .Set("megaWinImage", Label("MegaWinMega", mega.transform, "MEGA WIN", false).gameObject)
            .Set("bigWinSystem", Add<ParticleSystem>(Make("BigWinParticles", mega.transform)))
            .Set("superWinSystem", Add<ParticleSystem>(Make("SuperWinParticles", mega.transform)))
            .Set("megaWinSystem", Add<ParticleSystem>(Make("MegaWinParticles", mega.transform)))
            .Set("cardsDisplayer", Add<MiniHandCardsDisplayer>(Make("MegaWinCards", mega.transform)).Set("cardPrefab", sideBetMiniCard))
            .Set("animator", Add<Animator>(mega))
            .Set("shinyLines", Add<BlindScreenShinyLines>(shiny));

        GameObject laser = Make("SideBetsChipLaser", results);
        // Aims at Chips/PlayerChipsPos, which Build makes before this method runs.
        Add<SideBetsChipLaser>(laser)
            .Set("laser", Laser(laser, "SideBetChipParticles"))
            .Set("target", table.Find("Chips/PlayerChipsPos"));

        GameObject dealer = table.Find("DealerCards").gameObject;
        // Added by type name like the main states and placed with them under Managers/States. It
        // gets the same win thresholds as ResultsState: 5, 10 and 20.
        State("SideBetsResultsState", table.Find("Managers/States"))
            .Set("glowSpritesArr", SideBetGlows)
            .Set("dealerCanvas", dealer.GetComponent<Canvas>() ?? Add<Canvas>(dealer))
            .Set("resultsPanel", panel.GetComponent<SideBetsResultsPanel>())
            .Set("megaWinsPanel", mega.GetComponent<MegaWinsSideBetsPanel>())
            .Set("sideBetsUIManager", ui)
            .Set("_communityCardsContainer", community)
            .Set("sideBetsPayoutTable", menu)
            .Set("minBigWin", 5f)
            .Set("minSuperWin", 10f)
            .Set("minMegaWin", 20f);
    }

    /// <summary>
    /// The payout popup (every paytable, PayoutInstantiator) and the dealer's qualifying hands
    /// popup (PopUpController), each opened and closed by a button.
    /// </summary>
    static void BuildPaytables(Transform table)
    {
        Transform paytablesRoot = Make("Paytables", table).transform;
        GameObject popup = Make("PayoutTablesPopup", paytablesRoot, active: false);
        PayoutPopupScreen screen = Add<PayoutPopupScreen>(popup);
        // The blind lists hold one paytable each, taken from the same JSON data as the side bet
        // paytables.
        Add<PayoutInstantiator>(popup)
            .Set("sideBetPayoutTable", paytablePanel)
            .Set("payoutHolderPrefab", payoutRow)
            .Set("payoutTitlePrefab", paytablesHeading)
            .Set("content", Make("PayoutTablesContent", popup.transform).transform)
            .Set("qualifyBlinds", new List<SideBetPayoutSO> { paytables["BlindQualified"] })
            .Set("notQualifyBlinds", new List<SideBetPayoutSO> { paytables["BlindNotQualified"] });
        // The popup starts inactive; this button and the popup's own close button call the
        // screen's Show and Hide.
        TextButton("PayoutTablesButton", paytablesRoot, "Paytables", screen.Show);
        TextButton("PayoutTablesCloseButton", popup.transform, "Close", screen.Hide);

        GameObject qualifying = Make("QualifyingHandsPopup", paytablesRoot, active: false);
        PopUpController controller = Add<PopUpController>(qualifying);
        // One qualifying hand is given: the pair example built by QualifyingHand.
        Add<DealerQualifingHandsDisplayer>(Make("DealerQualifyingHands", qualifying.transform))
            .Set("handPrefab", qualifyingHand)
            .Set("qualifingHands", QualifyingHand("Dealer qualifies with a pair or better", (2, 'H'), (2, 'S')));
        // The qualifying hands popup also starts inactive and is opened and closed through
        // PopUpController.
        TextButton("QualifyingHandsButton", paytablesRoot, "Dealer qualifies", controller.Open);
        TextButton("QualifyingHandsCloseButton", qualifying.transform, "Close", controller.Close);
    }

    /// <summary>
    /// A localized text in a prefab (no parent: the prefab's root), its event wired as a scene
    /// wires it, so that copies keep it.
    /// </summary>
    static LocalizedTextMeshPro PrefabText(string name, Transform parent)
    {
        // With no parent the text is a prefab root of its own, as for PaytablesHeading; otherwise
        // it is a child object.
        GameObject go = parent == null ? EngineHost.CreatePrefab(name) : Make(name, parent);
        Add<TextMeshProUGUI>(go);
        LocalizeStringEvent localizeEvent = Add<LocalizeStringEvent>(go);
        // Uses the same string table as LocalizedText, but no entry is set here.
        localizeEvent.SetTable("Three of a Kind");
        LocalizedTextMeshPro localized = Add<LocalizedTextMeshPro>(go);
        // Persistent, unlike LocalizedText's AddListener. Run-time listeners are not serialized,
        // so only a persistent one survives when the prefab is copied with Instantiate.
        localizeEvent.OnUpdateString.AddPersistentListener(new UnityAction<string>(localized.LocalizeText));
        return localized;
    }

    /// <summary>
    /// DealerQualifingHandsDisplayer's inspector data (private structs): one hand and its cards.
    /// </summary>
    static System.Array QualifyingHand(string name, params (int rank, char suit)[] cards)
    {
        // Both types are private nested types of DealerQualifingHandsDisplayer, so they are found
        // by reflection with NonPublic. If either name changes, GetNestedType returns null and
        // CreateInstance throws.
        System.Type handType = typeof(DealerQualifingHandsDisplayer).GetNestedType("QualifingHand", BindingFlags.NonPublic);
        System.Type cardType = typeof(DealerQualifingHandsDisplayer).GetNestedType("SerializableCard", BindingFlags.NonPublic);
        // A typed SerializableCard array with one element per card.
        System.Array hand = System.Array.CreateInstance(cardType, cards.Length);
        for (int i = 0; i < cards.Length; i++)
        {
            // For example, (2, 'H') becomes a card whose rank field is 2 and whose suit field is
            // 'H'.
            hand.SetValue(Boxed(cardType, ("rank", cards[i].rank), ("suit", cards[i].suit)), i);
        }
        // Always a one-element QualifingHand array holding the name and the card array.
        System.Array hands = System.Array.CreateInstance(handType, 1);
        hands.SetValue(Boxed(handType, ("name", name), ("hand", hand)), 0);
        return hands;
    }

    static object Boxed(System.Type type, params (string field, object value)[] fields)
    {
        // For a struct, CreateInstance returns a boxed default value. Setting fields through
        // FieldInfo changes that box, and Array.SetValue then copies it into the array.
        object box = System.Activator.CreateInstance(type);
        // GetField without binding flags finds only public fields, so rank, suit, name and hand
        // must be public; otherwise GetField returns null and the SetValue call throws
        // NullReferenceException.
        foreach ((string field, object value) in fields) type.GetField(field).SetValue(box, value);
        return box;
    }
}
