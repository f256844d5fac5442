// Stand-in for the game's engine behind the remote game server (RGS): deals, rates and settles a round.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using BaseCode;
using Game_Engine;
using Newtonsoft.Json;
using Rensario.ExternalGamesEngines.Common;

namespace Rgs
{
    /// <summary>
    /// Init takes the buy-in, Action one seat's action. The whole state (deck and dealer included) goes
    /// in and out as JSON in LastEngineState; CurrentRound counts 1 preflop .. 4 river, 5 results.
    /// Ticket.TotalBet is this call's debit, Ticket.TotalWinAmount its credit.
    /// </summary>
    public class NineSquarePokerEngine : IBaseAdapter
    {
        public const int Seats = EngineStateData.SEATS_IN_GAME;
        public const int Results = 5;
        public const int DealerQualifyingRank = 1;
        private static readonly int[] rowOfRound = { 1, 0, 2 };
        private readonly SideBetPayouts payouts;

        public NineSquarePokerEngine(SideBetPayouts payouts)
        {
            this.payouts = payouts;
        }

        public BaseOutputModel Init(InputModel input)
        {
            ClientExtraData extra = JsonConvert.DeserializeObject<ClientExtraData>(input.ExtraData);
            int cardsInSeat = Math.Clamp(extra.CardsInSeat, 3, 7);
            EngineStateData state = new EngineStateData
            {
                BuyInPerSeat = extra.PlacedAnteBets.Concat(new decimal[Seats]).Take(Seats).ToArray(),
                BetPerHand = new decimal[Seats],
                BlindMultipliers = new decimal[Seats],
                SeatsWinState = new[] { -1, -1, -1, -1 },
                SideBets = extra.SideBets ?? new SideBetData[0],
                Deck = Shuffled(extra.CheatCode),
                Table = new Table(),
                CurrentRound = 1
            };
            for (int i = 0; i < Seats; i++)
            {
                state.PlayerHands[i] = new omahaPlayer { Cards = Deal(state.Deck, cardsInSeat) };
            }
            state.Dealer = new omahaPlayer { Cards = Deal(state.Deck, cardsInSeat) };
            state.BetsQueue = BoughtSeats(state);
            Rate(state);

            List<SideBetResponse> responses = new List<SideBetResponse>();
            decimal win = Settle(state, SideBetsId.TwoBet, responses) + Settle(state, SideBetsId.ThreeBet, responses);
            decimal bet = 2 * state.BuyInPerSeat.Sum() + state.SideBets.Sum(s => s.Bets?.Sum() ?? 0);
            return Output(input, state, bet, win, responses);
        }

        public BaseOutputModel Action(InputModel input)
        {
            EngineStateData state = JsonConvert.DeserializeObject<EngineStateData>(input.LastEngineState);
            ClientExtraData extra = JsonConvert.DeserializeObject<ClientExtraData>(input.ExtraData);
            int seat = state.BetsQueue.Dequeue();
            // A play bet is the seat's ante; no bet in the river on a seat with no play bet is a fold.
            decimal bet = extra.IsBetAction ? state.BuyInPerSeat[seat] : 0;
            state.BetPerHand[seat] += bet;

            decimal win = 0;
            List<SideBetResponse> responses = new List<SideBetResponse>();
            if (state.BetsQueue.Count == 0 && ++state.CurrentRound < Results)
            {
                for (int j = 0; j < Table.COMMUNITY_CARDS_IN_ROW; j++)
                {
                    state.Table.communityCards[rowOfRound[state.CurrentRound - 2], j] = state.Deck.DealCard();
                }
                state.BetsQueue = BoughtSeats(state);
                Rate(state);
            }
            else if (state.CurrentRound == Results)
            {
                win = Showdown(state) + Settle(state, SideBetsId.ThreeCardCombo, responses)
                    + Settle(state, SideBetsId.NineCardComboBet, responses);
            }
            return Output(input, state, bet, win, responses);
        }

        private static Deck Shuffled(string cheatCode)
        {
            Deck deck = new Deck();
            deck.cards = "HDCS".SelectMany(shape => Enumerable.Range(2, 13).Select(number => new Card(number, shape))).ToList();
            Random random = string.IsNullOrEmpty(cheatCode) ? new Random() : new Random(Seed(cheatCode));
            for (int i = deck.cards.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                (deck.cards[i], deck.cards[j]) = (deck.cards[j], deck.cards[i]);
            }
            return deck;
        }

        /// <summary>
        /// The cheat code as an int, else a stable hash of its text.
        /// </summary>
        private static int Seed(string cheatCode)
        {
            if (int.TryParse(cheatCode, out int seed))
            {
                return seed;
            }
            return cheatCode.Aggregate(17, (hash, c) => unchecked(hash * 31 + c));
        }

        private static Card[] Deal(Deck deck, int amount)
        {
            return Enumerable.Range(0, amount).Select(_ => deck.DealCard()).ToArray();
        }

