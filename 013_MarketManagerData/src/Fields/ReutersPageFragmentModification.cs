using System;

namespace MarketManager.Data.Fields
{
    [Flags]
    public enum ReutersPageFragmentModification
    {
        None = 0,

        DotToComma = 1,

        CommaToDot = 2,

        Bid = 4,

        Ask = 8
    }
}
