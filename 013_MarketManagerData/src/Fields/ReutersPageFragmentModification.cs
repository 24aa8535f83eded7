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

        Ask = 8,

        // What the Reuters page (028) asks of a dragged fragment: Shift keeps the default column
        // width, Ctrl removes the hyperlink.
        KeepDefaultColumnWidth = 16,

        RemoveHyperlink = 32
    }
}
