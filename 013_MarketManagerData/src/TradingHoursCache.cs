/*
 * Keeps one trading-hours series per instrument, valid only for the local calendar day it was
 * stored on; an entry from an earlier day acts as missing. Cache stores a series under its own
 * instrument name and asks the DataContext for that instrument's primary instrument. When
 * PrimaryInstrumentCallback runs, the entry moves to the primary name. All dictionary access goes
 * through lockObject, and the nested IsCached call inside Cache works because C# locks are
 * re-entrant on the same thread.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data
{
    class TradingHoursCache
    {
        /// <summary>
        /// Pairs a series with the local date it was cached, which IsUpToDate compares against
        /// DateTime.Today.
        /// </summary>
        struct DatedTradingHoursSeries
        {
            public DateTime dayOfCall;

            public TradingHoursSeries tradingHoursSeries;

            public DatedTradingHoursSeries(DateTime dayOfCall, TradingHoursSeries tradingHoursSeries)
            {
                this.dayOfCall = dayOfCall;
                this.tradingHoursSeries = tradingHoursSeries;
            }
        }

        private DataContext dataContext;

        private object lockObject = new object();

        private Dictionary<string, DatedTradingHoursSeries> innerDictionary = new Dictionary<string, DatedTradingHoursSeries>();

        public TradingHoursCache(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public TradingHoursSeries this[string instrument]
        {
            get
            {
                lock (lockObject)
                {
                    // Returns null both for unknown instruments and for series cached on an
                    // earlier day.
                    if (innerDictionary.ContainsKey(instrument) && IsUpToDate(instrument))
                    {
                        return innerDictionary[instrument].tradingHoursSeries;
                    }
                    return null;
                }
            }
        }

        public bool IsCached(string instrument, int numberOfDays)
        {
            lock (lockObject)
            {
                // Counts as cached only if today's series has at least numberOfDays entries; for
                // example, 30 cached days satisfy a request for 20 but not one for 50.
                return innerDictionary.ContainsKey(instrument) && IsUpToDate(instrument) && innerDictionary[instrument].tradingHoursSeries.Count >= numberOfDays;
            }
        }

        public void Cache(TradingHoursSeries tradingHours)
        {
            string instrument = tradingHours.Instrument;
            bool requestExists;
            lock (lockObject)
            {
                // If this callback runs before the entry is stored below, it finds nothing under
                // the requested name and moves nothing.
                dataContext.GetPrimaryInstrument(instrument, PrimaryInstrumentCallback, out requestExists);
                // An existing series from today is kept when it already holds at least as many
                // days as the new one; otherwise it is replaced.
                if (!IsCached(instrument, tradingHours.Count))
                {
                    if (innerDictionary.ContainsKey(instrument))
                    {
                        innerDictionary[instrument] = new DatedTradingHoursSeries(DateTime.Today, tradingHours);
                    }
                    else
                    {
                        innerDictionary.Add(instrument, new DatedTradingHoursSeries(DateTime.Today, tradingHours));
                    }
                }
            }
        }

        private void PrimaryInstrumentCallback(string requestedInstrument, string primaryInstrument)
        {
            lock (lockObject)
            {
                if (innerDictionary.ContainsKey(requestedInstrument))
                {
                    TradingHoursSeries b = innerDictionary[requestedInstrument].tradingHoursSeries;
                    innerDictionary.Remove(requestedInstrument);
                    // Replaces any entry that already exists for the primary instrument.
                    innerDictionary[primaryInstrument] = new DatedTradingHoursSeries(DateTime.Today, b);
                }
            }
        }

        private bool IsUpToDate(string instrument)
        {
            return innerDictionary.ContainsKey(instrument) && innerDictionary[instrument].dayOfCall == DateTime.Today;
        }
    }
}
