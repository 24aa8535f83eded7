/*
 * Groups of volume information; Unknown is the default.
 */
using System;

namespace MarketManager.Data.Fields
{
    internal enum VolumeInfoGroup
    {
        Unknown,

        Total,

        Stock,

        Index,

        Currency
    }
}
