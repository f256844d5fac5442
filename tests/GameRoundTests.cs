using System.Linq;
using System.Reflection;
using Game_Engine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene's round, played with the typed commands against the server stand-in.
/// </summary>
[Collection("Engine")]
public class GameRoundTests
{
    /// <summary>
    /// A card counts as face up only if its image is enabled, tagged DemoCard and showing a sprite
    /// other than the back.
    /// </summary>
    static int Faces(PlayerSession s, string holder) => s.Find(holder).GetComponentsInChildren<Image>()
        .Count(i => i.enabled && i.CompareTag("DemoCard") && i.sprite != null && i.sprite.name != "CardBack");

    static string Ante(PlayerSession s, int seat) => s.Text($"Seat{seat}AnteText").Trim();

    /// <summary>
    /// The server keeps the engine state as JSON; each call deserializes a fresh snapshot.
    /// </summary>
    static EngineStateData ServerState(PlayerSession s) => JsonConvert.DeserializeObject<EngineStateData>(s.ServerSession.EngineState);

    static int PlaceBets(PlayerSession s) => s.ServerSession.Calls.Count(c => c == "PlaceBet");

    /// <summary>
    /// Waits for the seat's turn and the bet panel's entrance, then clicks the button: one PlaceBet.
    /// </summary>
    static void Act(PlayerSession s, int seat, string button)
    {
        BetManager bets = Object.FindFirstObjectByType<BetManager>();
        // Betting must be open for the round's bets, not the main-game antes, and the current-seat
        // text must name the 1-based seat, e.g. "Seat 1" for seat 0.
        Assert.True(s.Until(() => bets.canBet && !bets.canMainGameBet && s.Text("CurrentSeatText").Trim() == "Seat " + (seat + 1)), s.Output);
        s.Run("wait 1");
        Assert.True(s.Active(button), button);
        int sent = PlaceBets(s);
        s.Run("click " + button);
        Assert.Equal(sent + 1, PlaceBets(s));
    }

    [Fact]
    public void AntesGoOnSeatBySeatUndoAndClearTakeThemBackAndTheLimitsStopMistakesSendingNothing()
    {
        // The stakes list 1,100 makes the Stake100 toggle available. At stake 100 one 5-chip ante
        // shows $500, and the total is twice that.
        PlayerSession s = new PlayerSession("", "--stakes", "1,100").Play();
        s.Run("click CardsCountDoneButton", "toggle Stake100 on", "click Seat0Ante");
        Assert.Equal("ANTE: $500", Ante(s, 0));
        Assert.Equal("$1,000", s.Text("TotalBetText"));

        // A second 5-chip ante at stake 100 passes the ANTE limit of 500: a notification, nothing placed.
        s.Run("click Seat1Ante");
        Assert.Equal("MAXIMUM ANTE BET: 500", s.Text("NotificationPanel/Message"));
        // Switching back to stake 1 rescales the ante already placed, $500 to $5.
        s.Run("click NotificationButton", "toggle Stake1 on");
        Assert.True(s.Active("Seat1Ante"));
        Assert.Equal("ANTE: $5", Ante(s, 0));

        s.Run("click Seat0AddAnte", "click Seat1Ante");
        Assert.Equal(new[] { "ANTE: $10", "ANTE: $5" }, new[] { Ante(s, 0), Ante(s, 1) });
        Assert.Equal("$30", s.Text("TotalBetText"));
        // Undo takes the newest action first: the seat 1 ante, which frees that seat and lowers
        // the total from $30 to $20. The second undo reverses the seat 0 add, taking it from $10
        // back to $5.
        s.Run("click UndoButton");
        Assert.True(s.Active("Seat1Ante"));
        Assert.Equal("$20", s.Text("TotalBetText"));
        s.Run("click UndoButton");
        Assert.Equal("ANTE: $5", Ante(s, 0));
        s.Run("click Seat2Ante", "click ClearButton");
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(s.Active($"Seat{i}Ante")));
        Assert.Equal("$0", s.Text("TotalBetText"));
        Assert.False(s.Active("ApproveButton"));

