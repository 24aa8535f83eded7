/*
 * Signature of FieldProvider availability events.
 */
using System;

namespace MarketManager.Data.Fields
{
    internal delegate void AvailableProviderEventHandler(
        FieldProvider provider,
        EventArgs e);
}
