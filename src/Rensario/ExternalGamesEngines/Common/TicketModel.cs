/*
 * Round ticket totals and flags; IsWin is true exactly when TotalWinAmount is positive, and
 * subclasses may override it.
 */
namespace Rensario.ExternalGamesEngines.Common
{
    public abstract class TicketModel
    {
        public virtual bool IsWin => TotalWinAmount > 0;
        public decimal TotalBet { get; set; }
        public decimal TotalWinAmount { get; set; }
        public long Id { get; set; }
        public bool IsFreeRound { get; set; }
        public bool IsRoundEnded { get; set; }
    }
}
