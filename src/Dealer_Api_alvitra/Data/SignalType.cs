/*
 * Signals sent to the dealer; SignalProcessing maps each one except Non to an emotion.
 */
namespace Dealer_Api_alvitra.Data
{
    public enum SignalType
    {
        Non,
        PlayerJoins,
        PlayerLose,
        PlayerWin,
        PlayerLeaves,
        Idle,
        Draw,
        Surprised,
        FirstCardDeal,
        Focused,
        Relevied,
        Engaged,
        Playfoul
    }
}
