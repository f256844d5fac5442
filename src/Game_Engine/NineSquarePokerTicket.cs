/*
 * Round ticket that adds a financial-call flag and a client state string.
 */
using BaseCode;
using Rensario.ExternalGamesEngines.Common;
using Newtonsoft.Json;

namespace Game_Engine
{
    public class NineSquarePokerTicket : TicketModel
    {
        public bool FinancialCallRequired { get; set; }
        public string GameClientState { get; set; }
    }
}
