/*
 * Plain data carriers for side bets: the amounts placed per bet id go out in SideBetData, and
 * results come back as a SideBetResponse holding SideBetWinData win records.
 */
using BaseCode;

namespace Assets.Scripts.Data_Containers.Game_Engine_Data
{
    public class SideBetData
    {
        public SideBetsId BetId { get; set; }
        public decimal[] Bets { get; set; }
    }

    public class SideBetResponse
    {
        public SideBetsId BetId { get; set; }
        public SideBetWinData[] WinData { get; set; }
    }

    public class SideBetWinData
    {
        public decimal Win { get; set; }
        public Card[] WinningsCards { get; set; }
        public Card[] Cards { get; set; }
        public string SideBetWinText { get; set; }
    }
}
