/*
 * Declares a COM-visible candle: one period's open, high, low, close and volume on a date, tagged
 * by the kind of price.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [ComVisible(true)]
    public enum CandleType
    {
        /// <summary>
        /// Trade is set to 0, so Bid and Ask take 1 and 2, the numbers COM clients see.
        /// </summary>
        Trade = 0,
        Bid,
        Ask
    }

    [Guid("7BBA698A-4B23-4A3F-A5C5-4CB6D7A48B78")]
    [ComVisible(true)]
    public interface ICandle
    {
        DateTime TradeDate { get; set; }
        double Open { get; set; }
        double High { get; set; }
        double Low { get; set; }
        double Close { get; set; }
        double Volume { get; set; }
        CandleType CandleType { get; set; }
    }
}