        // Approving with nothing bought is stopped by the buy-in validation.
        s.Run("send BetManager ApproveAnteBets");
        Assert.Equal("MINIMUM TOTAL BET: 0.1", s.Text("NotificationPanel/Message"));
        s.Run("click NotificationButton");
        Assert.True(s.Active("BuyAllButton") && s.Find("BuyAllButton").GetComponent<Button>().interactable);
        Assert.DoesNotContain("PlaceBet", s.ServerSession.Calls);
    }

    [Fact]
    public void AStakeAtWhichTheBuyInWouldPassTheTotalLimitIsRefusedAndTheStakeStays()
    {
        PlayerSession s = new PlayerSession().Play();
        s.Run("click CardsCountDoneButton");
        // Seven buy-alls at stake 1 leave 35 chips on each seat. At stake 10 that is $350 a seat,
        // so the total is 2·4·350 = 2800, over the 2500 limit.
        for (int i = 0; i < 7; i++) s.Run("click BuyAllButton");
        s.Run("toggle Stake10 on");
        Assert.Equal("MAXIMUM TOTAL BET: 2500", s.Text("NotificationPanel/Message"));
        Assert.Equal(1m, StakesScreen.CurStake);
        Assert.Equal(new[] { true, false }, new[] { "Stake1", "Stake10" }.Select(t => s.Find(t).GetComponent<Toggle>().isOn));
    }

    [Fact]
    public void BuyingAllSeatsPastTheAnteLimitAtTheStakeIsRefusedWhole()
    {
        PlayerSession s = new PlayerSession().Play();
        // Two buy-alls leave $100 on each seat; the third would raise all four to $150 and is
        // refused for every seat, not seat by seat.
        s.Run("click CardsCountDoneButton", "toggle Stake10 on", "click BuyAllButton", "click BuyAllButton", "click BuyAllButton");
        Assert.Equal("MAXIMUM ANTE BET: 500", s.Text("NotificationPanel/Message"));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("ANTE: $100", Ante(s, i)));
    }

    [Fact]
    public void CardsInHandGoFromThreeToSevenAndTheBuyInOfAllSeatsDealsThatMany()
    {
        PlayerSession s = new PlayerSession().Play();
        Assert.True(s.Until(() => s.Active("CardsCountText") && s.Text("CardsCountText").StartsWith("4 Cards In Hand")), "the panel opens by itself in the first game");
        // Four clicks from 4 would give 8, but the count stops at 7; five clicks back stop at 3.
        s.Run("click MoreCardsButton", "click MoreCardsButton", "click MoreCardsButton", "click MoreCardsButton");
        Assert.StartsWith("7 Cards In Hand", s.Text("CardsCountText"));
        s.Run("click FewerCardsButton", "click FewerCardsButton", "click FewerCardsButton", "click FewerCardsButton", "click FewerCardsButton");
        Assert.StartsWith("3 Cards In Hand", s.Text("CardsCountText"));

        s.Run("click CardsCountDoneButton", "click BuyAllButton");
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("ANTE: $5", Ante(s, i)));
        Assert.Equal("$40", s.Text("TotalBetText"));
        s.Run("click ApproveButton");
        Assert.True(s.Until(() => Enumerable.Range(0, 4).All(i => Faces(s, "Seat" + i) == 3)), s.Output);
        EngineStateData dealt = ServerState(s);
        Assert.Equal(new[] { 5m, 5m, 5m, 5m }, dealt.BuyInPerSeat);
        Assert.All(dealt.PlayerHands, hand => Assert.Equal(3, hand.Cards.Length));
        // Four $5 antes count twice in the $40 total, which leaves 1000 − 40 = 960.
        Assert.Equal("$960", s.Text("BalanceText"));
        Assert.Equal(960m, s.ServerSession.Balance);
    }

    /// <summary>
    /// The seed deals seat 0 a full house that beats a qualified dealer: 2·bet + 2·ante + m·ante.
    /// </summary>
    [Fact]
    public void ATwoSeatRoundAtStakeTwoBetsChecksFoldsPaysTheServersWinAndTheNextRoundRepeatsOrDoublesTheAntes()
    {
        PlayerSession s = new PlayerSession("cheatcode=321").Play();
        Assert.False(s.Active("RepeatButton"));
        // At stake 2, each 5-chip ante is $10. The total of 2·2·10 = 40 leaves the $960 checked
        // below.
        s.Run("toggle Stake2 on", "click CardsCountDoneButton", "click Seat0Ante", "click Seat2Ante", "click ApproveButton");
        Assert.True(s.Until(() => s.Active("BetPanel")), s.Output);
        Assert.Equal("=$2", s.Text("BetPanelStakeText"));
        Assert.Equal("$960", s.Text("BalanceText"));
        for (int round = 1; round <= 4; round++)
        {
            // Each finished round shows three more community cards, so before round r there are
            // 3·(r − 1).
            Assert.Equal(3 * round - 3, Faces(s, "CommunityCards"));
            Act(s, 0, "BetButton");
            Assert.Equal(round, s.ServerSession.Round);
            // Check is not offered in the last round, so seat 2 folds there.
            Assert.Equal(round < 4, s.Active("CheckButton"));
            Act(s, 2, round < 4 ? "CheckButton" : "FoldButton");
            Assert.Equal(round + 1, s.ServerSession.Round);
            Assert.Equal(2m, s.ServerSession.LastAnswer.Input.Stake);
            if (round < 4) Assert.True(s.Until(() => Faces(s, "CommunityCards") == 3 * round), s.Output);
        }
        // One PlaceBet for the approve, then two per round over four rounds.
        Assert.Equal(1 + 4 * 2, PlaceBets(s));
        Assert.Equal("BET: $40", s.Text("Seat0BetText").Trim());
        Assert.True(s.Active("Seat2Fold"));

        Assert.True(s.Until(() => s.ServerSession.Calls.Contains("EndGame"), 60), s.Output);
        EngineStateData end = ServerState(s);
        // Read with the other tests in this class, 0 marks a winning seat, 1 a losing or folded
        // seat, 2 a push, and -1 a seat not in play.
        Assert.Equal(new[] { 0, -1, 1, -1 }, end.SeatsWinState);
        decimal ante = end.BuyInPerSeat[0], win = 2 * end.BetPerHand[0] + 2 * ante + end.BlindMultipliers[0] * ante;
        // Seat 0 bet $10 four times, so 2·40 + 2·10 + m·10 = 140, which gives a multiplier of 4.
        Assert.Equal(140m, win);
        Assert.Equal(win, s.ServerSession.RoundWin);
        Assert.Equal("$140", s.Text("TotalWinText"));
        Assert.Contains("[page] RoundEnded(NineSquarePoker, en, 140.0)", s.Page);
        // 1000, minus twice each of the two $10 antes, minus seat 0's four $10 bets, plus 140,
        // gives 1060.
        Assert.Equal(1000m - 2 * 2 * ante - 4 * ante + win, s.ServerSession.Balance);
        Assert.Equal("$1,060", s.Text("BalanceText"));

        Assert.True(s.Until(() => s.Active("RepeatButton") && s.Active("Seat0Ante")), s.Output);
        Assert.Equal("$0", s.Text("TotalBetText"));
        s.Run("click RepeatButton");
        Assert.Equal(new[] { "ANTE: $10", "ANTE: $10" }, new[] { Ante(s, 0), Ante(s, 2) });
        Assert.True(s.Active("Seat1Ante"));
        // Clear empties the table and Double then puts back the previous round's antes doubled,
        // $20 on seats 0 and 2. The approve is the tenth PlaceBet.
        s.Run("click ClearButton", "click DoubleButton", "click ApproveButton");
        Assert.True(s.Until(() => PlaceBets(s) == 10), s.Output);
        Assert.Equal(new[] { 20m, 0m, 20m, 0m }, ServerState(s).BuyInPerSeat);
        // The first round's scene is gone, and with it its listeners of the static events and the audio manager's.
        Assert.True(s.Until(() => s.Active("BetPanel")), s.Output);
        AudioManager audio = Singleton<AudioManager>.Instance;
        // The private audio event fields are read through reflection by name.
        System.Delegate[] subscribers = StaticActions.ChangeTextFold.GetInvocationList().Concat(CardsCountController.OnChangeCardCount.GetInvocationList())
            .Concat(new[] { "onAudioChanged", "onAllowAudioSettings" }.SelectMany(e => ((System.Delegate)typeof(AudioManager).GetField(e, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio)).GetInvocationList())).ToArray();
        // Unity's overloaded == makes a destroyed object equal null, so this fails if any listener
        // still belongs to the first round's destroyed scene.
        Assert.DoesNotContain(subscribers, d => d.Target is Object o && o == null);
    }

    /// <summary>
    /// The seed deals the dealer no pair with 3 cards in hand: the banner shows, no seat loses, and
    /// the win shown is the server's credit.
    /// </summary>
    [Fact]
    public void ADealerWhoDoesNotQualifyShowsItsBannerAndNoSeatLoses()
    {
        PlayerSession s = new PlayerSession("cheatcode=14896").Play();
        // One click of Fewer takes the default 4 cards in hand down to 3.
        s.Run("click FewerCardsButton", "click CardsCountDoneButton", "click Seat0Ante", "click Seat1Ante", "click ApproveButton");
        for (int round = 1; round <= 4; round++)
        {
            Act(s, 0, "BetButton");
            Act(s, 1, "BetButton");
        }
        Assert.True(s.Until(() => s.Active("DealerNotQualifiedResult"), 30), s.Output);
        Assert.True(s.Until(() => s.ServerSession.Calls.Contains("EndGame"), 60), s.Output);
        EngineStateData end = ServerState(s);
        Assert.False(end.IsDealerQualified);
        Assert.Equal(0, end.SeatsWinState[0]);
        Assert.DoesNotContain(1, end.SeatsWinState);
        // The shown win is the server's credit, formatted the way the client formats money, with
        // the invariant culture.
        Assert.Equal(s.ServerSession.RoundWin.ToString("$#,0.##", System.Globalization.CultureInfo.InvariantCulture), s.Text("TotalWinText"));
        // Two $5 antes count 2·5·2 = 20 and eight $5 bets count 40; the server's credit comes on
        // top of what is left.
        Assert.Equal(1000m - 2 * 5 * 2 - 8 * 5 + s.ServerSession.RoundWin, s.ServerSession.Balance);
    }

    /// <summary>
    /// The seed deals seat 0 a hand equal to a qualified dealer's: the push panel names that seat.
    /// </summary>
    [Fact]
    public void ASeatThatTiesAQualifiedDealerIsShownAsAPushForThatSeat()
    {
        PlayerSession s = new PlayerSession("cheatcode=36").Play();
        s.Run("click CardsCountDoneButton", "click Seat0Ante", "click ApproveButton");
        for (int round = 1; round <= 4; round++)
        {
            Act(s, 0, "BetButton");
        }
        Assert.True(s.Until(() => s.Active("PushSeatsText"), 30), s.Output);
        Assert.Equal(2, ServerState(s).SeatsWinState[0]);
        // The push panel names the seat 1-based, so seat 0 is shown as "Seat: 1".
        Assert.Equal("Seat: 1", s.Text("PushSeatsText").Trim());
    }
}
