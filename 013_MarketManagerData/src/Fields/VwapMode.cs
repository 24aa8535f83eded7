/*
 * VWAP request parts. Although marked [Flags], the values are consecutive codes, so
 * VWAP|StandardDeviation = 3 = AVG_Volume.
 */
using System;

namespace MarketManager.Data.Fields
{
    [Flags]
    public enum VwapMode
    {
        Default = 0,

        VWAP = 1,

        StandardDeviation = 2,

        AVG_Volume = 3,

        Transactions = 4,

        Volume = 5,

        TimeFrom = 6,

        TimeTo = 7,

        VolumeFrom = 8,

        VolumeTo = 9,

        PriceFrom = 10,

        PriceTo = 11,

        Status = 12
    }
}
