/*
 * Runs the tutorial walkthrough and the dealer's animator through full sessions. It empties
 * PlayerPrefs around each test with SettingsTests.ClearPrefs, so walkthrough or dealer toggles
 * saved by one test never reach another.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class WalkthroughDealerTests : IDisposable
{
    public WalkthroughDealerTests() => SettingsTests.ClearPrefs();
    public void Dispose() => SettingsTests.ClearPrefs();

    [Fact]
    public void TutorialButtonStartsTheTourWhichFollowsTheTableAndSkipsTheSideBets()
    {
        PlayerSession s = new PlayerSession();
        // The session is not played; the tutorial button is clicked after 6 s and the first step
        // read after another 3.
        s.Run("wait 6", "click TutorialButton", "wait 3");
        Assert.Equal("Welcome to the table", s.Text("WalkthroughTitle").Trim());
        // Every command is followed by a 2 s wait and a title read, giving one title per command.
        string[] titles = new[] { "click NextStepButton", "click CardsCountDoneButton", "click NextStepButton", "click Seat0Ante", "click SideBetsOpenButton" }
            .Concat(Enumerable.Repeat("click NextStepButton", 6))
            .Select(command => { s.Run(command, "wait 2"); return s.Text("WalkthroughTitle").Trim(); }).ToArray();
        // The last side bet's Next skips the side-bet chip step.
        Assert.Equal(new[] { "Cards in hand", "Choose your chip", "Buy in", "Side bets", "2 BET",
            "Side bet placed", "Bet all", "3 BET", "3 CARD COMBO", "9 CARD COMBO", "Back to the table" }, titles);
        // Turning the walkthrough toggle off hides its panel.
        s.Run("toggle WalkthroughToggle off");
        Assert.False(s.Active("WalkthroughPanel"));
    }

    [Fact]
    public void TheTourGoesOnAfterItsToggleOrItsSideBetStageIsSwitchedOffAndOnAgain()
    {
        PlayerSession s = new PlayerSession();
        s.Run("wait 6", "click TutorialButton", "wait 3", "click NextStepButton", "wait 2");
        // The panel and arrow of "Cards in hand", redrawn while hidden, are done moving at once.
        s.Run("toggle WalkthroughToggle off", "toggle WalkthroughToggle on");
        Assert.Equal("Cards in hand", s.Text("WalkthroughTitle").Trim());
        // The first MoveNext of the animation wait returning false means nothing is left to wait
        // for.
        Assert.False(s.Find("WalkthroughPanel").GetComponent<WalkthroughPanel>().WaitAnimationEnd().MoveNext());

        s.Run("click CardsCountDoneButton", "click NextStepButton", "click Seat0Ante", "click SideBetsOpenButton", "wait 2");
        Assert.Equal("2 BET", s.Text("WalkthroughTitle").Trim());
        GameObject stage = s.Find("FirstSideBetStage");
        // Deactivating and reactivating the stage object directly, then placing a bet, must still
        // move the tour on to the next step.
        stage.SetActive(false);
        stage.SetActive(true);
        s.Run("click TwoBetSeat0Button", "wait 2");
        Assert.Equal("Side bet placed", s.Text("WalkthroughTitle").Trim());
    }

    [Fact]
    public void DealerReactsToTheBuyInAndTheDealAndStaysOffAfterTheNextRound()
    {
        PlayerSession s = new PlayerSession().Play();
        Animator dealer = s.Find("DealerArt").GetComponent<Animator>();
        s.Run("click CardsCountDoneButton", "click Seat0Ante");
        Assert.Equal(0f, dealer.floats["Reaction"]); // Welcoming
        Assert.Equal("ReactionTriger", dealer.triggers.Last());
        s.Run("click ApproveButton");
        Assert.True(s.Until(() => s.Active("FoldButton") || s.Active("CheckButton")), s.Output);
        Assert.Contains("anim   Table/Dealer/DealerArt: Reaction=11, last trigger ReactionTriger", s.Show()); // Confident

        // With the dealer off, each turn clicks check when offered and fold otherwise, until
        // EndGame reaches the server.
        s.Run("toggle DealerToggle off");
        Assert.False(dealer.enabled);
        Assert.True(s.Until(() => { s.Run(s.Active("CheckButton") ? "click CheckButton" : "click FoldButton"); return s.ServerSession.Calls.Contains("EndGame"); }, 60), s.Output);
        // A different Animator instance means the dealer was rebuilt for the next round; it must
        // start disabled, with the toggle still off.
        Assert.True(s.Until(() => s.Active("Seat0Ante") && s.Find("DealerArt").GetComponent<Animator>() != dealer, 30), s.Output);
        Assert.False(s.Find("DealerArt").GetComponent<Animator>().enabled);
        Assert.False(s.Find("DealerToggle").GetComponent<Toggle>().isOn);
    }
}
