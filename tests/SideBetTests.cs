/*
 * Plays side bets through the side-bet menu and checks several things: the totals shown, the
 * limits from the load-game answer, what the buy-in sends to the server, the results shown after
 * the deal and at the showdown, repeat and double, the banner's position, and the paytables
 * against SideBetPayouts.json. Place and Total wrap clicks. Watch polls frames while logging each
 * result the win or lose panel shows, and Act builds on Watch to wait for a given seat's turn.
 * ServerSideBets turns the server session's engine-state JSON back into one amount array per side
 * bet, so sent amounts compare as numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game_Engine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The side bets, placed in the game scene's menu and settled by the server stand-in.
/// </summary>
[Collection("Engine")]
public class SideBetTests
{
    /// <summary>
    /// LoadGame's limits: 500 for every type but the 9 card combo, 5 for that.
    /// </summary>
    const string NineCardComboLimit = "{\"PokerBetLevelLimits\":{\"BetMaxTotal\":2500,\"BetMinTotal\":0.1,\"BetLimits\":["
        + "{\"TypeId\":1,\"MaxBet\":500},{\"TypeId\":2,\"MaxBet\":500},{\"TypeId\":3,\"MaxBet\":500},{\"TypeId\":4,\"MaxBet\":500},{\"TypeId\":5,\"MaxBet\":5}]}}";

    /// <summary>
    /// Ordering by BetId gives the arrays as 2 BET, 3 BET, 3 card combo and 9 card combo: four seat
    /// amounts, four seat amounts, eight combo-line amounts and one amount.
    /// </summary>
    static decimal[][] ServerSideBets(PlayerSession s) =>
        JsonConvert.DeserializeObject<EngineStateData>(s.ServerSession.EngineState).SideBets.OrderBy(b => b.BetId).Select(b => b.Bets).ToArray();

    /// <summary>
    /// Clicks each in turn; a toggle switches the open menu to its bet, and the menu takes about 2 s to switch.
    /// </summary>
    static void Place(PlayerSession s, params string[] buttons)
    {
        foreach (string button in buttons)
        {
            // Each bet's buttons must come after its toggle in the list, since the toggle decides
            // which bet the menu shows.
            if (button.EndsWith("Toggle")) s.Run("toggle " + button + " on", "wait 2");
            else s.Run("click " + button);
        }
    }

    static string Total(PlayerSession s, string button)
    {
        // Returns the total bet text right after the click, so chained Total calls record the
        // total after every step.
        s.Run("click " + button);
        return s.Text("TotalBetText");
    }

    [Fact]
    public void SideBetsGoOnSeatsAndLinesUndoClearAndLimitsTakeThemBackAndTheBuyInSendsAndFixesThem()
    {
        PlayerSession s = new PlayerSession("", "--load-game", NineCardComboLimit).Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click Seat1Ante", "click SideBetsOpenButton", "wait 2");
        // Two $10 antes make $20.
        Assert.Equal("$20", s.Text("TotalBetText"));
        // The totals after each click run 30, 20, 85 and 75, and clear returns to 20, the antes
        // alone.
        Assert.Equal(new[] { "$30", "$20", "$85", "$75", "$20" },
            new[] { "SideBetsBetAllButton", "UndoSideBetButton", "BetAllSideBetsButton", "UndoSideBetButton", "ClearSideBetsButton" }.Select(b => Total(s, b)));

        Place(s, "TwoBetSeat0Button", "ThreeBetToggle", "ThreeBetSeat1Button", "ThreeCardComboToggle", "ComboLine1Button", "NineCardComboBetToggle", "NineCardComboButton");
        Assert.Equal("$40", s.Text("TotalBetText"));
        // A second 5 on the 9 card combo passes its limit of 5: a notification, nothing placed, by a click or by bet all.
        foreach (string button in new[] { "NineCardComboButton", "SideBetsBetAllButton" })
        {
            Assert.Equal("$40", Total(s, button));
            Assert.StartsWith("MAXIMUM 9 CARD COMBO: 5", s.Text("NotificationPanel/Message"));
            s.Run("click NotificationButton");
        }
        // The 9 card combo keeps its single $5.
        Assert.Equal("$5", s.Text("NineCardComboBetText").Trim());

        s.Run("click SideBetsCloseButton", "click ApproveButton");
        // Waits for the server's answer to the buy-in.
        Assert.True(s.Until(() => s.ServerSession?.LastAnswer != null), s.Output);
        Assert.Equal(new[] { new[] { 5m, 0, 0, 0 }, new[] { 0, 5m, 0, 0 }, new[] { 0, 5m, 0, 0, 0, 0, 0, 0 }, new[] { 5m } }, ServerSideBets(s));
        // The ticket total is two $10 antes plus $20 of side bets.
        Assert.Equal(2 * 10 + 20m, s.ServerSession.LastAnswer.Ticket.TotalBet);

        // After the buy-in the side bets stay as sent: no undo or bet all, and a bet is refused.
        Assert.True(s.Until(() => !s.Active("UndoSideBetButton") && !s.Active("BetAllSideBetsButton")), s.Output);
        // Calls Bet(1) on the 2 BET object directly instead of through a button; the total and
        // seat 2's 2 BET text must stay unchanged.
        UnityEngine.Object.FindFirstObjectByType<SideBetManager>().GetSideBetSO(SideBetsId.TwoBet).Bet(1);
        Assert.Equal("$40", s.Text("TotalBetText"));
        Assert.Equal("BET: $0", s.Text("TwoBetSeat1BetText").Trim());
    }

    [Fact]
    public void SideBetsCannotBeClearedAfterTheDeal()
    {
        PlayerSession s = new PlayerSession().Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click SideBetsOpenButton", "wait 2");
        Place(s, "NineCardComboBetToggle", "NineCardComboButton", "SideBetsCloseButton", "ApproveButton");
        // Three seconds after approving, the deal is under way, and the reopened menu must not
        // offer clear.
        s.Run("wait 3", "click SideBetsOpenButton", "wait 2");
        Assert.False(s.Active("ClearSideBetsButton"));
    }

    [Fact]
    public void ASeatUnboughtByUndoLeavesTheSeatSideBetsWorking()
    {
        PlayerSession s = new PlayerSession().Play();
        // Seat 2 is bought and then undone before the menu opens; a 3 BET on seat 1 must still add
        // $5 to the $10 ante without any exception being logged.
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click Seat1Ante", "click UndoButton", "click SideBetsOpenButton", "wait 2");
        Place(s, "ThreeBetToggle", "ThreeBetSeat0Button");
        Assert.Equal("$15", s.Text("TotalBetText"));
        Assert.DoesNotContain("Exception", s.Output);
    }

    /// <summary>
    /// LoadGame's limits: 50 for the 2 BET, 500 for every other type.
    /// </summary>
    const string TwoBetLimit = "{\"PokerBetLevelLimits\":{\"BetMaxTotal\":2500,\"BetMinTotal\":0.1,\"BetLimits\":["
        + "{\"TypeId\":1,\"MaxBet\":500},{\"TypeId\":2,\"MaxBet\":50},{\"TypeId\":3,\"MaxBet\":500},{\"TypeId\":4,\"MaxBet\":500},{\"TypeId\":5,\"MaxBet\":500}]}}";

    [Fact]
    public void ABetAllThatPlacesNothingLeavesNothingToUndo()
    {
        PlayerSession s = new PlayerSession("", "--load-game", TwoBetLimit).Play();
        s.Run("toggle Stake10 on", "click CardsCountDoneButton", "click BuyAllButton", "click SideBetsOpenButton", "wait 2");
        // At stake 10 the $50 on seat 1 is the 2 BET's limit, so bet all places nothing; at stake 1 a bet on seat 2 goes on.
        Place(s, "TwoBetSeat0Button", "SideBetsBetAllButton", "NotificationButton", "SideBetsCloseButton");
        s.Run("toggle Stake1 on", "click SideBetsOpenButton", "wait 2");
        // If the bet all that placed nothing had left an undo entry, one of these two undos would
        // change nothing and the totals would not step down as listed.
        Assert.Equal(new[] { "$50", "$45", "$40" }, new[] { "TwoBetSeat1Button", "UndoSideBetButton", "UndoSideBetButton" }.Select(b => Total(s, b)));
        Assert.DoesNotContain("Exception", s.Output);
    }

    [Fact]
    public void TheClosedBannerKeepsItsPlaceThroughScreenChanges()
    {
        PlayerSession s = new PlayerSession().Play();
        // The closed banner's position is taken once and must be the same after switching to
        // portrait and back.
        RectTransform banner = (RectTransform)s.Find("SideBetsBanner").transform;
        Vector2 hidden = banner.anchoredPosition;
        Assert.Equal(new[] { hidden, hidden }, new[] { "1080 1920", "1920 1080" }.Select(size =>
        {
            s.Run("screen " + size);
            return banner.anchoredPosition;
        }));
    }

    /// <summary>
    /// Runs frames until the condition holds, noting each side-bet result the panel shows (once while it stays).
    /// </summary>
    static void Watch(PlayerSession s, List<string> shown, Func<bool> condition, float seconds = 30)
    {
        // The Until condition also logs results: the win panel's title, multiplier, hand and
        // amount joined by spaces, or the lose title plus "lost". A result equal to the last one
        // logged is skipped, so a panel shown over many frames adds one entry; on timeout the
        // message lists the results and the log.
        Assert.True(s.Until(() =>
        {
            string result = s.Active("SideBetWinPanel") ? string.Join(" ", new[] { "SideBetWinTitle", "SideBetWinMultiplier", "SideBetWinHand", "SideBetWinAmount" }.Select(t => s.Text(t).Trim()))
                : s.Active("SideBetLosePanel") ? s.Text("SideBetLoseTitle").Trim() + " lost" : null;
            if (result != null && result != shown.LastOrDefault()) shown.Add(result);
            return condition();
        }, seconds), string.Join("\n", shown) + "\n" + s.Output);
    }

    static void Act(PlayerSession s, List<string> shown, int seat, string button = null)
    {
        BetManager bets = UnityEngine.Object.FindFirstObjectByType<BetManager>();
        // Waits until BetManager allows a bet but not a main-game bet and the current seat text
        // names the seat, counted from 1; with a button, waits a second and clicks it.
        Watch(s, shown, () => bets.canBet && !bets.canMainGameBet && s.Text("CurrentSeatText").Trim() == "Seat " + (seat + 1));
        if (button != null) s.Run("wait 1", "click " + button);
    }

    [Fact]
    public void ResultsShowAfterTheDealAndAtTheShowdownOnceEachAddTheServersWinsAndTheNextRoundRepeatsOrDoublesTheSideBets()
    {
        PlayerSession s = new PlayerSession("cheatcode=305").Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click Seat2Ante", "click SideBetsOpenButton", "wait 2");
        Place(s, "TwoBetSeat0Button", "ThreeBetToggle", "ThreeBetSeat2Button", "ThreeCardComboToggle", "ComboLine1Button", "ComboLine6Button",
            "NineCardComboBetToggle", "NineCardComboButton", "SideBetsCloseButton");
        // Records the sorting order of seat 1's first card before the deal so its restoration can
        // be checked after the results.
        Canvas card = s.Find("Seat0Positions/card1Pos").GetComponent<Canvas>();
        int layer = card.sortingOrder;
        s.Run("click ApproveButton");
        List<string> shown = new List<string>();
        Act(s, shown, 0);
        // Only the 2 BET and 3 BET settle at the deal: 16 x $5 = $80 and 2 x $5 = $10.
        Assert.Equal(new[] { "2 BET WIN 16X Pair $80", "3 BET WIN 2X Pair $10" }, shown);
        // The $90 win is already on the balance, which matches the server's.
        Assert.Equal(new[] { "$90", "$1,045" }, new[] { s.Text("TotalWinText"), s.Text("BalanceText") });
        Assert.Equal(1045m, s.ServerSession.Balance);

        // Bet, check, check, then bet for both seats; the results settled at the deal are not shown again.
        foreach (string button in new[] { "BetButton", "CheckButton", "CheckButton", "BetButton" })
        {
            // Each action is taken first for seat 1 and then for seat 3, waiting for each seat's
            // turn.
            Act(s, shown, 0, button);
            Act(s, shown, 2, button);
        }
        // Allows up to 60 s for EndGame to reach the server while results are still logged.
        Watch(s, shown, () => s.ServerSession.Calls.Contains("EndGame"), 60);
        // At the showdown one combo line loses, the other pays 2 x $5, and the 9 card combo pays
        // 1.5 x $5 = $7.5; the deal results are not repeated.
        Assert.Equal(new[] { "2 BET WIN 16X Pair $80", "3 BET WIN 2X Pair $10", "3 CARD COMBO lost", "3 CARD COMBO WIN 2X Pair $10", "9 CARD COMBO WIN 1.5X Flush $7.5" }, shown);
        // The total win is 90 + 10 + 7.5 = $107.5.
        Assert.Equal(new[] { "$107.5", "$1,042.5" }, new[] { s.Text("TotalWinText"), s.Text("BalanceText") });
        // Both combo bets settled in one showing: the seats' cards are back on their layer.
        Assert.Equal(layer, card.sortingOrder);
        Assert.Equal(1042.5m, s.ServerSession.Balance);
        Assert.Contains("[page] RoundEnded(NineSquarePoker, en, 107.50)", s.Page);

        // The next round: repeat places last round's antes and side bets, double twice that.
        Assert.True(s.Until(() => s.Active("RepeatButton") && s.Active("Seat0Ante")), s.Output);
        Assert.Equal("$45", Total(s, "RepeatButton"));
        Assert.Equal("$5", s.Text("ComboLine6BetText").Trim());
        Assert.Equal("$0", Total(s, "ClearButton"));
        // Double after clear places twice that, $90.
        Assert.Equal("$90", Total(s, "DoubleButton"));
        // Keeps the old ticket id so the wait below ends only when a new ticket answers.
        long ticket = s.ServerSession.TicketId;
        s.Run("click ApproveButton");
        Assert.True(s.Until(() => s.ServerSession.LastAnswer.Ticket.Id != ticket), s.Output);
        // Every doubled side bet is $10 on the same spots as before, the 3 BET at seat 3's index
        // 2.
        Assert.Equal(new[] { new[] { 10m, 0, 0, 0 }, new[] { 0, 0, 10m, 0 }, new[] { 0, 10m, 0, 0, 0, 0, 10m, 0 }, new[] { 10m } }, ServerSideBets(s));
    }

    [Fact]
    public void AWinMultiplierWithAZeroAfterThePointShowsAsItIs()
    {
        // Copies the payouts data with the 2 BET's first multiplier set to 2.05 and writes it to a
        // temporary file, which is passed with --payouts.
        JObject data = JObject.Parse(File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "SideBetPayouts.json")));
        data["TwoBet"]["payouts"][0]["Multiplier"] = 2.05m;
        string payouts = Path.Combine(Path.GetTempPath(), "SideBetPayouts-2.05.json");
        File.WriteAllText(payouts, data.ToString());
        PlayerSession s = new PlayerSession("cheatcode=305", "--payouts", payouts).Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click SideBetsOpenButton", "wait 2");
        Place(s, "TwoBetSeat0Button", "SideBetsCloseButton", "ApproveButton");
        List<string> shown = new List<string>();
        Watch(s, shown, () => shown.Count > 0);
        // 2.05 x $5 = $10.25, and the multiplier keeps both decimals.
        Assert.Equal("2 BET WIN 2.05X Pair $10.25", shown[0]);
    }

    /// <summary>
    /// Reads each PayoutContainer's Multiplier and Hand texts in scene order as "multiplier hand".
    /// </summary>
    static string[] Rows(PlayerSession s, string holder) => s.Find(holder).GetComponentsInChildren<PayoutContainer>()
        .Select(row => row.transform.Find("Multiplier").GetComponent<TMP_Text>().text.Trim() + " " + row.transform.Find("Hand").GetComponent<TMP_Text>().text.Trim()).ToArray();

    [Fact]
    public void TheMenuShowsEachBetsPaytableFromTheDataFileAndThePayoutAndQualifyingHandsPopupsOpenAndClose()
    {
        PlayerSession s = new PlayerSession().Play();
        var data = JsonConvert.DeserializeObject<Dictionary<string, JObject>>(File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "SideBetPayouts.json")));
        s.Run("click CardsCountDoneButton", "click SideBetsOpenButton", "wait 2");
        foreach (string bet in new[] { "TwoBet", "ThreeBet", "ThreeCardCombo", "NineCardComboBet" })
        {
            // The menu opens on the 2 BET, and Next steps through the bets in this order,
            // switching each toggle on in turn.
            Assert.True(s.Find(bet + "Toggle").GetComponent<Toggle>().isOn, bet);
            // Every row must read "X", the multiplier and the description, and the headline names
            // the largest multiplier.
            Assert.Equal(data[bet]["payouts"].Select(p => "X" + (decimal)p["Multiplier"] + " " + p["Description"]), Rows(s, "SideBetPayoutRows"));
            Assert.Contains($"FOR {data[bet]["payouts"].Max(p => (decimal)p["Multiplier"])}x REWARDS", s.Text("SideBetHeadline"));
            s.Run("click NextSideBetButton", "wait 2");
        }
        // The payout popup lists every paytable of the data file, the blinds' too.
        s.Run("click PayoutTablesButton");
        // Titles are compared in the order data.Values yields them.
        Assert.Equal(data.Values.Select(t => (string)t["title"]), s.Find("PayoutTablesContent").GetComponentsInChildren<settingsPayOut>().Select(t => t.Title.GetComponent<TMP_Text>().text.Trim()));
        Assert.Equal(data.Values.SelectMany(t => t["payouts"]).Select(p => "X" + (decimal)p["Multiplier"] + " " + p["Description"]), Rows(s, "PayoutTablesContent"));
        s.Run("click PayoutTablesCloseButton");
        Assert.False(s.Active("PayoutTablesPopup"));
        s.Run("click QualifyingHandsButton");
        Assert.True(s.Active("QualifyingHandName"));
        s.Run("click QualifyingHandsCloseButton");
        // The close animates, so the popup has up to 2 s to deactivate.
        Assert.True(s.Until(() => !s.Active("QualifyingHandsPopup"), 2));
    }
}
