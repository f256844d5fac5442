/*
 * Runs the signal's Action first; only when OnEmotionOccured has subscribers is the signal
 * converted through SignalProcessing and the event raised.
 */
using Dealer_Api_alvitra.Data;
using System;

namespace Dealer_Api_alvitra.Core
{
    public class DealerCore : IDealyerAdapter
    {
        public event Action<DealerOutData> OnEmotionOccured;

        public void SendSingnalAction(DealerSignal signal)
        {
            signal.Action();

            OnEmotionOccured?.Invoke(SignalProcessing.SignProcessing(signal));
        }
    }
}
