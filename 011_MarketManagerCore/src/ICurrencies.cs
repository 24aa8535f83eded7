/*
 * Contract for looking up a currency by name, exchange, preferred base and valuta, or all by name,
 * plus conversion factors.
 */
using MarketManager.Core.Util.Net;
using MarketManager.Core.Util.Text;

namespace MarketManager.Core
{
    public interface ICurrencies
    {
        ICurrency this[string name, string exchange, string preferredBase, string valuta] { get; }

        CurrencyFactors Factors { get; }

        ICurrency[] GetCurrencies(string name);
    }
}
