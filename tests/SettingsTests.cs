/*
 * Drives whole player sessions through the settings panel, the page hooks and the regulation
 * options, then reads the results back through the session's text dump, object lookups and page
 * log. The settings covered are sound, deck colours, game speed, strength meters, language and
 * currency formatting, links and full screen. Each test builds one or more PlayerSession objects
 * and asserts on them, and assigning a new session stands for a new page load. The constructor and
 * Dispose both empty PlayerPrefs. A setting saved in one session, such as the four-colour deck,
 * therefore reaches later sessions of the same test but never another test.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MarksAssets.FullscreenWebGL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sharing the Engine collection keeps xunit from running these tests alongside the other classes
/// in it, since they all touch global state such as Time.timeScale and PlayerPrefs.
/// </summary>
[Collection("Engine")]
public class SettingsTests : IDisposable
{
    /// <summary>
    /// A LoadGame answer carrying cashier, history and home links, passed after --load-game so the
    /// link test can check which address each settings button sends to the page.
    /// </summary>
    const string Links = "{\"CashierUrl\":\"https://example.com/cashier\",\"InGameHistoryUrl\":\"https://example.com/history\",\"HomeUrl\":\"https://example.com/home\"}";

    // The browser keeps PlayerPrefs across page loads: each test starts and leaves them empty.
    public SettingsTests() => ClearPrefs();
    public void Dispose() => ClearPrefs();
    /// <summary>
    /// Reaches the private static values field of PlayerPrefs by reflection and empties it as an
    /// IDictionary; it is public and static so WalkthroughDealerTests can reuse it.
    /// </summary>
    public static void ClearPrefs() => ((IDictionary)typeof(PlayerPrefs).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();

    /// <summary>Seat 1 bought in and dealt at the table, waiting for its first bet.</summary>
    static PlayerSession Dealt(PlayerSession s)
    {
        // Closes the cards-count prompt, buys in with Seat0Ante and approves; object names count
        // seats from 0 while the screen counts from 1.
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click ApproveButton");
        // Passing s.Output as the message prints the session's log whenever the check button never
        // appears.
        Assert.True(s.Until(() => s.Active("CheckButton")), s.Output);
        return s;
    }

    /// <summary>The endings of seat 1's card sprites: _0 for the 2-colour deck, _1 for the 4-colour one.</summary>
    static string[] Seat0Decks(PlayerSession s) => s.Find("Seat0Positions").GetComponentsInChildren<Image>().Where(i => i.CompareTag("DemoCard")).Select(i => i.sprite.name[^2..]).Distinct().ToArray();

    [Fact]
    public void SoundPlaysLoadingThenTableMusicClicksAndFollowsVolumeAndMute()
    {
        // The session is not yet played, so the loading screen's music is checked before any
        // click.
        PlayerSession s = new PlayerSession();
        Assert.True(s.Until(() => s.Active("PlayButton")));
        // The pattern accepts any single-digit LoadingMusic clip; both music and sounds start at
        // -30 dB.
        Assert.Matches(@"sound  AudioManager: LoadingMusic\d playing, GameMusic at -30 dB", s.Show());
        s.Play().Run("click SettingsButton");
        Assert.Contains("AmbientMusic playing, GameMusic at -30 dB", s.Show());
        Assert.Contains("ButtonActionGeneric playing, GameSounds at -30 dB", s.Show());

        // A slider value of 0.8 gives 0 dB on the music group.
        s.Run("slide VolumeSlider 0.8");
        Assert.Contains("AmbientMusic playing, GameMusic at 0 dB", s.Show());
        // Muting reports -80 dB and sets the slider to 0; unmuting puts back the 0.8 it held
        // before and with it 0 dB.
        s.Run("toggle SoundToggle off");
        Assert.Contains("AmbientMusic playing, GameMusic at -80 dB", s.Show());
        Assert.Equal(0f, s.Find("VolumeSlider").GetComponent<Slider>().value);
        s.Run("toggle SoundToggle on");
        Assert.Equal(0.8f, s.Find("VolumeSlider").GetComponent<Slider>().value);
        Assert.Contains("GameMusic at 0 dB", s.Show());

        // The page parameter sound=false starts the game muted and leaves the AudioSettings object
        // inactive.
        s = new PlayerSession("sound=false").Play();
        s.Run("click SettingsButton");
        Assert.Contains("AmbientMusic playing, GameMusic at -80 dB", s.Show());
        Assert.False(s.Active("AudioSettings"));
    }

    [Fact]
    public void ARotationSteppingPastHalfATurnPlaysTheSwoosh()
    {
        PlayerSession s = new PlayerSession().Play();
        // The effect goes on a fresh object, so it watches only this transform's rotation.
        SwooshRotationEffect swoosh = new GameObject("Swoosh").AddComponent<SwooshRotationEffect>();
        // rotationAxis is private, so reflection sets it, and Enum.ToObject builds a value of the
        // field's own enum type.
        FieldInfo axis = typeof(SwooshRotationEffect).GetField("rotationAxis", BindingFlags.NonPublic | BindingFlags.Instance);
        axis.SetValue(swoosh, Enum.ToObject(axis.FieldType, 2)); // Z, turning to Half180
        // Steps of 7 degrees from 0 to 189 with one engine frame each, so the angle crosses 180
        // gradually instead of in one jump.
        for (int angle = 0; angle < 190; angle += 7)
        {
            swoosh.transform.localEulerAngles = new Vector3(0, 0, angle);
            EngineHost.Frame();
        }
        Assert.Contains("SwooshSound playing", s.Show());
    }

    [Fact]
    public void APopupReopenedWhileItClosesStaysOpenAndAClosedPayoutPopupIsNotShowing()
    {
        PlayerSession s = new PlayerSession().Play();
        // Opening and closing the payout tables must leave the popup's showing flag false.
        s.Run("click PayoutTablesButton", "click PayoutTablesCloseButton");
        Assert.False(s.Find("PayoutTablesPopup").GetComponent<PayoutPopupScreen>().showing);
        // The popup is closed and opened again at once, before its close can finish; after the
        // reopen it must be active with an x scale of 500.
        s.Run("click QualifyingHandsButton", "wait 2", "click QualifyingHandsCloseButton", "click QualifyingHandsButton", "wait 2");
        Assert.True(s.Active("QualifyingHandsPopup"));
        Assert.Equal(500f, s.Find("QualifyingHandsPopup").transform.localScale.x);
    }

    [Fact]
    public void FourColourCardsShowAtOnceAndStayChosenOnTheNextPageLoad()
    {
        PlayerSession s = Dealt(new PlayerSession().Play());
        Assert.Equal(new[] { "_0" }, Seat0Decks(s));
        // Toggling four colours redraws seat 1's dealt cards straight away, every sprite ending
        // _1.
        s.Run("toggle FourColourStyle on");
        Assert.Equal(new[] { "_1" }, Seat0Decks(s));

        // A new session keeps the PlayerPrefs of this test, so the four-colour choice comes back,
        // and the two-colour toggle switches it back to _0.
        s = Dealt(new PlayerSession().Play());
        Assert.Equal(new[] { "_1" }, Seat0Decks(s));
        s.Run("toggle TwoColourStyle on");
        Assert.Equal(new[] { "_0" }, Seat0Decks(s));
    }

    [Fact]
    public void GameSpeedSliderSetsTheTimeScaleOfTheBettingRounds()
    {
        PlayerSession s = new PlayerSession().Play();
        // The speed is saved with SaveChangesButton before the buy-in, then checked on
        // Time.timeScale and on the first line of the Show dump.
        s.Run("click SettingsButton", "click GameSpeedTab", "slide MainGameSpeed 2.5", "click SaveChangesButton");
        Dealt(s);
        Assert.Equal(2.5f, Time.timeScale);
        Assert.StartsWith("screen 1920x1080, time scale 2.5", s.Show());

        // Each street that follows, the river's deal included, runs at the chosen speed.
        BetManager bets = UnityEngine.Object.FindFirstObjectByType<BetManager>();
        // For rounds 1 to 3, waits until the server session reports that round and BetManager
        // allows a bet but not a main-game bet, then checks.
        for (int round = 1; round < 4; round++)
        {
            Assert.True(s.Until(() => s.ServerSession.Round == round && bets.canBet && !bets.canMainGameBet), s.Output);
            s.Run("click CheckButton");
        }
        // Until with 10 seconds must return false: the time scale stays at 2.5 while the rest of
        // the hand plays.
        Assert.False(s.Until(() => Time.timeScale != 2.5f, 10), "time scale " + Time.timeScale);
    }

    [Fact]
    public void StrengthMeterSwitchedOffHidesTheSeatMetersAndOnShowsThem()
    {
        PlayerSession s = new PlayerSession().Play();
        // The meter is turned off in the Display menu and saved before the deal.
        s.Run("click SettingsButton", "click DisplayMenuButton", "toggle StrengthMeterToggle off", "click SaveChangesButton");
        Dealt(s).Run("click CheckButton");
        // Waiting for seat 1's hand text after the first check lets the meters appear if they were
        // going to, before asserting that no Strength line is shown.
        Assert.True(s.Until(() => s.Text("Seat0HandText") != ""), s.Output);
        Assert.DoesNotContain("Strength: ", s.Show());

        // Turning the toggle back on shows seat 1's strength slider without pressing save.
        s.Run("click SettingsButton", "click DisplayMenuButton", "toggle StrengthMeterToggle on");
        Assert.Contains("slider Table/Seats/Seat0/Seat0Strength: ", s.Show());
    }

    [Fact]
    public void LanguageAndCurrencyComeFromThePageAndTheLoadGameAnswer()
    {
        // Language and currency come from the page parameters; the one-second Until needs the
        // German cards-count text almost at once and reports the actual text if it fails.
        PlayerSession s = new PlayerSession("lang=de&currencycode=EUR").Play();
        Assert.True(s.Until(() => s.Text("CardsCountText").StartsWith("4 Karten auf der Hand"), 1), s.Text("CardsCountText"));
        Dealt(s);
        Assert.Equal("Platz 1", s.Text("CurrentSeatText").Trim());
        // 990 is the 1,000 starting balance less the 10 ante, written with the euro sign after the
        // amount.
        Assert.Equal("990 €", s.Text("BalanceText"));

        s = new PlayerSession("currencycode=GBP").Play();
        // Without lang, English formatting puts the pound sign first and groups thousands with a
        // comma.
        Assert.Equal("£1,000", s.Text("BalanceText"));

        // A language whose amounts put the symbol first and group thousands with a period.
        s = new PlayerSession("lang=nl&currencycode=EUR").Play();
        Assert.Equal("€ 1.000", s.Text("BalanceText"));
    }

    [Fact]
    public void SettingsTabsRetitleTheClickOutsideClosesAndLinksGoToThePage()
    {
        // The load game answer's home comes before the page address's.
        PlayerSession s = new PlayerSession("homeurl=" + Uri.EscapeDataString("https://example.com/page-home"), "--load-game", Links).Play();
        // The game speed tab retitles the page and hides the save button; a click on seat 1's ante
        // outside the panel then closes it.
        s.Run("click CardsCountDoneButton", "click SettingsButton", "click GameSpeedTab");
        Assert.Equal("GAME SPEED", s.Text("PageTitle"));
        Assert.False(s.Active("SaveChangesButton"));
        s.Run("click Seat0Ante");
        Assert.False(s.Active("SettingsPanel"));

        s.Run("click SettingsButton", "click CashierButton", "click SettingsButton", "click HistoryButton", "click SettingsButton", "click HomeButton");
        // Balance lines are dropped and the first four page lines skipped. What remains are the
        // three buttons' calls: cashier announces ClickCashier before redirecting, history only
        // redirects, and home sends QuitGame before redirecting to the load-game answer's home
        // instead of the page's homeurl.
        Assert.Equal(new[] {
            "[page] ClickCashier(NineSquarePoker, en, Ribbon, https://example.com/cashier)", "[page] RedirectInIframe(https://example.com/cashier)",
            "[page] RedirectInIframe(https://example.com/history)",
            "[page] QuitGame(NineSquarePoker, en)", "[page] RedirectInIframe(https://example.com/home)" }, s.Page.Where(l => !l.Contains("Balance")).Skip(4));
    }

    [Fact]
    public void PageHearsTheRoundAndCanPauseResumeAndQuitTheGame()
    {
        PlayerSession s = new PlayerSession().Play();
        // PauseUI is sent by name to JavascriptHook as the page would send it; it drops the time
        // scale to 0 and disables the approve button, and ResumeUI restores a non-zero scale.
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "send JavascriptHook PauseUI");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(s.Find("ApproveButton").GetComponent<Button>().interactable);
        s.Run("send JavascriptHook ResumeUI");
        Assert.NotEqual(0f, Time.timeScale);
        s.Run("click ApproveButton");
        Assert.True(s.Until(() => s.Page.Any(l => l.StartsWith("[page] RoundStarted"))), s.Output);
        s.Run("send JavascriptHook LaunchOnQuitMessage");

        // Balance updates are removed; Skip(2) passes the first two lines, Substring(7) removes
        // the "[page] " prefix, and splitting at "({" keeps the call name and plain arguments
        // ahead of any JSON.
        string[] page = s.Page.Where(l => !l.StartsWith("[page] BalanceUpdated")).ToArray();
        Assert.Equal(new[] { "GameReady(NineSquarePoker, en)", "RoundStartBefore(NineSquarePoker, en, 0)", "TicketReceived", "RoundStarted(NineSquarePoker, en, 990.0)", "QuitGame(NineSquarePoker, en)" },
            page.Skip(2).Select(l => l.Substring(7).Split("({")[0]));
        // page[4] is the TicketReceived line, whose JSON must carry the 10 total bet.
        Assert.Contains("\"TotalBet\":10.0", page[4]);
        Assert.Contains("[page] BalanceUpdated(NineSquarePoker, en, 990.0)", s.Page);
    }

    [Fact]
    public void FullScreenToggleEntersAndLeavesFullScreen()
    {
        PlayerSession s = new PlayerSession().Play();
        s.Run("click SettingsButton", "click DisplayMenuButton", "toggle FullScreenToggle on");
        // isFullscreen reads the plugin's state after each toggle; switching off must also leave
        // the toggle unchecked.
        Assert.True(FullscreenWebGL.isFullscreen());
        s.Run("toggle FullScreenToggle off");
        Assert.False(FullscreenWebGL.isFullscreen());
        Assert.False(s.Find("FullScreenToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void UkShowsTheClockAndHidesTheBalance()
    {
        // The UK comes from the page and DontShowBalance from the load-game answer: the clock
        // shows two digits, a colon and two digits, and the balance text stays empty.
        PlayerSession s = new PlayerSession("regulationtype=UK", "--load-game", "{\"DontShowBalance\":true}").Play();
        Assert.True(s.Active("Clock"));
        Assert.Matches(@"^\d\d:\d\d$", s.Text("ClockText"));
        Assert.Equal("", s.Text("BalanceText"));
    }

    [Fact]
    public void SwedenRefusesASecondBetWithinThreeSecondsAndHidesTheStake()
    {
        // The page parameters are empty, so the Sweden rule and the hidden stake come only from
        // the load-game answer.
        PlayerSession s = new PlayerSession("", "--load-game", "{\"DontShowStake\":true,\"RegulationSettings\":{\"RegulationId\":\"Sweden\"}}").Play();
        Assert.False(s.Active("StakeField"));
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click Seat1Ante", "click ApproveButton");
        Assert.True(s.Until(() => s.Active("BetButton")), s.Output);
        // Two quick clicks add only one PlaceBet; a click three seconds later adds another.
        s.Run("wait 1", "click BetButton", "click BetButton");
        Assert.Equal(2, s.ServerSession.Calls.Count(c => c == "PlaceBet"));
        s.Run("wait 3", "click BetButton");
        Assert.Equal(3, s.ServerSession.Calls.Count(c => c == "PlaceBet"));
    }

    [Fact]
    public void RegulationTimersRunOnRealTime()
    {
        // Sweden's three seconds between bets, while betting runs at time scale 1.5.
        PlayerSession s = new PlayerSession("regulationtype=Sweden").Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click Seat1Ante", "click ApproveButton");
        Assert.True(s.Until(() => s.Active("BetButton")), s.Output);
        // At scale 1.5 the 2.5 real seconds are 3.75 seconds of scaled time, so a timer on scaled
        // time would let the second click through; the count of 2 shows it was refused.
        s.Run("click BetButton", "wait 2.5", "click BetButton");
        Assert.Equal(2, s.ServerSession.Calls.Count(c => c == "PlaceBet"));

        // The UK clock, while the ante limit's notification holds time scale at 0.
        s = new PlayerSession("regulationtype=UK").Play();
        // The commands are stake 10, the cards-count and ante clicks, then ten add-ante clicks
        // that pass the ante limit.
        s.Run(new[] { "toggle Stake10 on", "click CardsCountDoneButton", "click Seat0Ante" }.Concat(Enumerable.Repeat("click Seat0AddAnte", 10)).ToArray());
        Assert.Equal(0, Time.timeScale);
        // Blanking the clock text shows it is rewritten while the time scale is 0.
        s.Find("ClockText").GetComponent<TMPro.TMP_Text>().text = "";
        s.Run("wait 1.5");
        Assert.Matches(@"^\d\d:\d\d$", s.Text("ClockText"));
        s.Run("click NotificationButton");
    }

    [Fact]
    public void PortraitScreenResizesTheCanvasAndTurnsTheSettings()
    {
        PlayerSession s = new PlayerSession().Play();
        // Counts the Resized lines already logged, so the later check needs new ones caused by the
        // portrait switch.
        int resized = Regex.Matches(s.Output, "Resized").Count;
        // In portrait the screen canvas takes the new size while the settings canvas stays
        // 1920x1080 and turns by 270; back in landscape its rotation returns to 0.
        s.Run("screen 1080 1920");
        Assert.Contains("canvas ScreenCanvas: 1080x1920, rotated 0", s.Show());
        Assert.Contains("canvas ScreenCanvas/SettingsCanvas: 1920x1080, rotated 270", s.Show());
        Assert.True(Regex.Matches(s.Output, "Resized").Count > resized);
        s.Run("screen 1920 1080");
        Assert.Contains("canvas ScreenCanvas/SettingsCanvas: 1920x1080, rotated 0", s.Show());
    }
}
