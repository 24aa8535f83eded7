using System;
using System.Collections.Generic;

namespace MarketManager.Data
{
    /// <summary>
    /// The trading hours of an instrument, one entry per trading day, as TradingHoursParameters
    /// read them from the XML interface's MSC_TradingHours block.
    /// </summary>
    public class TradingHoursSeries : List<TradingHoursSeries.TradingDay>
    {
        public TradingHoursSeries(string instrument)
        {
            Instrument = instrument;
        }

        public string Instrument { get; private set; }

        /// <summary>Opening and closing time of one trading day.</summary>
        public class TradingDay
        {
            public TradingDay(DateTime open, DateTime close)
            {
                Open = open;
                Close = close;
            }

            public DateTime Open { get; private set; }

            public DateTime Close { get; private set; }
        }
    }
}
