/*
 * Contract for a dealer core: signals go in through SendSingnalAction and emotions come back
 * through OnEmotionOccured.
 */
using System;
using Dealer_Api_alvitra.Data;
using UnityEngine;

namespace Dealer_Api_alvitra
{
    public interface IDealyerAdapter
    {

        public void SendSingnalAction(DealerSignal signal);
        public event Action<DealerOutData> OnEmotionOccured;
    }
}
