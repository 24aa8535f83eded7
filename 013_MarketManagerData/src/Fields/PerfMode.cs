/*
 * Performance options as bit flags, for example Percentage|Factors = 5.
 */
using System;

namespace MarketManager.Data.Fields
{
    [Flags]
    public enum PerfMode
    {
        Default = 0,

        Percentage = 1,

        Dividends = 2,

        Factors = 4
    }
}
