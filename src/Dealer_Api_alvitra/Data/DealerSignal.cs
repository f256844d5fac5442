/*
 * Dealer signal that carries a type; subclasses override the empty Action, which DealerCore runs
 * first.
 */
namespace Dealer_Api_alvitra.Data
{
    public class DealerSignal
    {
        public SignalType SignalType;

        public DealerSignal(SignalType signalType)
        {
            SignalType = signalType;
        }

        public virtual void Action()
        {
        }
    }
}