        private static Queue<int> BoughtSeats(EngineStateData state)
        {
            return new Queue<int>(Enumerable.Range(0, Seats).Where(i => state.BuyInPerSeat[i] != 0));
        }

        private static PokerHand Rate(omahaPlayer player, Table table)
        {
            PokerHand hand = PokerHands.Omaha(player.Cards, table.GetAllCards());
            player.Hand = hand.Cards;
            player.HandNum = hand.Rank;
            player.BestHandStr = hand.Name;
            return hand;
        }

        private static void Rate(EngineStateData state)
        {
            foreach (omahaPlayer player in state.PlayerHands)
            {
                Rate(player, state.Table);
            }
        }

        /// <summary>
        /// Sets SeatsWinState (0 win, 1 loss, 2 push, -1 out), BlindMultipliers and the dealer's hand;
        /// returns the credit: win 2·bet + 2·ante + (flush or better ? m·ante : ante), push bet + 2·ante.
        /// </summary>
        private decimal Showdown(EngineStateData state)
        {
            PokerHand dealer = Rate(state.Dealer, state.Table);
            bool qualified = state.IsDealerQualified = dealer.Rank >= DealerQualifyingRank;
            decimal credit = 0;
            for (int i = 0; i < Seats; i++)
            {
                PokerHand hand = Rate(state.PlayerHands[i], state.Table);
                decimal ante = state.BuyInPerSeat[i], bet = state.BetPerHand[i];
                int versus = hand.Score.CompareTo(dealer.Score);
                int result = ante == 0 ? -1
                    : bet == 0 ? (qualified ? 1 : -1)
                    : versus > 0 ? 0
                    : versus == 0 || !qualified ? 2 : 1;
                decimal blind = hand.Rank < 5 ? 1 : payouts.Multiplier(qualified ? "BlindQualified" : "BlindNotQualified", hand.Name);
                state.SeatsWinState[i] = result;
                state.BlindMultipliers[i] = result == 0 ? blind : result == 2 ? 1 : 0;
                credit += result == 0 ? 2 * bet + 2 * ante + blind * ante : result == 2 ? bet + 2 * ante : 0;
            }
            return credit;
        }

        /// <summary>
        /// Pays one side bet by the payout table; adds its WinData (one per position, null where
        /// nothing is staked) to responses and returns the credit.
        /// </summary>
        private decimal Settle(EngineStateData state, SideBetsId id, List<SideBetResponse> responses)
        {
            decimal[] stakes = state.SideBets.FirstOrDefault(s => s.BetId == id)?.Bets;
            if (stakes == null || stakes.All(s => s == 0))
            {
                return 0;
            }
            SideBetWinData[] winData = new SideBetWinData[stakes.Length];
            for (int i = 0; i < stakes.Length; i++)
            {
                if (stakes[i] == 0)
                {
                    continue;
                }
                Card[] cards = id == SideBetsId.TwoBet ? state.PlayerHands[i].Cards.Take(2).ToArray()
                    : id == SideBetsId.ThreeBet ? state.PlayerHands[i].Cards.Take(3).ToArray()
                    : id == SideBetsId.ThreeCardCombo ? Line(state.Table, i)
                    : state.Table.GetAllCards().ToArray();
                PokerHand hand = cards.Length > 5 ? PokerHands.Best(PokerHands.Choose(cards, 5)) : PokerHands.Evaluate(cards);
                winData[i] = new SideBetWinData
                {
                    Win = stakes[i] * payouts.Multiplier(id.ToString(), hand.Name),
                    WinningsCards = hand.Cards.Take(hand.Made).ToArray(),
                    Cards = cards,
                    SideBetWinText = hand.Name
                };
            }
            responses.Add(new SideBetResponse { BetId = id, WinData = winData });
            return winData.Sum(w => w?.Win ?? 0);
        }

        /// <summary>
        /// The grid's lines: rows 0..2, columns 3..5, diagonals 6 and 7.
        /// </summary>
        private static Card[] Line(Table table, int line)
        {
            Card[,] grid = table.communityCards;
            return Enumerable.Range(0, 3).Select(k => line < 3 ? grid[line, k]
                : line < 6 ? grid[k, line - 3]
                : line == 6 ? grid[k, k] : grid[k, 2 - k]).ToArray();
        }

        private static NineSquarePokerOutput Output(InputModel input, EngineStateData state, decimal bet, decimal win, List<SideBetResponse> responses)
        {
            ReturnedExtraData extra = new ReturnedExtraData { SideBetsResponses = responses.Count > 0 ? responses.ToArray() : null };
            return new NineSquarePokerOutput
            {
                Ticket = new NineSquarePokerTicket { TotalBet = bet, TotalWinAmount = win, IsRoundEnded = state.CurrentRound == Results },
                Input = new NineSquarePokerInput
                {
                    Stake = input.Stake,
                    PossibleStakes = input.PossibleStakes,
                    EngineInput = "",
                    ExtraData = JsonConvert.SerializeObject(extra)
                },
                State = new EngineState { LastEngineState = JsonConvert.SerializeObject(state) }
            };
        }
    }
}
