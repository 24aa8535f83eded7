/*
 * Resolves spot instruments by name, exchange and valuta, and lists the valutas for a currency on
 * an exchange.
 */
using System.Collections.Generic;

namespace MarketManager.Data.Fields
{
    public interface ISpotDict
    {
        string GetSpotInstrument(string name,
            string exchange,
            string valuta);

        List<string> GetValutaList(string currencyName,
            string exchange);
    }
}
