using System;
using System.Collections.Generic;
using Rensario.GamesEngine.Common.Logic.Helpers;

namespace BaseCode
{
    /// <summary>
    /// This class is used to emit or handle event about bet(s) placed during game
    /// by default, for Texas Holdem only, it covers both Play and Ante
    /// </summary>
    public class BetAction : EventArgs
    {
        /// <summary>
        /// Specifies the type of bet (ANTE or PLAY)
        /// </summary>
        public BetType BetType { get; set; }

        /// <summary>
        /// Amount of the bet placed
        /// </summary>
        public decimal BetAmount { get; set; }

        /// <summary>
        /// Specifies the index of hand of bet placed, from 0 to 3
        /// all bets placed on wager section will have same bet index
        /// bet index is -1 if bet is all placed on other hand or is ANTE bet
        /// </summary>
        public int BetIndex { get; set; }

        /// <summary>
        /// true if the bet is made on all hands
        /// there is no guarantee for the value of 'BetIndex' when this is set to true
        /// </summary>
        public bool BetAll { get; set; }

        /// <summary>
        /// The values are stored as given. The index is not checked against the 0 to 3 range.
        /// </summary>
        public BetAction(BetType betType, decimal betAmount, int betIndex, bool betAll = false)
        {
            BetType = betType;
            BetAmount = betAmount;
            BetIndex = betIndex;
            BetAll = betAll;
        }
    }

    /// <summary>
    /// This class is used to emit or handle event when player want to place the same bet on other available hands
    /// </summary>
    public class BetAllAction : BetAction
    {
        /// <summary>
        /// a list of all the index of hand
        /// bet index is 0, 1, 2 or 3
        /// all bets placed on wager section will have same bet index
        /// </summary>
        public List<int> BetIndexes { get; private set; } = new();

        /// <summary>
        /// For this type BetIndex is always -1 and BetAll is always true. The target hands are only
        /// in BetIndexes.
        /// </summary>
        public BetAllAction(BetType betType, decimal betAmount, List<int> betIndexes) : base(betType, betAmount, -1, true)
        {
            BetIndexes = betIndexes.DeepClone();
        }
    }
}
