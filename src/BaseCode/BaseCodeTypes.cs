/*
 * Enumerations for bet kinds, numbered from one, and for the two financial modes.
 */
namespace BaseCode
{
    public enum BetType
    {
        ANTE = 1,
        TWO_BET = 2,
        THREE_BET = 3,
        THREE_CARD_COMBO = 4,
        NINE_CARD_COMBO = 5
    }

    public enum FinancialModes
    {
        Wallet,
        Ecommerce
    }
}
