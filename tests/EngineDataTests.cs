/*
 * Tests for plain engine data types that need no scene: dealing from the deck, rows of the table's
 * community-card grid, the order in which seats are queued to bet, bet-all actions, and reading
 * launch parameters from the page's query string. Each test builds one object, calls it, and
 * checks the resulting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseCode;
using Game_Engine;
using Xunit;

public class EngineDataTests
{
    [Fact]
    public void DealtDeckHoldsDistinctCardsAndDealsFromTheFront()
    {
        Deck deck = new Deck(true);
        Assert.Equal(30, deck.cards.Count);
        // Distinctness is checked through ToString, so two cards with the same rank and suit would
        // count once and fail the test.
        Assert.Equal(30, deck.cards.Select(card => card.ToString()).Distinct().Count());

        Card first = deck.cards[0];
        Card second = deck.cards[1];
        // DealCard returns the very objects at the front, in order, and removes them: 30 cards
        // become 28.
        Assert.Same(first, deck.DealCard());
        Assert.Same(second, deck.DealCard());
        Assert.Equal(28, deck.cards.Count);
    }

    [Fact]
    public void TableRowsKeepTheirCellsAndGetAllCardsSkipsEmptyOnes()
    {
        Table table = new Table();
        table.communityCards[0, 0] = new Card(14, 'S');
        table.communityCards[1, 1] = new Card(10, 'H');
        table.communityCards[2, 2] = new Card(2, 'D');

        // The 3×3 grid is read by rows: the first index picks top, middle or bottom, and empty
        // cells stay null.
        Assert.Equal(new[] { "14S", null, null }, table.GetTopCards().Select(card => card?.ToString()));
        Assert.Equal(new[] { null, "10H", null }, table.GetMiddleCards().Select(card => card?.ToString()));
        Assert.Equal(new[] { null, null, "2D" }, table.GetBottomCards().Select(card => card?.ToString()));
        // Null cells are skipped and the rest come in row order.
        Assert.Equal(new[] { "14S", "10H", "2D" }, table.GetAllCards().Select(card => card.ToString()));
    }

    [Fact]
    public void BuildQueueTakesBoughtSeatsWithNoBetLowestFirst()
    {
        EngineStateData state = new EngineStateData
        {
            BuyInPerSeat = new decimal[] { 10, 0, 5, 5 },
            BetPerHand = new decimal[] { 0, 0, 5, 0 },
            BetsQueue = new Queue<int>(new[] { 2 })
        };

        // The queue is rebuilt from scratch, so the old entry 2 is dropped. Seat 2 already has a
        // bet and seat 1 has no buy-in, which leaves seats 0 and 3, lowest first.
        state.BuildQueue();

        Assert.Equal(new[] { 0, 3 }, state.BetsQueue);
    }

    [Fact]
    public void BetAllActionKeepsItsOwnCopyOfTheIndexes()
    {
        List<int> indexes = new List<int> { 0, 2 };
        BetAllAction action = new BetAllAction(BetType.ANTE, 5, indexes);
        // Adding to the caller's list after construction must not change the action, so the action
        // keeps its own copy.
        indexes.Add(3);

        Assert.Equal(new[] { 0, 2 }, action.BetIndexes);
        Assert.True(action.BetAll);
        Assert.Equal(-1, action.BetIndex);
    }

    [Fact]
    public void LaunchGameDataReadsTheQueryInAnyCaseAndSkipsValuesThatDoNotConvert()
    {
        // Keys match in any case, and the encoded rgsurl value is decoded.
        LaunchGameData data = new LaunchGameData(new Uri(
            "https://localhost/index.html?TOKEN=T1&rgsurl=https%3A%2F%2Flocalhost%3A44305&Sound=maybe&platform=1&regulationtype=Sweden&loggedintime=soon"));

        Assert.Equal("T1", data.Token);
        Assert.Equal("https://localhost:44305", data.RgsUrl);
        Assert.Equal((short)1, data.Platform);
        Assert.Equal(regulationType.Sweden, data.RegulationType);
        // "maybe" does not convert to a bool, so Sound stays true. "soon" does not convert to a
        // time, so LoggedInTime stays null.
        Assert.True(data.Sound);
        Assert.Null(data.LoggedInTime);
    }
}
