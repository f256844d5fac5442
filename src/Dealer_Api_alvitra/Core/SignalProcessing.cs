/*
 * Maps a dealer signal to a new DealerOutData holding one emotion. Every SignalType except Non has
 * a case, each adding its matching emotion, for example Draw to TiedHand, FirstCardDeal to
 * Confident and PlayerLeaves to SadLeaves. Non, and any value without a case, returns the output
 * with no emotion added.
 */
using Dealer_Api_alvitra.Data;

namespace Dealer_Api_alvitra.Core
{
    public class SignalProcessing
    {
        public static DealerOutData SignProcessing(DealerSignal signal)
        {
            DealerOutData result = new DealerOutData();

            // There is no default case, so unmatched signals fall through to an empty result.
            switch (signal.SignalType)
            {
                case SignalType.PlayerJoins:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Welcoming));
                    break;

                case SignalType.PlayerLose:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.SadLoses));
                    break;

                case SignalType.PlayerWin:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Ecstatic));
                    break;

                case SignalType.PlayerLeaves:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.SadLeaves));
                    break;

                case SignalType.Idle:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Idling));
                    break;

                case SignalType.Draw:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.TiedHand));
                    break;
                case SignalType.Surprised:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Surprised));
                    break;
                // The first-card signal maps to Confident, not to an emotion with a matching name.
                case SignalType.FirstCardDeal:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Confident));
                    break;
                case SignalType.Focused:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Focused));
                    break;
                case SignalType.Relevied:
                    // Relevied signals map to the Relivied emotion.
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Relivied));
                    break;
                case SignalType.Engaged:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Engaged));
                    break;
                case SignalType.Playfoul:
                    result.AddEmoution(new DealerOutData.EmoutionData(EmoutionEnum.Playful));
                    break;
            }
            return result;
        }
    }
}
