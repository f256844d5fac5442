namespace BaseCode
{
    /// <summary>
    /// Equals is not overridden, so two cards with the same number and suit are still different
    /// keys in collections.
    /// </summary>
    public class Card
    {
        public int Number { get; set; }
        public char Shape { get; set; }

        /// <summary>
        /// Constructor for the card
        /// </summary>
        /// <param name="cardNum">
        /// Card Number
        /// </param>
        /// <param name="cardShape">
        /// Shape of the card (hears, diamonds...)
        /// </param>
        public Card(int cardNum, char cardShape)
        {
            Number = cardNum;
            Shape = cardShape;
        }

        /// <summary>
        /// Gives the number, then the suit letter. For example, Card(10, 'H') gives "10H".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}", Number, Shape);
        }
    }
}
