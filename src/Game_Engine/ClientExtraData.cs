/*
 * Extra round data from the client: placed ante amounts, action flags, a cheat code, a card count
 * and side bets.
 */
using Assets.Scripts.Data_Containers.Game_Engine_Data;
using System;

namespace Game_Engine
{
    public class ClientExtraData : EventArgs
    {
        public decimal[] PlacedAnteBets { get; set; }
        public bool IsBetAction { get; set; }
        public bool Bet4X { get; set; }
        public string CheatCode { get; set; }
        public int CardsInSeat { get; set; }
        public SideBetData[] SideBets { get; set; }
    }
}
