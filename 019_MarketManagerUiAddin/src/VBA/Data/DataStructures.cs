/*
 * Defines COM-visible result containers that hand VBA callers lists of instruments, term/value
 * pairs, daily open, high, low, close and volume rows, and intraday trade, bid and ask series.
 * Each constructor allocates same-length parallel arrays from the count it receives, so position i
 * in every array of a group describes one entry. The fixed GUIDs and AutoDual class interfaces fix
 * what VBA binds to, so renaming, reordering or retyping members changes the interface those
 * callers see.
 */
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.VBA.Data
{
    [Guid("FD397346-6330-4721-A000-FA7519DC80B9"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class IndexCompositionData
    {
        /// <summary>
        /// Count is set only here; assigning a new Instruments array later does not update it, so
        /// callers keep the two in step.
        /// </summary>
        public IndexCompositionData(int count)
        {
            Count = count;
            Instruments = new string[count];
        }
        public int Count { get; set; }
        public string[] Instruments { get; set; }
    }

    [Guid("13DD064B-1855-4e56-A13F-B4001D8F1853"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class YieldStructureData
    {
        /// <summary>
        /// Terms[i] pairs with Values[i]; both arrays get length count.
        /// </summary>
        public YieldStructureData(int count)
        {
            this.Count = count;
            this.Terms = new string[count];
            this.Values = new double[count];
        }
        public int Count { get; set; }
        public string[] Terms { get; set; }
        public double[] Values { get; set; }
    }

    [Guid("E0C323BD-D8C3-47cc-BDE5-612193717E12"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HistoryData
    {
        /// <summary>
        /// Allocates the six per-day arrays; From, To and Instrument are left for the caller to
        /// set, and the price column keeps the lowercase name close under which it is exposed.
        /// </summary>
        public HistoryData(int count)
        {
            this.TradeDate = new DateTime[count];
            this.Open = new double[count];
            this.High = new double[count];
            this.Low = new double[count];
            this.close = new double[count];
            this.Volume = new double[count];
            this.Count = count;
        }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string Instrument { get; set; }
        public int Count { get; set; }
        public DateTime[] TradeDate { get; set; }
        public double[] Open { get; set; }
        public double[] High { get; set; }
        public double[] Low { get; set; }
        public double[] close { get; set; }
        public double[] Volume { get; set; }
    }

    [Guid("2E6EEC3A-4428-44d1-A48C-5F0ACBB04E47"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class IntradayData
    {
        /// <summary>
        /// The trade, bid and ask series are sized independently, and within a series the times,
        /// last, volume, high and low arrays share one length. For example, IntradayData(10, 0, 3)
        /// gives ten trade rows, empty bid arrays and three ask rows.
        /// </summary>
        public IntradayData(int tradeCount, int bidCount, int askCount)
        {
            TradeCount = tradeCount;
            TradeTimes = new DateTime[tradeCount];
            TradeLast = new double[tradeCount];
            TradeVolume = new double[tradeCount];
            TradeHigh = new bool[tradeCount];
            TradeLow = new bool[tradeCount];

            BidCount = bidCount;
            BidTimes = new DateTime[bidCount];
            BidLast = new double[bidCount];
            BidVolume = new double[bidCount];
            BidHigh = new bool[bidCount];
            BidLow = new bool[bidCount];

            AskCount = askCount;
            AskTimes = new DateTime[askCount];
            AskLast = new double[askCount];
            AskVolume = new double[askCount];
            AskHigh = new bool[askCount];
            AskLow = new bool[askCount];

        }

        public string Instrument { get; set; }
        public int TradeCount { get; set; }
        public DateTime[] TradeTimes { get; set; }
        public double[] TradeLast { get; set; }
        public double[] TradeVolume { get; set; }
        public bool[] TradeHigh { get; set; }
        public bool[] TradeLow { get; set; }

        public int BidCount { get; set; }
        public DateTime[] BidTimes { get; set; }
        public double[] BidLast { get; set; }
        public double[] BidVolume { get; set; }
        public bool[] BidHigh { get; set; }
        public bool[] BidLow { get; set; }

        public int AskCount { get; set; }
        public DateTime[] AskTimes { get; set; }
        public double[] AskLast { get; set; }
        public double[] AskVolume { get; set; }
        public bool[] AskHigh { get; set; }
        public bool[] AskLow { get; set; }
    }
}
