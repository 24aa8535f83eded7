// Part of the HTTP stand-in (see HttpServer): the XML interface.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using ProtoBuf;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers a POST of "request=&lt;request XML&gt;" with a &lt;response&gt; holding one item
    /// per requested block, carrying the block's id as correlationId: finder blocks (XXX_Finder,
    /// MSC_BasicQuoteSearch) search instruments.txt, finder metadata blocks (XXX_FinderMetadata,
    /// XmlInterfaceMetadata.cs) list the values of its fields, MSC_HistoricData and MSC_TickData cut and
    /// aggregate the symbol's series, MSC_List_Constituents, MSC_Quotes, MSC_Chains and
    /// BND_YieldStructure (XmlInterfaceLists.cs) read the instruments, chains and yield curves, MSC_PageSearch
    /// (XmlInterfacePages.cs) the page files, CER_AnalogInstruments and
    /// MSC_AlternativeInstruments (XmlInterfaceRelated.cs) the instruments that one names,
    /// MSC_ProfessionalTrades (XmlInterfaceTrades.cs) an exchange's block trades, MSC_HistoricData
    /// of type VOLUME_AGGREGATION (XmlInterfaceVolumes.cs) its volumes a day, any
    /// other key gets an error.
    /// </summary>
    public partial class XmlInterfaceService
    {
        private static readonly XmlSerializer requestSerializer = new XmlSerializer(typeof(RequestType));
        private static readonly XmlSerializer responseSerializer = new XmlSerializer(typeof(ResponseType));
        private readonly DataFolder data;

        public XmlInterfaceService(DataFolder data)
        {
            this.data = data;
        }

        public Reply Answer(byte[] body)
        {
            string xml = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body))["request"];
            if (string.IsNullOrEmpty(xml))
            {
                return new Reply(400, "text/plain", Encoding.UTF8.GetBytes("No request."));
            }
            RequestType request = (RequestType)requestSerializer.Deserialize(new StringReader(xml));
            List<BlockOrError> items = new List<BlockOrError>();
            foreach (RequestedBlockType block in request.block ?? new RequestedBlockType[0])
            {
                items.Add(AnswerBlock(block));
            }
            using (MemoryStream stream = new MemoryStream())
            {
                responseSerializer.Serialize(stream, new ResponseType { data = items.ToArray() });
                return new Reply(200, "text/xml; charset=utf-8", stream.ToArray());
            }
        }

        private BlockOrError AnswerBlock(RequestedBlockType block)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (RequestedBlockTypeParameter parameter in block.parameter ?? new RequestedBlockTypeParameter[0])
            {
                parameters[parameter.key] = parameter.value;
            }
            try
            {
                BlockType answer = null;
                if (block.key == "MSC_BasicQuoteSearch")
                {
                    answer = BasicQuoteSearch(Get(parameters, "searchstring"), parameters, (block.parameter ?? new RequestedBlockTypeParameter[0]).Where(p => p.key == "countType").Select(p => p.value).ToList());
                }
                else if (block.key == "MSC_InstrumentSuggestion")
                {
                    answer = InstrumentSuggestion(Get(parameters, "query"), Get(parameters, "limit"));
                }
                else if (block.key == "MSC_HistoricData" && Get(parameters, "type") == "VOLUME_AGGREGATION")
                {
                    answer = VolumeAggregation(Get(parameters, "symbol"));
                }
                else if (block.key == "MSC_HistoricData" || block.key == "MSC_TickData")
                {
                    answer = TimeSeries(block.key, parameters);
                }
                else if (block.key == "MSC_List_Constituents")
                {
                    answer = Constituents(Get(parameters, "listid"), Get(parameters, "sortBy"));
                }
                else if (block.key == "MSC_Quotes")
                {
                    answer = Quotes(Get(parameters, "symbol"));
                }
                else if (block.key == "MSC_Chains")
                {
                    answer = Chains(Get(parameters, "query"), Get(parameters, "elements"));
                }
                else if (block.key == "MSC_PageSearch")
                {
                    answer = PageSearch(block, parameters);
                }
                else if (block.key == "CER_AnalogInstruments")
                {
                    answer = AnalogInstruments(Get(parameters, "symbol"));
                }
                else if (block.key == "MSC_AlternativeInstruments")
                {
                    answer = AlternativeInstruments(Get(parameters, "symbol"), parameters);
                }
                else if (block.key == "MSC_ProfessionalTrades")
                {
                    answer = ProfessionalTrades(Get(parameters, "market"), Get(parameters, "date"));
                }
                else if (block.key == "MSC_BestTool")
                {
                    answer = BestTool(parameters);
                }
                else if (block.key == "BND_YieldStructure")
                {
                    answer = YieldStructure(Get(parameters, "countryCode"), Get(parameters, "date"));
                }
                else if (block.key != null && block.key.EndsWith("Metadata", StringComparison.OrdinalIgnoreCase))
                {
                    answer = FinderMetadata(block.key);
                }
                else if (block.key != null && block.key.EndsWith("_Finder"))
                {
                    answer = Finder(block.key, parameters);
                }
                if (answer == null)
                {
                    return Error(block, "Unknown block '" + block.key + "'.");
                }
                answer.key = block.key;
                answer.correlationId = block.id;
                return answer;
            }
            catch (Exception ex)
            {
                return Error(block, ex.Message);
            }
        }

        private static ErrorType Error(RequestedBlockType block, string description)
        {
            return new ErrorType { correlationId = block.id, key = block.key, description = description, level = 1 };
        }

        private static bool Is(string value, string wanted)
        {
            return wanted == null || string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase);
        }

        private static string Get(Dictionary<string, string> parameters, string key)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : null;
        }

        private static InstrumentData InstrumentData(DataFolder.Instrument instrument)
        {
            return new InstrumentData { iid = instrument.Iid, isin = instrument.Isin, wkn = instrument.Wkn, name = instrument.Name, type = instrument.Type };
        }

        private static QuoteData QuoteData(DataFolder.Instrument instrument)
        {
            return new QuoteData { vwdcode = instrument.Symbol, marketGalsato = instrument.Market, marketName = instrument.Market, currencyIso = instrument.Currency };
        }

        /// <summary>
        /// A finder block of the type its key names (STK_Finder: type STK), with the instruments
        /// of that type that match the query, paged by offset and count.
        /// </summary>
        private BlockType Finder(string key, Dictionary<string, string> parameters)
        {
            Type finderType = typeof(BlockType).Assembly.GetType(typeof(BlockType).Namespace + "." + key);
            PropertyInfo elementProperty = finderType == null ? null : finderType.GetProperty("element");
            if (elementProperty == null || !typeof(BlockListType).IsAssignableFrom(finderType))
            {
                return null;
            }
            string secType = key.Substring(0, key.IndexOf('_'));
            List<DataFolder.Instrument> hits = data.Instruments()
                .Where(i => string.Equals(i.Type, secType, StringComparison.OrdinalIgnoreCase) && Matches(i, Get(parameters, "query")))
                .ToList();
            Type elementType = elementProperty.PropertyType.GetElementType();
            Array elements = Page(hits, parameters, elementType, (instrument, element) =>
            {
                elementType.GetProperty("instrumentdata").SetValue(element, InstrumentData(instrument), null);
                elementType.GetProperty("quotedata").SetValue(element, QuoteData(instrument), null);
            });
            BlockListType finder = (BlockListType)Activator.CreateInstance(finderType);
            elementProperty.SetValue(finder, elements, null);
            SetCounts(finder, parameters, hits.Count, elements.Length);
            return finder;
        }

        private BlockType BasicQuoteSearch(string searchString, Dictionary<string, string> parameters, List<string> countTypes)
        {
            // The instruments found (in the common search's market and currency); listed are those of the type a
            // result tab asks for (filterType), or with filterMSC the other hits, of none of the types counted
            // apart (countType); counted are all by their type.
            List<DataFolder.Instrument> found = data.Instruments().Where(i => Matches(i, searchString) && Is(i.Market, Get(parameters, "market")) && Is(i.Currency, Get(parameters, "currency"))).ToList();
            bool others = Get(parameters, "filterMSC") == "true";
            List<DataFolder.Instrument> hits = found.Where(i => Is(i.Type, Get(parameters, "filterType")) && !(others && countTypes.Contains(i.Type, StringComparer.OrdinalIgnoreCase))).ToList();
            Array elements = Page(hits, parameters, typeof(MSC_BasicQuoteSearchElement), (instrument, element) =>
            {
                ((MSC_BasicQuoteSearchElement)element).instrumentdata = InstrumentData(instrument);
                ((MSC_BasicQuoteSearchElement)element).quotedata = QuoteData(instrument);
            });
            // The hits counted by instrument type.
            SearchTypeCount[] typeCounts = found.GroupBy(i => i.Type ?? "").Select(g => new SearchTypeCount { type = g.Key, Value = g.Count().ToString(CultureInfo.InvariantCulture) }).ToArray();
            MSC_BasicQuoteSearch search = new MSC_BasicQuoteSearch { element = (MSC_BasicQuoteSearchElement[])elements, typecount = typeCounts };
            SetCounts(search, parameters, hits.Count, elements.Length);
            return search;
        }

        /// <summary>
        /// The type-ahead's suggestions: the instruments whose name, symbol, ISIN or WKN contains
        /// the typed text, at most limit of them.
        /// </summary>
        private BlockType InstrumentSuggestion(string query, string limit)
        {
            int max;
            if (!int.TryParse(limit, out max) || max <= 0)
            {
                max = int.MaxValue;
            }
            InstrumentData[] found = data.Instruments().Where(i => !string.IsNullOrWhiteSpace(query) && Matches(i, query))
                .Take(max).Select(InstrumentData).ToArray();
            return new MSC_InstrumentSuggestion { instrumentdata = found };
        }

        private static Array Page(List<DataFolder.Instrument> hits, Dictionary<string, string> parameters, Type elementType, Action<DataFolder.Instrument, object> fill)
        {
            int offset, count;
            int.TryParse(Get(parameters, "offset"), out offset);
            if (!int.TryParse(Get(parameters, "count"), out count) || count <= 0)
            {
                count = hits.Count;
            }
            List<DataFolder.Instrument> page = hits.Skip(offset).Take(count).ToList();
            Array elements = Array.CreateInstance(elementType, page.Count);
            for (int i = 0; i < page.Count; i++)
            {
                object element = Activator.CreateInstance(elementType);
                fill(page[i], element);
                elements.SetValue(element, i);
            }
            return elements;
        }

        private static void SetCounts(BlockListType block, Dictionary<string, string> parameters, int total, int count)
        {
            block.total = total.ToString(CultureInfo.InvariantCulture);
            block.count = count.ToString(CultureInfo.InvariantCulture);
            block.offset = Get(parameters, "offset") ?? "0";
        }

        /// <summary>
        /// A query is terms joined by "&amp;&amp;": field==value (whole value, * as wildcard),
        /// field=~value (value contained), field&gt;=value, &lt;=, &gt;, &lt; (numbers compared as numbers,
        /// other values such as yyyy-MM-dd dates as text), or a bare text contained in name, symbol,
        /// ISIN or WKN.
        /// Case is ignored; no query matches everything.
        /// </summary>
        public static bool Matches(DataFolder.Instrument instrument, string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return true;
            }
            foreach (string rawTerm in query.Split(new[] { "&&" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string term = rawTerm.Trim();
                Match match = Regex.Match(term, @"^(\w+)\s*(==|=~|>=|<=|>|<)\s*(.*)$");
                if (!match.Success)
                {
                    string text = Unquote(term);
                    if (!new[] { instrument.Name, instrument.Symbol, instrument.Isin, instrument.Wkn }.Any(v => Contains(v, text)))
                    {
                        return false;
                    }
                    continue;
                }
                string value = instrument.Get(match.Groups[1].Value);
                string wanted = Unquote(match.Groups[3].Value);
                string op = match.Groups[2].Value;
                bool ok = op == "=~" ? Contains(value, wanted)
                    : op == "==" ? value != null && Regex.IsMatch(value, "^" + Regex.Escape(wanted).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase)
                    : value != null && CompareOk(Compare(value, wanted), op);
                if (!ok)
                {
                    return false;
                }
            }
            return true;
        }

        private static int Compare(string value, string wanted)
        {
            decimal a, b;
            if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && decimal.TryParse(wanted, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                return a.CompareTo(b);
            }
            return string.Compare(value, wanted, StringComparison.OrdinalIgnoreCase);
        }

        private static bool CompareOk(int comparison, string op)
        {
            switch (op)
            {
                case ">=": return comparison >= 0;
                case "<=": return comparison <= 0;
                case ">": return comparison > 0;
                default: return comparison < 0;
            }
        }

        private static string Unquote(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0])
            {
                return text.Substring(1, text.Length - 2);
            }
            return text;
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The bars of the symbol from start to end, aggregated to the requested period (P1D: one
        /// bar a day, PT15M: every 15 minutes), as protobuf Ohlcv records; MSC_TickData with PT0S
        /// gives each stored bar's close and volume as a trade (Tick), or with tickType
        /// TRADE_BID_ASK as a tick event, beside the quotes' bid and ask events.
        /// </summary>
        private BlockType TimeSeries(string key, Dictionary<string, string> parameters)
        {
            string symbol = Get(parameters, "symbol");
            DataFolder.Instrument instrument = data.Instruments().FirstOrDefault(i => i.Symbol == symbol);
            DateTime start = ParseTime(Get(parameters, "start"), DateTime.MinValue);
            DateTime end = ParseTime(Get(parameters, "end"), DateTime.MaxValue);
            List<DataFolder.Bar> bars = data.Series(symbol, start, end);
            if (instrument == null || bars == null)
            {
                throw new InvalidOperationException("No time series for '" + symbol + "'.");
            }
            string aggregation = Get(parameters, "aggregation");
            // A bar counts up to the end when its period begins by then: the daily value of the end's date is in.
            Func<DateTime, DateTime> bucket = BucketOf(aggregation);
            List<DataFolder.Bar> aggregated = Aggregate(bars.Where(b => b.Time >= start && bucket(b.Time) <= end), aggregation);
            TickElementDataType type = TickElementDataType.OHLCV;
            RecordKind kind = RecordKind.Ohlcv;
            if (key == "MSC_TickData" && (aggregation == "PT0S" || string.IsNullOrEmpty(aggregation)))
            {
                bool events = Get(parameters, "tickType") == "TRADE_BID_ASK";
                type = TickElementDataType.TICK;
                kind = events ? RecordKind.TickEvent : RecordKind.Tick;
            }
            // TickType is the client's own note of the record type and is not sent.
            BinaryTimeseries items = new BinaryTimeseries { protobufNumItems = aggregated.Count, protobuf = Encode(aggregated, kind), TickType = null };
            if (kind == RecordKind.TickEvent)
            {
                int count;
                items.protobuf = EncodeTickEvents(aggregated, Quotes(symbol, start, end), out count);
                items.protobufNumItems = count;
            }
            if (key == "MSC_TickData")
            {
                return new MSC_TickData { instrumentdata = InstrumentData(instrument), quotedata = QuoteData(instrument), type = type, aggregation = aggregation, items = items };
            }
            return new MSC_HistoricData { instrumentdata = InstrumentData(instrument), quotedata = QuoteData(instrument), type = type, aggregation = aggregation, items = items };
        }

        public enum RecordKind { Ohlcv, Tick, TickEvent }

        private static DateTime ParseTime(string text, DateTime missing)
        {
            return string.IsNullOrEmpty(text) ? missing : DateTime.ParseExact(text, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static List<DataFolder.Bar> Aggregate(IEnumerable<DataFolder.Bar> bars, string aggregation)
        {
            Func<DateTime, DateTime> bucket = BucketOf(aggregation);
            return bars.GroupBy(b => bucket(b.Time)).Select(g => new DataFolder.Bar
            {
                Time = g.Key,
                Open = g.First().Open,
                High = g.Max(b => b.High),
                Low = g.Min(b => b.Low),
                Close = g.Last().Close,
                Volume = g.Sum(b => b.Volume),
                Count = g.Sum(b => b.Count)
            }).ToList();
        }

        private static Func<DateTime, DateTime> BucketOf(string aggregation)
        {
            Match match = Regex.Match(aggregation ?? "", @"^P(T?)(\d+)([SMHDWY])$");
            if (!match.Success || match.Groups[2].Value == "0")
            {
                return t => t;
            }
            bool time = match.Groups[1].Value == "T";
            int n = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            switch (match.Groups[3].Value)
            {
                case "S": return t => t.Date.AddSeconds(Math.Floor(t.TimeOfDay.TotalSeconds / n) * n);
                case "H": return t => t.Date.AddHours(Math.Floor(t.TimeOfDay.TotalHours / n) * n);
                case "M":
                    if (time)
                    {
                        return t => t.Date.AddMinutes(Math.Floor(t.TimeOfDay.TotalMinutes / n) * n);
                    }
                    return t => new DateTime(t.Year, ((t.Month - 1) / n) * n + 1, 1);
                case "W": return t => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7));
                case "Y": return t => new DateTime(t.Year, 1, 1);
                default: return t => t.Date;
            }
        }

        private static readonly TimeZoneInfo Frankfurt = FindFrankfurt();

        private static TimeZoneInfo FindFrankfurt()
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin");
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.FindSystemTimeZoneById("W. Europe Standard Time");
            }
        }

        /// <summary>
        /// Each record holds its time (UTC milliseconds since 1970) and prices as differences to the record before (prices with
        /// 4 decimals, the exponent sent with the first record), length-prefixed, gzipped, base64.
        /// </summary>
        public static string Encode(List<DataFolder.Bar> bars, RecordKind kind)
        {
            const int exponent = 4;
            using (MemoryStream raw = new MemoryStream())
            {
                long lastTime = 0, lastOpen = 0, lastHigh = 0, lastLow = 0, lastClose = 0;
                for (int i = 0; i < bars.Count; i++)
                {
                    DataFolder.Bar bar = bars[i];
                    long time = (long)(TimeZoneInfo.ConvertTimeToUtc(bar.Time, Frankfurt) - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    long open = Scale(bar.Open, exponent), high = Scale(bar.High, exponent), low = Scale(bar.Low, exponent), close = Scale(bar.Close, exponent);
                    object record;
                    if (kind == RecordKind.Tick)
                    {
                        protobuf.Tick.Builder tick = new protobuf.Tick.Builder().SetTime(time - lastTime).SetPrice(close - lastClose).SetVolume(bar.Volume);
                        record = (i == 0 ? tick.SetExponentPrice(exponent) : tick).Build();
                    }
                    else if (kind == RecordKind.TickEvent)
                    {
                        protobuf.TickEvent.Builder tickEvent = new protobuf.TickEvent.Builder().SetTime(time - lastTime).SetPrice(close - lastClose).SetVolume(bar.Volume);
                        record = (i == 0 ? tickEvent.SetExponentPrice(exponent) : tickEvent).Build();
                    }
                    else
                    {
                        protobuf.Ohlcv.Builder builder = new protobuf.Ohlcv.Builder()
                            .SetTime(time - lastTime).SetOpen(open - lastOpen).SetHigh(high - lastHigh).SetLow(low - lastLow).SetClose(close - lastClose)
                            .SetVolume(bar.Volume).SetCount(bar.Count);
                        if (i == 0)
                        {
                            builder.SetExponentOpen(exponent).SetExponentHigh(exponent).SetExponentLow(exponent).SetExponentClose(exponent);
                        }
                        record = builder.Build();
                    }
                    using (MemoryStream message = new MemoryStream())
                    {
                        Serializer.NonGeneric.Serialize(message, record);
                        WriteVarint(raw, (uint)message.Length);
                        message.WriteTo(raw);
                    }
                    lastTime = time; lastOpen = open; lastHigh = high; lastLow = low; lastClose = close;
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

        private static long Scale(decimal value, int exponent)
        {
            return (long)decimal.Round(value * (decimal)Math.Pow(10, exponent));
        }

        private static void WriteVarint(Stream stream, uint value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }
    }
}
