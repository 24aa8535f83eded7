/*
 * Holds a snapshot quote for one instrument. Bid, ask and last are Price objects carrying a time,
 * value and size, alongside daily change, range and volume figures. Numeric fields are nullable,
 * so an absent value stays null instead of reading as 0.
 */
using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using System;

namespace Raldator.DataCore.RequestServer.Core
{
    public class FtreffSnapQuote
    {
        /// <summary>
        /// Bid, Ask and Last start as empty Price objects rather than null, so their fields can be
        /// set directly, though every field inside them is still null.
        /// </summary>
        public FtreffSnapQuote()
        {
            Bid = new Price();
            Ask = new Price();
            Last = new Price();
        }

        public string galsatoCode { get; set; }
        public double? FirstPrice { get; set; }
        public Price Bid { get; set; }
        public Price Ask { get; set; }
        public Price Last { get; set; }
        public double? NetChangePercent { get; set; }
        public double? NetChange { get; set; }
        public double? YesterdayPrice { get; set; }
        public double? YesterdayNetChangePercent { get; set; }
        public double? YesterdayNetChange { get; set; }
        public double? Low { get; set; }
        public double? High { get; set; }
        public double? CumulativeVolumeUnit { get; set; }
        public double? CumulativeTurnOver { get; set; }
        public double? CumulativeTrades { get; set; }
        public string Trend { get; set; }
        public string DataQuality { get; set; }
        public string ExchangeCode { get; set; }
    }

    public class Price
    {
        public DateTime? Time { get; set; }
        public double? PriceValue { get; set; }
        public double? Size { get; set; }
    }
}
