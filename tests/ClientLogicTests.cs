/*
 * Unit tests for client components that run inside the engine host, one small object or static at
 * a time. Each test builds its objects in code, drives them with direct calls or with the Commands
 * player's timed waits, and checks the events, history and state they leave. The constructor
 * starts a fresh test scene before every test, because xUnit makes a new instance of the class per
 * test. The "Engine" collection keeps these tests from running in parallel with other tests that
 * share the same engine statics.
 */
using System.Collections.Generic;
using BaseCode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class ClientLogicTests
{
    public ClientLogicTests()
    {
        // Scene 99 is registered with an empty loader, so starting it gives each test an empty
        // scene to build its own objects in.
        EngineHost.RegisterScene(99, "Test", () => { });
        EngineHost.Start(99);
    }

    /// <summary>
    /// Records each exit and entry under the component's name; Log must be assigned before the
    /// first SwitchState, or the first entry throws.
    /// </summary>
    class RecordingState : BaseGameState
    {
        public List<string> Log;
        public override void ExitState() => Log.Add(name + " exit");
        public override void EnterState() => Log.Add(name + " enter");
    }

    [Fact]
    public void GameStateMachineExitsTheOldStateBeforeEnteringTheNewThenRaisesUiAndStateEvents()
    {
        List<string> log = new List<string>();
        GameObject holder = new GameObject("Machine");
        GameStateMachine machine = holder.AddComponent<GameStateMachine>();
        RecordingState first = holder.AddComponent<RecordingState>();
        RecordingState second = new GameObject("Second").AddComponent<RecordingState>();
        first.name = "First";
        first.Log = second.Log = log;
        // Both handlers write to the same log as the states, so the assertion below checks the
        // order of events against the order of exits and entries.
        machine.OnStateUIChange += (_, state) => log.Add("ui " + state.name);
        machine.OnStateChange += (_, state) => log.Add("state " + state.name);

        machine.SwitchState(first);
        machine.SwitchState(second);
        // The expected log shows that passing false still exits and enters but raises neither the
        // UI event nor the state event.
        machine.SwitchState(first, false);

        // For each switch, the old state exits before the new one enters, and the UI event comes
        // before the state event.
        Assert.Equal(new[] { "First enter", "ui First", "state First", "First exit", "Second enter", "ui Second", "state Second", "Second exit", "First enter" }, log);
        Assert.True(machine.IsCurrentState(first));
    }

    class FoundOnce : MonoBehaviour { }
    class MadeOnDemand : MonoBehaviour { }

    [Fact]
    public void SingletonFindsTheSceneComponentAndMakesOneWhenThereIsNone()
    {
        FoundOnce existing = new GameObject("Existing").AddComponent<FoundOnce>();
        // An existing component in the scene is returned as it is, with no new one made.
        Assert.Same(existing, Singleton<FoundOnce>.Instance);

        // There is no MadeOnDemand in the scene, so Instance has to create one; the next two
        // checks show it is the scene's only object of that type and is reused.
        MadeOnDemand made = Singleton<MadeOnDemand>.Instance;
        Assert.NotNull(made);
        Assert.Same(made, Object.FindFirstObjectByType<MadeOnDemand>());
        Assert.Same(made, Singleton<MadeOnDemand>.Instance);
    }

    /// <summary>
    /// Subscribes before any cancel and returns the live list, so the caller sees every undone bet
    /// in the order the history reported it.
    /// </summary>
    static List<BetAction> UndoneBy(BuyInBetHistory history)
    {
        List<BetAction> undone = new List<BetAction>();
        history.onUndoBet += (_, bet) => undone.Add(bet);
        return undone;
    }

    [Fact]
    public void BuyInHistoryUndoesTheNewestBetAndABetAllUndoesEverything()
    {
        BuyInBetHistory history = new GameObject("History").AddComponent<BuyInBetHistory>();
        List<BetAction> undone = UndoneBy(history);
        BetAction first = new BetAction(BetType.ANTE, 5, 0);
        BetAction second = new BetAction(BetType.ANTE, 5, 2);
        history.PlaceBet(first);
        history.PlaceBet(second);

        // A plain cancel takes only the newest bet, here the one on seat 2, and leaves the older
        // seat 0 bet as the most recent.
        history.CancelBetAction();
        Assert.Equal(new[] { second }, undone);
        Assert.Same(first, history.GetMostRecentBet(BetType.ANTE));

        history.PlaceBet(new BetAllAction(BetType.ANTE, 5, new List<int> { 1, 3 }));
        // Cancelling after the bet-all reports only the earlier seat 0 bet and empties the whole
        // stack.
        history.CancelBetAction();
        Assert.Equal(new[] { second, first }, undone);
        Assert.True(history.IsBetsStackEmpty());
    }

    [Fact]
    public void SideBetsHistoryUndoesTheNewestBetOfOneTypeAndKeepsTheOthersInOrder()
    {
        SideBetsHistory history = new GameObject("SideHistory").AddComponent<SideBetsHistory>();
        List<BetAction> undone = UndoneBy(history);
        BetAction twoOnSeat0 = new BetAction(BetType.TWO_BET, 1, 0);
        BetAction threeOnSeat1 = new BetAction(BetType.THREE_BET, 1, 1);
        BetAction twoOnSeat2 = new BetAction(BetType.TWO_BET, 1, 2);
        BetAction threeOnSeat3 = new BetAction(BetType.THREE_BET, 1, 3);
        history.PlaceBet(twoOnSeat0);
        history.PlaceBet(threeOnSeat1);
        history.PlaceBet(twoOnSeat2);
        history.PlaceBet(threeOnSeat3);

        // With false, only the newest TWO_BET, seat 2, is undone; the newer THREE_BET on seat 3
        // stays.
        history.CancelBetAction(false, BetType.TWO_BET);
        Assert.Equal(new[] { twoOnSeat2 }, undone);
        Assert.Same(threeOnSeat3, history.GetMostRecentBet(BetType.THREE_BET));

        // With true, every THREE_BET is undone, oldest first: seat 1 and then seat 3.
        history.CancelBetAction(true, BetType.THREE_BET);
        Assert.Equal(new[] { twoOnSeat2, threeOnSeat1, threeOnSeat3 }, undone);
        Assert.Same(twoOnSeat0, history.GetMostRecentBet(BetType.TWO_BET));
        Assert.Null(history.GetMostRecentBet(BetType.THREE_BET));
        // Cancelling a type that has no bets throws; Assert.Throws matches the exact type
        // System.Exception, not a subclass.
        Assert.Throws<System.Exception>(() => history.CancelBetAction(false, BetType.ANTE));
    }

    [Fact]
    public void BetCalculatorPaysAHandWinAndAPush()
    {
        BetCalculator calculator = new GameObject("Calculator").AddComponent<BetCalculator>();
        // Stake 1 keeps the chip values as they are, so the amounts below need no scaling.
        StakesScreen.CurStake = 1;
        calculator.PlaceAnteBet(1, 5);
        calculator.BetPerHand[1] = 10;

        // A 5 ante shows as 10 in the total, twice the ante, which matches the on-screen totals in
        // the game-round tests.
        Assert.Equal(10, BetCalculator.BuyInTotalBet);
        // With bet 10 and ante 5 the expected 30 equals 2·10 + 2·5, and the push's 20 equals 10 +
        // 2·5. Seat 0 has no bets, so its win is 0.
        Assert.Equal(30, calculator.CalculateHandWin(1));
        Assert.Equal(20, calculator.CalculatePushWin(1));
        Assert.Equal(0, calculator.CalculateHandWin(0));
    }

    /// <summary>
    /// Output goes to a null writer; the player is used here only for its timed waits.
    /// </summary>
    readonly Commands player = new Commands(System.IO.TextWriter.Null);

    [Fact]
    public void AFadeStartedWhileTheOppositeFadeRunsReachesItsTargetAndReportsItsEnd()
    {
        AlphaTransitionEffect fade = new GameObject("Arrow").AddComponent<AlphaTransitionEffect>();
        bool shown = false, hidden = false;
        fade.OnTransitionToShownEnd += () => shown = true;
        fade.OnTransitionToHiddenEnd += () => hidden = true;

        // The hide runs for 0.3 s and is then reversed. After 2 s the alpha must be back at 1,
        // only the shown-end event may have fired, and the interrupted hide must never report its
        // end.
        fade.TransitionToHidden();
        player.Wait(0.3f);
        fade.TransitionToShown();
        player.Wait(2);

        Assert.Equal(1f, fade.GetComponent<CanvasGroup>().alpha);
        Assert.True(shown);
        Assert.False(hidden);
    }

    [Fact]
    public void ExampleScreensMovedRightShowTheNextScreenOnTheRight()
    {
        // The object starts inactive so that, following Unity's rules, the component's startup
        // runs only after every field below has been set.
        GameObject screens = Wiring.Make("ExampleScreens", active: false);
        Sprite[] sprites = { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" }, new Sprite { name = "4" } };
        Image[] images = { new GameObject("Left").AddComponent<Image>(), new GameObject("Mid").AddComponent<Image>(), new GameObject("Right").AddComponent<Image>() };
        ScreensSwitch screensSwitch = screens.AddComponent<ScreensSwitch>().Set("animDuration", 0.5f).Set("leftScreen", images[0]).Set("midScreen", images[1])
            .Set("rightScreen", images[2]).Set("screenGlow", new GameObject("Glow").AddComponent<Image>()).Set("exampleScreenList", new List<Sprite>(sprites));
        screens.SetActive(true);

        // Animation lasts 0.5 s and the wait is 1 s, so the move has finished; each image has
        // moved one sprite along the list.
        screensSwitch.MoveScreensRight();
        player.Wait(1);

        Assert.Equal(new[] { "2", "3", "4" }, System.Array.ConvertAll(images, image => image.sprite.name));
    }

    [Fact]
    public void TheWalkthroughSwitchedOnInCodeTellsItsListeners()
    {
        List<bool> told = new List<bool>();
        // The listener is held in a variable so the same delegate can be removed in finally; the
        // event is static and would otherwise outlive this test.
        System.Action<bool> listener = told.Add;
        WalkthroughToggle.onValuesChanged += listener;
        try
        {
            bool before = WalkthroughToggle.WalkthroughEnabled;
            // Flipping the value and then restoring it checks that each set from code raises the
            // event with the new value and leaves the setting as it was found.
            WalkthroughToggle.WalkthroughEnabled = !before;
            WalkthroughToggle.WalkthroughEnabled = before;
            Assert.Equal(new[] { !before, before }, told);
        }
        finally
        {
            WalkthroughToggle.onValuesChanged -= listener;
        }
    }

    [Fact]
    public void AGlowMoveStartedWhileTimeStandsStillEndsAtItsTarget()
    {
        RectTransform glow = new GameObject("Glow").AddComponent<RectTransform>();
        // With time stopped, the first MoveNext has to finish the move at once: it returns false
        // and the glow is placed at the target.
        Time.timeScale = 0;
        bool moving = Helper.MoveFromTo(glow, Vector3.zero, Vector3.one, 1f).MoveNext();
        // Time scale is restored before the assertions, so a failing assert cannot leave time
        // stopped for later tests.
        Time.timeScale = 1;

        Assert.False(moving);
        Assert.Equal(Vector3.one, glow.localPosition);
    }

    [Fact]
    public void UrlGeneratorBuildsClientEndpointsAndKeepsOneWhenUpdatedWithNull()
    {
        URLGenerator urls = new URLGenerator("https://localhost:44305/");
        // A null endpoint keeps the default GetBalance path. The empty Notify path also ends up at
        // its default, and only the action path is replaced.
        urls.UpdateEndpoints(actionEndpoint: "/PlaceBet", getBalanceEndpoint: null, notifyEndpoint: "");

        Assert.Equal("https://localhost:44305/Client/LoadGame", urls.GetLoadGameUrl());
        Assert.Equal("https://localhost:44305/Client/PlaceBet", urls.GetActionUrl());
        Assert.Equal("https://localhost:44305/Client/GetBalance", urls.GetBalanceUrl());
        Assert.Equal("https://localhost:44305/Client/Notify", urls.GetNotifyUrl());
        // A base given without a scheme or port has https added, with no port.
        Assert.Equal("https://localhost/Client/EndGame", new URLGenerator("localhost").GetEndUrl());
    }
}
