/*
 * Builds the matching chain type for a symbol: a Watchlist when WatchlistUtils recognizes the
 * symbol, otherwise a Chain when ChainUtils does, otherwise null.
 */
using System;

namespace MarketManager.Data.Chains
{
    public static class ChainFactory
    {
        public static bool TryCreate(DataContext dataContext, string symbol, out IChainBase value)
        {
            // Exceptions from Create are not caught, so this still throws on a null context or a
            // null or empty symbol. It returns false only for a symbol that neither type
            // recognizes.
            value = Create(dataContext, symbol);
            return value != null;
        }

        public static IChainBase Create(DataContext dataContext, string symbol)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException("dataContext");
            }

            if (String.IsNullOrEmpty(symbol))
            {
                throw new ArgumentNullException("symbol");
            }

            // Checked first, so a symbol that both utilities accept becomes a Watchlist.
            if (WatchlistUtils.IsWatchlistInstrument(symbol))
            {
                return new Watchlist(dataContext, symbol);
            }
            else if (ChainUtils.IsChainInstrument(symbol))
            {
                return new Chain(dataContext, symbol);
            }

            return null;
        }
    }
}
