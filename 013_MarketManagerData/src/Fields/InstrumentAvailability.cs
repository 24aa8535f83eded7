/*
 * Tri-state instrument availability, Unknown by default.
 */
using Raldator.Analytics.Indicators;

namespace MarketManager.Data.Fields
{
    internal enum InstrumentAvailability
    {
        Unknown = 0,

        Available = 1,

        Unavailable = 2
    }
}
