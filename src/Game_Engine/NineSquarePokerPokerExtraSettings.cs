/*
 * Extra engine settings: bet level limits and a debug flag.
 */
using BaseCode;

namespace Game_Engine
{
    public class NineSquarePokerPokerExtraSettings
    {
        public NineSquarePokerPokerBetSetting PokerBetLevelLimits { get; set; }
        public bool Debug { get; set; }
    }
}
