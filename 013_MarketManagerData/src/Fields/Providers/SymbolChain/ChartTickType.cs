/*
 * Chart tick flags; Yield is the only bit.
 */
using System;

namespace MarketManager.Data.Fields.Providers.SymbolChain
{
    [Flags]
    public enum ChartTickType
    {
        Default = 0,

        Yield = 1,
    }
}
