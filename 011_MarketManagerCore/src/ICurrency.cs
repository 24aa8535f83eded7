/*
 * Read-only view of a currency: its names, a Direct flag, instrument, numeric factor, ask/bid/last
 * strings, and a Clone that takes a factor.
 */
namespace MarketManager.Core
{
    public interface ICurrency
    {
        string Name { get; }

        string BaseCurrencyName { get; }

        bool Direct { get; }

        string Instrument { get; }

        double Factor { get; }

        string Ask { get; }

        string Bid { get; }

        string Last { get; }
        ICurrency Clone(double factor);
    }
}
