/*
 * Dealer emotion ids; SignalProcessing picks one per signal, and DealerAdapter passes its integer
 * value to listeners.
 */
using System;

namespace Dealer_Api_alvitra
{
    [Flags]
    public enum EmoutionEnum
    {
        Non = 0,
        Welcoming = 1,
        SadLoses = 2,
        Ecstatic = 3,
        SadLeaves = 4,
        Idling = 5,
        TiedHand = 6,
        Surprised = 7,
        Focused = 8,
        Engaged = 9,
        Playful = 10,
        Relivied = 11,
        Confident = 12
    }
}
