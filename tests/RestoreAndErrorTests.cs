using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 14 and 15: a round left after the flop comes back when the Player starts again with the same
/// token, and the server's error answers show their panels.
/// </summary>
[Collection("Engine")]
public class RestoreAndErrorTests : IDisposable
{
    static readonly string[] ToTheFlop = { "click CardsCountDoneButton", "click Seat0Ante", "click Seat2Ante", "click SideBetsOpenButton", "wait 2", "toggle ThreeCardComboToggle on",
        "wait 2", "click ComboLine1Button", "click SideBetsCloseButton", "click ApproveButton", "wait 10", "click BetButton", "wait 3", "click CheckButton", "wait 10" };
    /// <summary>
    /// The remaining betting steps of both seats, from where ToTheFlop stops to the end of the
    /// round.
    /// </summary>
    static readonly string[] ToTheEnd = { "click BetButton", "wait 3", "click BetButton", "wait 10", "click CheckButton", "wait 3", "click CheckButton", "wait 10", "click CheckButton", "wait 3", "click CheckButton" };

    /// <summary>
    /// A frozen panel leaves these behind; a page reload would start without them.
    /// </summary>
    public void Dispose()
    {
        // xUnit calls Dispose after every test in this class, so no test inherits frozen time.
        Time.timeScale = 1;
        UIStateController.IsPaused = false;
    }

    /// <summary>
    /// Cards, seats, totals and the seat to act; not the buy-in's "+" that closing the side bets leaves on unbought seats.
    /// </summary>
    static string Table(PlayerSession s) => string.Join("\n", s.Show().Split('\n').Where(line => !line.Contains("AddAnte")
        && (line.StartsWith("card") || line.StartsWith("text   Table/Seats") || line.StartsWith("text   Table/Totals") || line.StartsWith("text   Table/CurrentSeat"))));

    [Fact]
    public void ARoundLeftAfterTheFlopComesBackAsItWasAndPlaysToItsEnd()
    {
        PlayerSession left = new PlayerSession().Play();
        left.Run(ToTheFlop);
        string table = Table(left);
        Assert.Contains("TotalBetText: $30", table);

        // The new session passes the first session's token, so it reaches the same round on the
        // server.
        PlayerSession back = new PlayerSession("token=" + left.Token).Play();
        back.Run("wait 5");
        Assert.Equal(table, Table(back));
        back.Run(ToTheEnd);
        Assert.True(back.Until(() => back.Active("Seat0Ante"), 60), back.Output);
        Assert.Contains(back.Page, line => line.StartsWith("[page] RoundEnded("));
        // The first session's server record ends with EndGame, which only the second session
        // played, so both sessions share one server session.
        Assert.Equal("EndGame", left.ServerSession.Calls.Last(call => call != "GetBalance"));
    }

    [Fact]
    public void ARoundDealtWithSixCardsComesBackWithSixCardsInEachHand()
    {
        PlayerSession left = new PlayerSession().Play();
        // Two More clicks from the default 4 give 6 cards, so a sixth position appears for each
        // seat.
        left.Run(new[] { "click MoreCardsButton", "click MoreCardsButton" }.Concat(ToTheFlop).ToArray());
        string table = Table(left);
        Assert.Contains("Seat3Positions/card6Pos", table);

        PlayerSession back = new PlayerSession("token=" + left.Token).Play();
        back.Run("wait 5");
        Assert.Equal(table, Table(back));
    }

