/*
 * Marks the table objects that the walkthrough steps point at, builds the walkthrough panel,
 * parses its steps from a text file and adds one stage controller per phase of the game. It then
 * builds the dealer's adapter, signal finder, animation parts and on/off toggle. Every path it
 * finds under table is built earlier in GameScene.Build, including the side bet objects, so it
 * must run last.
 */
using System.IO;
using Dealer;
using Dealer.AdaptersUtils;
using Dealer.ArtBehavior.Helpers;
using Externals.DealerToogleButton;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The walkthrough (its panel, steps and stage controllers) and the dealer (signals, reactions,
/// on/off), under table.
/// </summary>
public static partial class GameScene
{
    static void BuildWalkthroughAndDealer(Transform table)
    {
        // Both toggles go under this parent with a null group, so the tutorial and dealer toggles
        // switch independently.
        Transform toggles = Make("TutorialAndDealerToggles", table).transform;
        Toggle tutorial = GroupToggle("WalkthroughToggle", toggles, null, "Tutorial");
        Add<WalkthroughToggle>(tutorial.gameObject).Set("toggle", tutorial);
        BuildWalkthrough(table);
        BuildDealer(table, toggles);
    }

    static void BuildWalkthrough(Transform table)
    {
        // The targets the steps name (targetObjectId), by their paths under table.
        foreach ((string id, string path) in new[] { ("CardsCount", "CardsCountPanel/CardsCountContent"), ("Stakes", "Stakes"),
            ("AnteSpots", "AnteSpots"), ("Seats", "Seats"), ("SideBetsOpen", "SideBets/SideBetsOpenButton"),
            ("SideBetsMenu", "SideBets/SideBetsBanner/SideBetsMenu"), ("SideBetsBetAll", "SideBets/SideBetsBanner/SideBetsBetAllButton"),
            ("SideBetsClose", "SideBets/SideBetsBanner/SideBetsCloseButton"), ("DealButton", "BuyInControls/ApproveButton"),
            ("BetPanel", "BetPanel"), ("CommunityCards", "CommunityCards"), ("DealerCards", "DealerCards") })
        {
            // Find returns null for a path that does not exist, which makes .gameObject throw, so
            // every path here must match a name made earlier in the build.
            Add<WalkthroughElement>(table.Find(path).gameObject).Set("uniqueId", id);
        }
        // The table itself is a target too, under the id "Table".
        Add<WalkthroughElement>(table.gameObject).Set("uniqueId", "Table");

        GameObject root = Make("Walkthrough", table);
        RectTransform canvas = Add<RectTransform>(Make("WalkthroughCanvas", root.transform));
        // The canvas is sized 1920 by 1080, and the 700 by 300 panel is placed within it.
        canvas.sizeDelta = new Vector2(1920, 1080);
        GameObject panelObject = Make("WalkthroughPanel", canvas);
        Add<RectTransform>(panelObject).sizeDelta = new Vector2(700, 300);
        Add<WalkthroughElement>(panelObject).Set("uniqueId", "WalkthroughPanel");
        GameObject arrow = Make("WalkthroughArrow", panelObject.transform);
        Add<Image>(arrow);
        GameObject buttons = Make("WalkthroughButtons", panelObject.transform);
        LocalizedTextMeshPro description = LocalizedText("WalkthroughDescription", panelObject.transform, "");
        // The description's bottom is given a range of 20 to 80.
        WalkthroughPanel panel = Add<WalkthroughPanel>(panelObject)
            .Set("parentCanvas", Add<Canvas>(canvas.gameObject))
            .Set("title", LocalizedText("WalkthroughTitle", panelObject.transform, ""))
            .Set("description", description)
            .Set("_arrow", arrow)
            .Set("buttons", buttons)
            .Set("maxDescriptionBottom", 80f)
            .Set("minDescriptionBottom", 20f);
        // The description text gets a RectTransform after LocalizedText has made it.
        Add<RectTransform>(description.gameObject);
        // The Next button has an empty listener; the panel keeps it in nextStepButton.
        panel.nextStepButton = TextButton("NextStepButton", buttons.transform, "Next", delegate { });

        // The steps as the scene held them: the holder's text, parsed into its serialized list.
        WalkthroughStepsHolder holder = Add<WalkthroughStepsHolder>(root);
        // A single placeholder arrow sprite.
        holder.arrowSprites = new[] { new Sprite { name = "WalkthroughArrow" } };
        holder.listText = File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "WalkthroughSteps.txt"));
        // Turns listText into the holder's step list. It must run after listText is set and before
        // Walkthrough is given the holder.
        holder.ReParseSteps();
        Add<Walkthrough>(root).Set("panel", panel).Set("stepsHolder", holder);
        Add<WalkthroughManager>(root);

        Transform stages = Make("WalkthroughStages", root.transform).transform;
        // The "Buy in all" button made by BuildBuyIn.
        Button buyAll = table.Find("BuyInControls/BuyAllButton").GetComponent<Button>();
        Add<BetSeatsStageController>(Make("BetSeatsStage", stages)).Set("betSeatsStage", "Buy In Seats").Set("betAllButton", buyAll);
        // A Chips button under Stakes with an empty listener; its only use is in the chip
        // selection stage controller.
        Button chips = TextButton("ChipsButton", table.Find("Stakes"), "Chips", delegate { });
        Add<ChipSelectionStagesController>(Make("ChipSelectionStages", stages))
            .Set("mainStage", "Choose Chip").Set("sideBetStage", "Side Bet Chips").Set("chipSelectionButtons", new[] { chips });
        // The side bet "Bet all" button; showOnce is set to true for this stage.
        Add<ButtonsClickStageController>(Make("SideBetAllStage", stages))
            .Set("buttons", new[] { table.Find("SideBets/SideBetsBanner/SideBetsBetAllButton").GetComponent<Button>() })
            .Set("stage", "Side Bet All").Set("showOnce", true);
        // The cards count stage uses the count panel, its Done button and the "Cards in hand"
        // button, all made by Build.
        Add<CardsCountStageController>(Make("CardsCountStage", stages))
            .Set("nextStageButton", table.Find("CardsCountPanel/CardsCountContent/CardsCountDoneButton").GetComponent<Button>())
            .Set("openButton", table.Find("BuyInControls/CardsCountButton").GetComponent<Button>())
            .Set("cardsCountStage", "Cards In Hand")
            .Set("cardsCountScreen", table.Find("CardsCountPanel").gameObject);
        Add<DealCardsStageController>(Make("DealCardsStage", stages))
            .Set("dealCardsStage", "Deal Cards").Set("dealCardsButton", table.Find("BuyInControls/ApproveButton").GetComponent<Button>());
        Add<FirstSideBetStageController>(Make("FirstSideBetStage", stages)).Set("betStage", "Side Bet Placed");
        // "Two Bet" is also the twoBetStage given to SideBetsStagesController on the next line.
        Add<SideBetsOpenController>(Make("SideBetsOpenStage", stages)).Set("sideBetsStartStage", "Two Bet").Set("sideBetsOpenStage", "Side Bets Open");
        Add<SideBetsStagesController>(Make("SideBetsStages", stages)).Set("twoBetStage", "Two Bet").Set("threeBetStage", "Three Bet")
            .Set("threeComboStage", "Three Card Combo").Set("nineComboStage", "Nine Card Combo");
        // This controller is added with no fields set.
        Add<SideBetsResultsWalkthroughController>(Make("SideBetsResultsStage", stages));
        // One stage name per main round state, from pre flop to showdown.
        Add<MainStatesStagesController>(Make("MainStatesStages", stages)).Set("preFlopStage", "Pre Flop").Set("flopStage", "Flop")
            .Set("turnStage", "Turn").Set("riverStage", "River").Set("showdownStage", "Showdown");
    }

    static void BuildDealer(Transform table, Transform toggles)
    {
        GameObject dealerObject = Make("Dealer", table);
        DealerAdapter adapter = Add<DealerAdapter>(dealerObject);
        // The events are created here, so each dealer component holds an empty event rather than
        // none.
        adapter.OnEmoutionGeted = new UnityEvent<int>();
        // A new render texture named DealerRender; DealerView is the raw image the adapter holds.
        adapter.Rendtexture = new RenderTexture { name = "DealerRender" };
        adapter.dealerSceneImg = Add<RawImage>(Make("DealerView", dealerObject.transform));
        adapter.enableLog = false;
        DealerSignalFinder finder = Add<DealerSignalFinder>(dealerObject);
        finder.onFirstcardDeal = new UnityEvent();
        finder.startTimer = new UnityEvent();
        finder.stopTimer = new UnityEvent();

        GameObject art = Make("DealerArt", dealerObject.transform);
        // One Animator is shared by the animation behaviour and the on/off switcher.
        Animator animator = Add<Animator>(art);
        AnimationEventSender sender = Add<AnimationEventSender>(art);
        sender.OnEventOcured = new UnityEvent<int>();
        DealerAnimationBehavior behavior = Add<DealerAnimationBehavior>(art);
        behavior.adapter = adapter;
        behavior.anim = animator;
        behavior.eventSender = sender;
        DealerEnableDisableSwitcher switcher = Add<DealerEnableDisableSwitcher>(art);
        switcher.img = Add<Image>(art);
        // The switcher's image sits on the art object and starts with the placeholder sprite
        // DealerOff.
        switcher.defoultSprite = new Sprite { name = "DealerOff" };
        switcher.anim = animator;

        Toggle dealerToggle = GroupToggle("DealerToggle", toggles, null, "Dealer");
        // The dealer toggle sits beside the tutorial toggle, also with no group.
        Add<ToogleDealer>(dealerToggle.gameObject).toggle = dealerToggle;
    }
}
