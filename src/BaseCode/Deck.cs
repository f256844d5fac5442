using Rensario.GamesEngine.Common.Logic.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseCode
{
    /// <summary>
    /// Class that represents a deck of cards
    /// </summary>
    public class Deck
    {
        public List<Card> cards = new List<Card>(); // New empty collection of cards

        /// <summary>
        /// `new Deck()` binds to this overload rather than to the one with the optional argument,
        /// so it yields an empty deck.
        /// </summary>
        public Deck()
        {
           
        }

        /// <summary>
        /// Constructor of Deck
        /// </summary>
        public Deck(bool GenerateNewDeck = false)
        {
            // Only a true argument builds cards; false leaves the list empty.
            if (!GenerateNewDeck) { return; }

            List<Card> deckStart = new List<Card>();
            char[] shapes = new char[] { 'H', 'D', 'C', 'S' }; // All possible shapes in an array
            for (int shapeIndex = 0; shapeIndex < 4; shapeIndex++) // loop for shapes
            {
                // Numbers run from 2 to 14 in each suit: 13 cards × 4 suits = 52 cards.
                for (int cardLoop = 2; cardLoop < 15; cardLoop++) // Loop for the cards of the shapes
                {
                    deckStart.Add(new Card(cardLoop, shapes[shapeIndex]));
                }
            }

            // Draws 30 of the 52 cards without replacement, kept in the order drawn. The other 22
            // are dropped.
            for (int i = 0; i < 30; i++)
            {
                Int32 attempts = 15;
                Int32 attempt = 0;
                Boolean success = false;
                int randomCardNum = -1;
                // Retries up to 15 times when the random generator throws.
                while (attempt < attempts && !success)
                {
                    try
                    {
                        randomCardNum = RandomGenerator.RandomNumber(0, deckStart.Count - 1);
                        success = true;
                    }
                    catch (Exception ex)
                    {
                        attempt++;
                    }
                }

                cards.Add(deckStart[randomCardNum]);
                // Removing the drawn card stops later draws from repeating it.
                deckStart.RemoveAt(randomCardNum);


            }
        }

        /// <summary>
        /// Gets random cards from the deck.
        /// </summary>
        /// <param name="amount">
        /// the amount of cards to return
        /// </param>
        /// <returns></returns>
        public Card[] GetRandomCards(int amount)
        {
            // Picks cards without removing them. amount must not exceed the number of cards in the
            // deck, or the retry loop never ends. Duplicates are detected by instance.
            Card[] result = new Card[amount];

            Dictionary<Card, int> duplicateCheck = new Dictionary<Card, int>();

            for (int i = 0; i < result.Length; i++)
            {
                Card temp = cards[RandomGenerator.RandomNumber(0, cards.Count - 1)];

                while (duplicateCheck.ContainsKey(temp))
                {
                    temp = cards[RandomGenerator.RandomNumber(0, cards.Count - 1)];
                }

                duplicateCheck.Add(temp, 0);

                result[i] = temp;
            }

            return result;
        }



        /// <summary>
        /// Ovveride of ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string lst = "";
            foreach (Card card in cards)
            {
                lst += card.ToString() + "\n";
            }
            return lst;
        }

        /// <summary>
        /// This function returns a card from top of the deck, and deletes it from the
        /// deck.
        /// </summary>
        /// <returns>Card</returns>
        public Card DealCard()
        {
            // Takes the card at the front of the list. An empty deck throws
            // ArgumentOutOfRangeException.
            Card card = cards[0];
            cards.RemoveAt(0);
            return card;
        }
    }
}
