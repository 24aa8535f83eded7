/*
 * Obsolete option column kinds (call, put or unspecified); any use raises a compiler warning.
 */
using System;

namespace MarketManager.Ui.Quotelist.Options
{
    [Obsolete("Benutzen Sie stattdessen das neue MultiInstrumentOptionPanel")]
    internal enum OptionColumnType
    {
        Unspecified,
        Call,
        Put
    }
}
