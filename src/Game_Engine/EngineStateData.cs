/*
 * Round state for four seats: per-seat amounts, hands, dealer, deck, table, side bets and
 * settings; BuildQueue lists the seats still waiting for a bet.
 */
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using BaseCode;
using System.Collections.Generic;

namespace Game_Engine
{
    public class EngineStateData
    {
        public const int SEATS_IN_GAME = 4;

        public decimal[] BetPerHand { get; set; }
        public decimal[] BlindMultipliers { get; set; }
        public decimal[] BuyInPerSeat { get; set; }
        public decimal[] FourCardBonusBets { get; set; }
        public decimal[] ThreeCardBonusBets { get; set; }
        public Queue<int> BetsQueue { get; set; }
        /// <summary>
        /// Each slot starts null; only the array itself is created.
        /// </summary>
        public omahaPlayer[] PlayerHands { get; set; } = new omahaPlayer[SEATS_IN_GAME];
        public omahaPlayer Dealer { get; set; } = new omahaPlayer();
        public Deck Deck { get; set; }
        public Table Table { get; set; }
        public SideBetData[] SideBets { get; set; }
        public NineSquarePokerPokerExtraSettings ExtraDataSettings { get; set; }
        public NineSquarePokerPokerBetSetting PokerBetSettings { get; set; }
        public int CurrentRound { get; set; }
        public int[] SeatsWinState { get; set; }
        public bool IsDealerQualified { get; set; }

        /// <summary>
        /// Enqueues, in ascending order, each seat that has a buy-in but no hand bet: buy-ins
        /// [5,0,5,5] and bets [0,0,10,0] give 0,3. BetPerHand must be at least as long as
        /// BuyInPerSeat.
        /// </summary>
        public void BuildQueue()
        {
            Queue<int> queue = new Queue<int>();

            for (int i = 0; i < BuyInPerSeat.Length; i++)
            {
                if (BetPerHand[i] == 0 && BuyInPerSeat[i] != 0)
                {
                    queue.Enqueue(i);
                }
            }
            BetsQueue = queue;
        }
    }
}
