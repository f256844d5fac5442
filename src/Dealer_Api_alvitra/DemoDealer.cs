/*
 * Builds a DealerCore and subscribes an empty handler; the core lives only in a constructor local.
 */
using Dealer_Api_alvitra.Core;
using Dealer_Api_alvitra.Data;

namespace Dealer_Api_alvitra
{
    public class DemoDealer
    {
        public DemoDealer()
        {
            DealerCore dealer = new DealerCore();
            dealer.OnEmotionOccured += EmoutionSetter;
        }

        private void EmoutionSetter(DealerOutData emoutionData)
        {
        }
    }
}
