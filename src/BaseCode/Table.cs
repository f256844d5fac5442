/*
 * Holds a round's community cards in a 3 by 3 grid and reads them out by row or as a whole.
 * GetTopCards, GetMiddleCards and GetBottomCards return rows 0, 1 and 2 from left to right, null
 * slots included, while GetAllCards walks the rows in order and skips empty slots.
 */
using Rensario.GamesEngine.Common.Logic.Helpers;
using System.Collections.Generic;

namespace BaseCode
{
    /// <summary>
    /// Class to represent the community cards that all players can access 
    /// and use as their own.
    /// </summary>
    public class Table
    {
        public const int COMMUNITY_CARDS_IN_ROW = 3;
        public const int COMMUNITY_CARDS_IN_COLOUMN = 3;
        /// <summary>
        /// Indexed [row, column]; the constructor leaves every slot null until cards are placed.
        /// </summary>
        public Card[,] communityCards; // The community cards

        /// <summary>
        /// Contructor for the table of community cards.
        /// </summary>
        public Table()
        {
            communityCards = new Card[COMMUNITY_CARDS_IN_ROW, COMMUNITY_CARDS_IN_COLOUMN];
        }

        public List<Card> GetMiddleCards()
        {
            List<Card> list = new List<Card>();
            // Loops over the column count, so each row list has three entries; for example, row 1
            // yields [1,0], [1,1], [1,2].
            for (int j = 0; j < this.communityCards.GetLength(1); j++)
            {
                list.Add(this.communityCards[1, j]);
            }
            return list;
        }

        public List<Card> GetTopCards()
        {
            List<Card> list = new List<Card>();
            for (int j = 0; j < this.communityCards.GetLength(1); j++)
            {
                list.Add(this.communityCards[0, j]);
            }
            return list;
        }

        public List<Card> GetBottomCards()
        {
            List<Card> list = new List<Card>();
            for (int j = 0; j < this.communityCards.GetLength(1); j++)
            {
                list.Add(this.communityCards[2, j]);
            }
            return list;
        }

        public List<Card> GetAllCards()
        {
            List<Card> list = new List<Card>();
            for (int i = 0; i < this.communityCards.GetLength(0); i++)
            {
                for (int j = 0; j < this.communityCards.GetLength(1); j++)
                {
                    if (this.communityCards[i, j] != null)
                    {
                        list.Add(this.communityCards[i, j]);
                    }
                }
            }
            return list;
        }

        public override string ToString()
        {
            string lst = "";
            for (int i = 0; i < communityCards.GetLength(0); i++)
            {
                for (int j = 0; j < communityCards.GetLength(1); j++)
                {
                    // Unlike GetAllCards, this does not skip nulls, so an unfilled slot throws a
                    // NullReferenceException; cards are joined with no separator, e.g. 10 of 'H'
                    // then 2 of 'S' gives "10H2S".
                    lst += communityCards[i, j].ToString();
                }
            }
            return lst;
        }

    }
}
