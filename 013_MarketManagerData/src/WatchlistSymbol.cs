/*
 * Symbol subtype that accepts only ids WatchlistUtils recognises as watchlist instruments;
 * implicit conversion from string throws ArgumentException for any other non-empty id.
 */
using System;
using MarketManager.Data.Common;

namespace MarketManager.Data
{
    public class WatchlistSymbol : Symbol
    {
        public WatchlistSymbol(string id) : base(id)
        {
            if (!WatchlistUtils.IsWatchlistInstrument(id))
            {
                throw new ArgumentException("Not a Watchlist Symbol", "id");
            }
        }
        public static implicit operator string(WatchlistSymbol s)
        {
            return s.id;
        }
        public static implicit operator WatchlistSymbol(string s)
        {
            return new WatchlistSymbol(s);
        }
    }
}
