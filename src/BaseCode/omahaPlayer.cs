using System;
using System.Linq;

namespace BaseCode
{
    /// <summary>
    /// Class to represent an omaha player in poker.
    /// </summary>
    public class omahaPlayer
    {
        public Card[] Cards { get; set; } // The cards of the player
        public Card[] Hand { get; set; } // The cards of the players best hand of 5 cards.
        public string BestHandStr { get; set; } // The string that represents the rank of the best hand.
        public int HandNum { get; set; } // The ranking number of the best hand.
        public Deck Deck { get; set; } // The current deck that the player is playing with
        public Table Table { get; set; } // To get 2 random cards from the community pull.

        /// <summary>
        /// Allocates Cards at the requested size, plus an empty five-card Hand.
        /// </summary>
        private omahaPlayer(int amountOfCards)
        {
            Cards = new Card[amountOfCards];
            Hand = new Card[5];
            BestHandStr = "";
        }

        /// <summary>
        /// Constructor for player in omaha.
        /// </summary>
        /// <param name="deck">
        /// For the player to pull his cards from.
        /// </param>
        /// <param name="amountOfCards">
        /// Amount of cards to pull into the players hand.
        /// </param>
        public omahaPlayer(Deck deck, int amountOfCards, Table table) : this(amountOfCards)
        {
            // Deals from the shared deck, so this player's cards are gone from it for any player
            // created later.
            Deck = deck;
            for (int i = 0; i < amountOfCards; i++)
            {
                Cards[i] = deck.DealCard();
            }
            this.Table = table;
        }

        /// <summary>
        /// Leaves Cards, Hand and BestHandStr null.
        /// </summary>
        public omahaPlayer() { }




        /// <summary>
        /// Contructor to create a deterministic round with a specific hand.
        /// </summary>
        /// <param name="amountOfCards">Amount of cards in the players hand.</param>
        /// <param name="table">Community cards of the round.</param>
        /// <param name="playerCards">The hand of cards the player will have</param>
        /// <exception cref="Exception"></exception>
        public omahaPlayer(int amountOfCards, Table table, params Card[] playerCards) : this(amountOfCards)
        {
            // The player must get at most five cards, and exactly amountOfCards of them; otherwise
            // this throws.
            if (playerCards.Length > 5)
            {
                throw new Exception("Player cards must be under 5");
            }
            if (playerCards.Length != Cards.Length)
            {
                throw new Exception("Too many or few cards dealt to player");
            }
            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i] = playerCards[i];
            }
            this.Table = table;
        }

        public void GetBestHandNew()
        {
            Card[] bestPokerHand = new Card[5]
            {   null,
                null,
                null,
                null,
                null
            };

            for (int i = 0; i < Cards.Length - 1; i++)
            {
                for (int j = i + 1; j < Cards.Length; j++)
                {
                    Card[] playerBestCards = new Card[5]
                    {   Cards[i],
                        Cards[j],
                        null,
                        null,
                        null
                    };
                }
            }
        }


    }
}
