/*
 * Calculation modes, and correlation request options as bit flags, for example
 * Percentage|Dividends = 3.
 */
using System;

namespace MarketManager.Data.Fields
{
    internal enum CalcMode
    {
        Single,

        Two,

        Three,

        None
    }

    [Flags]
    internal enum CorrelationRequestMode
    {
        Default = 0,

        Percentage = 1,

        Dividends = 2,

        Factors = 4
    }
}
