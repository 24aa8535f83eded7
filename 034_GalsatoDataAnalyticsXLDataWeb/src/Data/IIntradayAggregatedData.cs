/*
 * A read-only COM contract for one instrument's aggregated intraday data over a date range.
 */
using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Helper;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [Guid("0C1FF14B-4BE5-49EF-AC9A-5B3B55EC6EC7")]
    [ComVisible(true)]
    public interface IIntradayAggregatedData
    {
        DateTime DateFrom { get; }
        DateTime DateTo { get; }
        string Instrument { get; }

        /// <summary>
        /// One candle each for trades, bids and asks, matching the three CandleType values.
        /// </summary>
        ICandle HistoricCandleTrade { get; }
        ICandle HistoricCandleBid { get; }
        ICandle HistoricCandleAsk { get; }
    }
}
