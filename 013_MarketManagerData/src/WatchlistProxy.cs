using System.Collections.Generic;
using Galsato.Middleware.DataModel.Navigator;

namespace MarketManager.Data
{
    /// <summary>
    /// Abbild einer Watchlist bzw. User-Watchlist.
    /// Über die zur Watchlist geordneten Instrumente kann dann die vollständige Watchlist zusammengebaut werden.
    /// </summary>
    public struct WatchlistProxy
    {
        /// <summary>
        /// The struct is read-only after construction; a default instance has null Symbol, Name and
        /// GalsatoCodes, unlike the null-watchlist case.
        /// </summary>
        public string Symbol { get; }
        public string Name { get; }
        public IList<string> GalsatoCodes { get; }
        public int Position { get; }

        public WatchlistProxy(int id, string name, IList<string> galsatoCodes, int position)
        {
            Symbol = WatchlistUtils.GetWatchlistSymbol(id);
            Name = name;
            GalsatoCodes = galsatoCodes;
            Position = position;
        }

        /// <summary>
        /// Erstellt anhand der übergebenen originären Watchlist WatchlistProxy-Objekt.
        /// Ziel ist Dbunabhängiger Umgang mit der WatchListe im gesamten Data Layer.
        /// </summary>
        /// <param name="watchlist">ursprüngliche WatchList</param>
        public WatchlistProxy(WatchList watchlist)
        {
            // A null source gives an empty proxy with an empty symbol and list instead of failing,
            // so callers must treat an empty Symbol as no watchlist.
            if (watchlist == null)
            {
                Symbol = string.Empty;
                Name = string.Empty;
                GalsatoCodes = new List<string>();
                Position = 0;
            }
            else
            {
                Symbol = WatchlistUtils.GetWatchlistSymbol(watchlist.Id);
                Name = watchlist.Name;
                // The source list reference is kept, not copied, so later changes to the
                // watchlist's codes show through this proxy.
                GalsatoCodes = watchlist.GalsatoCodes;
                Position = watchlist.Position;
            }
        }
    }
}
