// Stand-in for the remote game server (RGS): the poker hand evaluator of its engine.
using System.Collections.Generic;
using System.Linq;
using BaseCode;

namespace Rgs
{
    /// <summary>
    /// A rated hand: Rank is the client's HandNum (0 high card .. 9 royal flush), Cards are ordered
    /// for the client's hand text, the first Made of them make the hand, Score compares hands.
    /// </summary>
    public class PokerHand
    {
        public int Rank;
        public Card[] Cards;
        public int Made;
        public long Score;
        public string Name => PokerHands.Names[Rank];
    }

    public static class PokerHands
    {
        public static readonly string[] Names =
        {
            "High Card", "Pair", "Two Pair", "Three of a Kind", "Straight",
            "Flush", "Full House", "Four of a Kind", "Straight Flush", "Royal Flush"
        };

        /// <summary>
        /// Rates 1 to 5 cards; straights and flushes count for 3 or 5 cards.
        /// </summary>
        public static PokerHand Evaluate(IList<Card> cards)
        {
            int n = cards.Count;
            var groups = cards.GroupBy(c => c.Number).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            Card[] ordered = groups.SelectMany(g => g).ToArray();
            int[] counts = groups.Select(g => g.Count()).Append(0).ToArray();
            bool shaped = (n == 3 || n == 5) && groups.Count == n;
            bool flush = (n == 3 || n == 5) && cards.All(c => c.Shape == cards[0].Shape);
            bool wheel = shaped && ordered[0].Number == 14 && ordered[1].Number == n;
            bool straight = shaped && (wheel || ordered[0].Number - ordered[n - 1].Number == n - 1);
            if (wheel)
            {
                ordered = ordered.Skip(1).Append(ordered[0]).ToArray();
            }

            int rank = straight && flush ? (n == 5 && ordered[0].Number == 14 ? 9 : 8)
                : counts[0] == 4 ? 7
                : counts[0] == 3 && counts[1] == 2 ? 6
                : flush ? 5
                : straight ? 4
                : counts[0] == 3 ? 3
                : counts[0] == 2 && counts[1] == 2 ? 2
                : counts[0] == 2 ? 1 : 0;
            long score = rank;
            foreach (Card card in ordered)
            {
                score = score * 15 + (wheel && card.Number == 14 ? 1 : card.Number);
            }
            int made = rank == 0 ? 0 : rank == 1 ? 2 : rank == 3 ? 3 : rank == 2 || rank == 7 ? 4 : n;
            return new PokerHand { Rank = rank, Cards = ordered, Made = made, Score = score };
        }

        public static PokerHand Best(IEnumerable<Card[]> hands)
        {
            return hands.Select(h => Evaluate(h)).OrderByDescending(h => h.Score).First();
        }

        /// <summary>
        /// Omaha style: exactly 2 hole cards and 3 community cards once 3 are out; before that the
        /// best of the hole cards alone.
        /// </summary>
        public static PokerHand Omaha(Card[] hole, IList<Card> community)
        {
            if (community.Count >= 3)
            {
                return Best(from h in Choose(hole, 2) from c in Choose(community, 3) select h.Concat(c).ToArray());
            }
            return hole.Length >= 5 ? Best(Choose(hole, 5)) : Evaluate(hole);
        }

        public static IEnumerable<Card[]> Choose(IList<Card> cards, int k, int from = 0)
        {
            if (k == 0)
            {
                yield return new Card[0];
                yield break;
            }
            for (int i = from; i <= cards.Count - k; i++)
            {
                foreach (Card[] rest in Choose(cards, k - 1, i + 1))
                {
                    yield return rest.Prepend(cards[i]).ToArray();
                }
            }
        }
    }
}
