/*
 * Valuta key, instrument and settable valuta date.
 */
using System;

namespace MarketManager.Data.Fields
{
    public interface IHandleValutaRequest
    {
        String ValutaKey { get; }

        String ValutaInstrument { get; }

        DateTime Valuta { get; set; }
    }
}
