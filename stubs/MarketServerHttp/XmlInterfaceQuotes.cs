// Part of the HTTP stand-in (see HttpServer): the bids and asks that MSC_TickData's trade, bid
// and ask events (tickType TRADE_BID_ASK) carry beside the trades.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ProtoBuf;

namespace MarketServer.Http
{
    public partial class XmlInterfaceService
    {
        public class Quote
        {
            public DateTime Time;
            public decimal? Bid, Ask;
            public long BidVolume, AskVolume;
        }

        /// <summary>
        /// The quotes of timeseries/SYMBOL.quotes.csv from start to end, lines "time;bid;bid
        /// volume;ask;ask volume" (Frankfurt time; an empty side is not quoted then).
        /// </summary>
        private List<Quote> Quotes(string symbol, DateTime start, DateTime end)
        {
            string file = Path.Combine(data.Folder, "timeseries", symbol + ".quotes.csv");
            List<Quote> quotes = new List<Quote>();
            if (!File.Exists(file))
            {
                return quotes;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(';');
                if (f.Length < 5 || line.StartsWith("#"))
                {
                    continue;
                }
                Quote quote = new Quote { Time = DateTime.ParseExact(f[0], "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) };
                if (f[1].Length > 0)
                {
                    quote.Bid = decimal.Parse(f[1], CultureInfo.InvariantCulture);
                    quote.BidVolume = long.Parse(f[2], CultureInfo.InvariantCulture);
                }
                if (f[3].Length > 0)
                {
                    quote.Ask = decimal.Parse(f[3], CultureInfo.InvariantCulture);
                    quote.AskVolume = long.Parse(f[4], CultureInfo.InvariantCulture);
                }
                if (quote.Time >= start && quote.Time <= end)
                {
                    quotes.Add(quote);
                }
            }
            return quotes;
        }

        /// <summary>
        /// One event for each trade (its close and volume) and each quote (its bid and ask), in
        /// time order; each price is the difference to the last price of its kind, the exponent
        /// sent with the first of each kind. Encoded as Encode does.
        /// </summary>
        public static string EncodeTickEvents(List<DataFolder.Bar> trades, List<Quote> quotes, out int count)
        {
            const int exponent = 4;
            List<KeyValuePair<DateTime, object>> events = trades.Select(t => new KeyValuePair<DateTime, object>(t.Time, t))
                .Concat(quotes.Select(q => new KeyValuePair<DateTime, object>(q.Time, q))).OrderBy(e => e.Key).ToList();
            count = events.Count;
            using (MemoryStream raw = new MemoryStream())
            {
                long lastTime = 0;
                long? lastPrice = null, lastBid = null, lastAsk = null;
                foreach (KeyValuePair<DateTime, object> e in events)
                {
                    long time = (long)(TimeZoneInfo.ConvertTimeToUtc(e.Key, Frankfurt) - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    protobuf.TickEvent.Builder tickEvent = new protobuf.TickEvent.Builder().SetTime(time - lastTime);
                    lastTime = time;
                    DataFolder.Bar trade = e.Value as DataFolder.Bar;
                    Quote quote = e.Value as Quote;
                    if (trade != null)
                    {
                        long price = Scale(trade.Close, exponent);
                        tickEvent.SetPrice(price - (lastPrice ?? 0)).SetVolume(trade.Volume);
                        if (lastPrice == null) tickEvent.SetExponentPrice(exponent);
                        lastPrice = price;
                    }
                    if (quote != null && quote.Bid.HasValue)
                    {
                        long bid = Scale(quote.Bid.Value, exponent);
                        tickEvent.SetBidPrice(bid - (lastBid ?? 0)).SetBidVolume(quote.BidVolume);
                        if (lastBid == null) tickEvent.SetExponentBidPrice(exponent);
                        lastBid = bid;
                    }
                    if (quote != null && quote.Ask.HasValue)
                    {
                        long ask = Scale(quote.Ask.Value, exponent);
                        tickEvent.SetAskPrice(ask - (lastAsk ?? 0)).SetAskVolume(quote.AskVolume);
                        if (lastAsk == null) tickEvent.SetExponentAskPrice(exponent);
                        lastAsk = ask;
                    }
                    using (MemoryStream message = new MemoryStream())
                    {
                        Serializer.NonGeneric.Serialize(message, tickEvent.Build());
                        WriteVarint(raw, (uint)message.Length);
                        message.WriteTo(raw);
                    }
                }
                using (MemoryStream zipped = new MemoryStream())
                {
                    using (GZipStream gzip = new GZipStream(zipped, CompressionMode.Compress, true))
                    {
                        raw.WriteTo(gzip);
                    }
                    return Convert.ToBase64String(zipped.ToArray());
                }
            }
        }
    }
}