    [Fact]
    public void ARoundPlayedAtAStakeOtherThanTheDefaultComesBackAndIsSettledAtIt()
    {
        PlayerSession left = new PlayerSession("", "--default-stake", "2").Play();
        left.Run(new[] { "toggle Stake1 on" }.Concat(ToTheFlop).ToArray());
        string table = Table(left);
        Assert.Contains("TotalBetText: $30", table);

        // Both sessions default to stake 2, so stake 1 on the restored table has to come from the
        // saved round, not from the default.
        PlayerSession back = new PlayerSession("token=" + left.Token, "--default-stake", "2").Play();
        back.Run("wait 5");
        Assert.Equal(table, Table(back));
        Assert.Equal("=$1", back.Text("BetPanelStakeText"));
        back.Run(ToTheEnd);
        Assert.True(back.Until(() => back.Active("Seat0Ante"), 60), back.Output);
        string ended = back.Page.Last(line => line.StartsWith("[page] RoundEnded("));
        // The amount is taken from after the last space up to the closing parenthesis, e.g.
        // "140.0" from "…, en, 140.0)".
        Assert.Equal(left.ServerSession.RoundWin, decimal.Parse(ended[(ended.LastIndexOf(' ') + 1)..^1], System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void AReplayedRoundComesBackWithNoReloadOfThePage()
    {
        PlayerSession left = new PlayerSession("", "--replay", "true").Play();
        left.Run(ToTheFlop);
        string table = Table(left);

        PlayerSession back = new PlayerSession("token=" + left.Token, "--replay", "true").Play();
        back.Run("wait 5");
        Assert.Equal(table, Table(back));
        // A replayed round is restored in place, with no full reload of the page.
        Assert.DoesNotContain("[page] FullReload()", back.Page);
    }

    [Fact]
    public void AnInsufficientBalanceShowsTheDepositPanelWhoseButtonReachesTheCashierThroughThePage()
    {
        PlayerSession s = new PlayerSession("", "--balance", "0", "--load-game", "{\"CashierUrl\":\"https://cashier.example/\"}");
        Assert.True(s.Until(() => s.Active("NotificationButton") && s.Text("NotificationButton") == "Deposit"), s.Output);
        s.Run("click NotificationButton");
        // The click is reported to the page first and then redirects to the cashier address given
        // in LoadGame.
        Assert.Contains("[page] ClickCashier(NineSquarePoker, en, InsifficientFunds, https://cashier.example/)", s.Page);
        Assert.Contains("[page] RedirectInIframe(https://cashier.example/)", s.Page);
    }

    [Fact]
    public void ABuyInOverTheBalanceIsRefusedWithTheDepositPanelAndTheBalanceStays()
    {
        PlayerSession s = new PlayerSession("", "--balance", "5").Play();
        // The $5 ante counts twice, $10, which is more than the $5 balance, so no money is taken
        // and the shown balance stays $5.
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click ApproveButton", "wait 3");
        Assert.Equal("Deposit", s.Text("NotificationButton"));
        Assert.Equal(5m, s.ServerSession.Balance);
        Assert.Equal("$5", s.Text("TopBar/BalanceText"));
    }

    [Fact]
    public void WithNoCashierInLoadGameTheDepositButtonReachesThePageAddressCashier()
    {
        PlayerSession s = new PlayerSession("cashierurl=https%3A%2F%2Fcashier.example%2F", "--balance", "0");
        Assert.True(s.Until(() => s.Active("NotificationButton") && s.Text("NotificationButton") == "Deposit"), s.Output);
        s.Run("click NotificationButton");
        // With no cashier in LoadGame, the address comes from the page's cashierurl parameter.
        Assert.Contains("[page] RedirectInIframe(https://cashier.example/)", s.Page);
    }

    [Fact]
    public void AnErrorAnswerShowsItsMessageOnAFrozenTableAndOkLetsTheRoundGoOn()
    {
        PlayerSession s = new PlayerSession("", "--next", "PlaceBet=Error", "--error-message", "Bet refused").Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click ApproveButton", "wait 10");
        Assert.Equal("Bet refused", s.Text("NotificationPanel/Message"));
        // The error panel pauses the game, and the OK button has to lift the pause before betting
        // can go on.
        Assert.True(UIStateController.IsPaused);
        s.Run("click NotificationButton", "click BetButton", "wait 5");
        Assert.False(s.Active("NotificationPanel"));
        Assert.StartsWith("BET: $5", s.Text("Seat0BetText"));
    }

    [Fact]
    public void ARetryAnswerFreezesPollsNotifyEveryFiveSecondsAndGoesOnWithTheNoneAnswer()
    {
        PlayerSession s = new PlayerSession("", "--next", "PlaceBet=Retry,Notify=Retry").Play();
        Stopwatch clock = Stopwatch.StartNew();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click ApproveButton", "wait 10");
        // Each Retry answer waits five seconds before the next call. The PlaceBet retry and then a
        // Notify retry add up to at least ten seconds.
        Assert.True(clock.Elapsed.TotalSeconds >= 10);
        // After the second Notify, which the server answers normally, no more calls are made.
        Assert.Equal(new[] { "PlaceBet", "Notify", "Notify" }, s.ServerSession.Calls.Where(call => call == "PlaceBet" || call == "Notify"));
        // The last panel, the Retry one, closed when the None answer came.
        Assert.Equal("The game server refused the request", s.Text("NotificationPanel/Message"));
        Assert.False(s.Active("NotificationPanel"));
        // One $5 ante counts $10 against the $1000 balance, so the round starts at 990.
        Assert.Contains("[page] RoundStarted(NineSquarePoker, en, 990.0)", s.Page);
        s.Run("click BetButton", "wait 5");
        Assert.StartsWith("BET: $5", s.Text("Seat0BetText"));
    }

    [Fact]
    public void ABalanceAnswerWithNoBalanceLeavesTheShownBalance()
    {
        PlayerSession s = new PlayerSession();
        // The null check covers the time before the first call has created the server session.
        Assert.True(s.Until(() => s.ServerSession?.Calls.Contains("GetBalance") == true), s.Output);
        s.Server.Settings.Next["GetBalance"] = "NoBalance";
        s.ServerSession.Balance = 500;
        // Only the second GetBalance gets the answer with no balance in it; the new server balance
        // of 500 must not reach the screen, so $1,000 stays.
        s.Play().Run("wait 1");
        Assert.Equal(2, s.ServerSession.Calls.Count(call => call == "GetBalance"));
        Assert.Equal("$1,000", s.Text("TopBar/BalanceText"));
    }
}
