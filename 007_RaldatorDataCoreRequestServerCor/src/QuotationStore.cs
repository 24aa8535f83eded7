/*
 * Fetches instrument master data and snapshot quotes for galsato codes from a Finanztreff HTTP
 * service, and keeps the master data in a named cache. A single shared instance is configured once
 * from ServerConfiguration with endpoint URLs, basic credentials and the reload and expiry spans
 * that go with every cache entry. Lookups check the cache first. On a miss they call
 * RequestFtreff, which downloads instrument XML in chunks, maps each instrument to a
 * QuotationInformation and stores it, and then they read the cache again. Snapshot quotes are
 * never cached: RequestFtreffSnapQuotes ensures master data exists, collects each instrument's
 * snap quote URL suffix and downloads the quotes in chunks.
 */
namespace Raldator.DataCore.RequestServer.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;
    using Raldator.DataCore.Core.Utils.Extensions;

    using Raldator.DataCore.RequestData.Configuration;
    using Raldator.DataCore.RequestData.Ftreff.SnapQuoteListLib;
    using Raldator.DataCore.RequestData.ProtoBuf.V2;
    using InputFormat = Raldator.DataCore.RequestData.ProtoBuf.V2.InputFormat;
    using Raldator.DataCore.Core.Logging;

    using Galsato.MarketServerRR.Base.GeneratedCode.Finanztreff;

    /// <summary>
    /// Holds one HTTP client and one cache for its whole lifetime; both are created in the
    /// constructor and released in Dispose.
    /// </summary>
    public class QuotationStore : IDisposable
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the private constructor once, on
        /// first access to Instance, so configuration is read at that moment and not at type load.
        /// After Dispose, Instance still returns the same, now disposed, object.
        /// </summary>
        private static readonly Lazy<QuotationStore> _lazyInstance = new Lazy<QuotationStore>(() => new QuotationStore());

        public static QuotationStore Instance => _lazyInstance.Value;

        /// <summary>
        /// Deserializes the instrument XML responses; snap quote responses are parsed through a
        /// separate XML class factory instead.
        /// </summary>
        private readonly MessageSerializer _serializer = new MessageSerializer();

        /// <summary>
        /// Shared by every request, including the parallel chunk tasks started in
        /// GetInstrumentsStaticData.
        /// </summary>
        private readonly HttpClient _httpClient;

        private readonly QuotationStoreCache _quotationCache;

        /// <summary>
        /// Stays false unless configuration enables caching. While it is false, AddToFtreffCache
        /// stores nothing, so every lookup repeats its remote request.
        /// </summary>
        private bool _isCachable;

        private bool _usePreventiveCaching;

        /// <summary>
        /// The three spans stay TimeSpan.Zero when their setting is absent or, for the two reload
        /// spans, disabled; they are passed unchanged to the cache with each entry.
        /// </summary>
        private TimeSpan _slidingReload;

        private TimeSpan _absolutReload;

        private TimeSpan _slidingExpiration;

        /// <summary>
        /// Fixed en-US culture, so numbers from the service parse with '.' as decimal point and ','
        /// as group separator whatever the server's locale. With NumberStyles.Any, for example,
        /// "1,234.5" parses to 1234.5 and "(3.5)" to -3.5.
        /// </summary>
        private static readonly CultureInfo CultureInfoUS = CultureInfo.CreateSpecificCulture("en-US");
        private static readonly NumberStyles _doubleNumberStyle = NumberStyles.Any;
        private static readonly DateTimeStyles _dateTimeStyle = DateTimeStyles.None;

        private bool disposed = false;

        /// <summary>
        /// Order matters: the cache and client must exist before InitalizeFtreff writes URLs and
        /// credentials into the client.
        /// </summary>
        private QuotationStore()
        {
            Logger.Log.Info("Create QuotationStore for Finanztreff...");

            _quotationCache = new QuotationStoreCache("FTREFF");

            _httpClient = new HttpClient();

            InitalizeFtreff();
        }

        /// <summary>
        /// Returns null when the service does not know the instrument or the request fails. It also
        /// returns null when the entry was not stored because caching is off or a required field is
        /// missing. A miss costs one synchronous remote request for this single code.
        /// </summary>
        public QuotationInformation GetFtreffItem(string galsatoCode)
        {
            var item = _quotationCache.GetCacheItem(galsatoCode);

            if (item == null)
            {
                // The request's success flag is ignored; whether it worked is judged only by the
                // second cache lookup.
                RequestFtreff(galsatoCode);

                item = _quotationCache.GetCacheItem(galsatoCode);
            }

            return item;
        }

        /// <summary>
        /// The id is sent through the same instrument request as galsato codes, because
        /// RequestFtreff accepts either.
        /// </summary>
        public string GetvwdCodeFromFtreffId(string id)
        {
            // Resolves the id through the cache's index from Ftreff id to galsato code. The result
            // is still null or empty if the instrument could not be fetched or was not stored.
            var galsatoCode = _quotationCache.GetvwdCodeFromFtreffId(id);

            if (string.IsNullOrEmpty(galsatoCode))
            {
                RequestFtreff(id);

                galsatoCode = _quotationCache.GetvwdCodeFromFtreffId(id);
            }

            return galsatoCode;
        }

        public void CacheFtreffItems(IEnumerable<string> galsatoCodes)
        {
            // Only codes the cache reports as absent are fetched, all in one batch call, so
            // instruments already cached cost no request.
            var missingGalsatoCodes = _quotationCache.GetvwdCodesNotInCache(galsatoCodes);
            if (missingGalsatoCodes != null && missingGalsatoCodes.Count > 0)
            {
                RequestFtreff(missingGalsatoCodes);
            }
        }

        /// <summary>
        /// Ruft SnapQuotes vom Finanztreff-Server ab.
        /// </summary>
        /// <param name="snapQuoteSuffixes">Die SnapQuoteUrlsuffixes</param>
        /// <returns>Eine Dictionary, welche einem vwdcode die entsprechende SnapQuote zuordnet.</returns>
        public Dictionary<string, FtreffSnapQuote> RequestFtreffSnapQuotesBySnapQuoteSuffix(List<string> snapQuoteSuffixes)
        {
            // Each chunk is requested and parsed on its own. A non-OK status, a response that is
            // not a SnapQuoteList, or an exception drops only that chunk, and quotes from the
            // other chunks are still returned.
            var dict = new Dictionary<string, FtreffSnapQuote>();

            // Mutates the caller's list: null and empty suffixes are removed from it in place.
            snapQuoteSuffixes.RemoveAll(string.IsNullOrEmpty);

            // With Partition giving groups of at most 99, 250 suffixes become three requests of
            // 99, 99 and 52 suffixes.
            var chunks = snapQuoteSuffixes.Partition(99); //Der MaxCount von SnapQuotes für einen Suffix ist 99, wir partitionieren bereits das request so um im Fehlerfall weniger Daten zu verlieren.
            string chunkStringLog = "";

            foreach (var chunk in chunks)
            {
                try
                {
                    // Each suffix carries the path prefix. It is stripped so the chunk becomes one
                    // comma-separated list appended once after the prefix: "/QUOTE/SNAPQUOTE/A"
                    // and "/QUOTE/SNAPQUOTE/B" yield "A,B". The same string is reused in the log
                    // messages.
                    chunkStringLog = string.Join(",", chunk.Select(i => i.Replace("/QUOTE/SNAPQUOTE/", "")));
                    var url = _httpClient.BuildUrl(new List<string>() { "/QUOTE/SNAPQUOTE/", chunkStringLog });
                    var result = _httpClient.GetData(url);

                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        Logger.Log.Error("Error retrieving snapquotes for " + chunkStringLog + ": " + result.StatusCode + ": " + result.ErrorText);
                        continue;
                    }

                    var response = Encoding.UTF8.GetString(result.Data);
                    // Unknown elements and attributes are skipped rather than failing the parse,
                    // so extra fields in the response do not cost the chunk.
                    var context = new LiquidTechnologies.Runtime.Net40.XmlSerializationContext();
                    context.IgnoreUnknownAttributes = true;
                    context.IgnoreUnknownElements = true;

                    if (!(ClassFactory.FromXml(response, context) is SnapQuoteList snapQuoteList))
                    {
                        continue;
                    }

                    foreach (SnapQuoteType snapQuote in snapQuoteList.SnapQuote)
                    {
                        // Quotes without an instrument key are skipped because that key becomes
                        // the dictionary key.
                        if (string.IsNullOrEmpty(snapQuote.InstrumentKey))
                        {
                            continue;
                        }

                        var quote = new FtreffSnapQuote();
                        // The quote is identified by the instrument key in the response, not by
                        // the requested suffix.
                        quote.galsatoCode = snapQuote.InstrumentKey;

                        Price bidPrice = GetPrice(snapQuote.BidPrice);
                        quote.Bid = bidPrice;

                        Price askPrice = GetPrice(snapQuote.AskPrice);
                        quote.Ask = askPrice;

                        Price lastPrice = GetPrice(snapQuote.LastPrice);
                        quote.Last = lastPrice;

                        // Each TryParse below writes its field only on success; an absent or
                        // unparsable value leaves the quote's default for that field.
                        double val = 0.0;

                        if (double.TryParse(snapQuote.FirstPrice, _doubleNumberStyle, CultureInfoUS, out val)) quote.FirstPrice = val;
                        if (double.TryParse(snapQuote.LowPrice, _doubleNumberStyle, CultureInfoUS, out val)) quote.Low = val;
                        if (double.TryParse(snapQuote.HighPrice, _doubleNumberStyle, CultureInfoUS, out val)) quote.High = val;

                        if (double.TryParse(snapQuote.CumulativeTrades, _doubleNumberStyle, CultureInfoUS, out val)) quote.CumulativeTrades = val;
                        if (double.TryParse(snapQuote.CumulativeTurnOver, _doubleNumberStyle, CultureInfoUS, out val)) quote.CumulativeTurnOver = val;
                        if (double.TryParse(snapQuote.CumulativeVolumeUnit, _doubleNumberStyle, CultureInfoUS, out val)) quote.CumulativeVolumeUnit = val;

                        if (double.TryParse(snapQuote.NetchangePercent, _doubleNumberStyle, CultureInfoUS, out val)) quote.NetChangePercent = val;
                        if (double.TryParse(snapQuote.NetchangeValue, _doubleNumberStyle, CultureInfoUS, out val)) quote.NetChange = val;

                        if (double.TryParse(snapQuote.YesterdayPrice, _doubleNumberStyle, CultureInfoUS, out val)) quote.YesterdayPrice = val;
                        if (double.TryParse(snapQuote.YesterdayNetchangePercent, _doubleNumberStyle, CultureInfoUS, out val)) quote.YesterdayNetChangePercent = val;
                        if (double.TryParse(snapQuote.YesterdayNetchangeValue, _doubleNumberStyle, CultureInfoUS, out val)) quote.YesterdayNetChange = val;

                        // Data quality and exchange code are copied only when the generated type
                        // flags them as valid.
                        if (snapQuote.IsValidPermId)
                        {
                            quote.DataQuality = snapQuote.PermId;
                        }

                        if (snapQuote.Exchange.IsValidId)
                        {
                            quote.ExchangeCode = snapQuote.Exchange.Id;
                        }

                        quote.Trend = snapQuote.Trend;

                        // Indexer assignment: if the same instrument key appears twice, within one
                        // chunk or across chunks, the later quote overwrites the earlier one
                        // without error.
                        dict[snapQuote.InstrumentKey] = quote;
                    }
                }
                catch(Exception ex)
                {
                    Logger.Log.Fatal("Error retrieving snapquotes for " + chunkStringLog, ex);
                }
            }

            return dict;
        }

        /// <summary>
        /// Returned keys are instrument keys from the quote response, not entries of the input
        /// list. Codes without master data or without a snap quote suffix are simply absent from
        /// the result.
        /// </summary>
        public Dictionary<string, FtreffSnapQuote> RequestFtreffSnapQuotes(List<string> galsatoCodes)
        {
            // Prefetching all missing codes in one batch lets the loop below mostly hit the cache.
            // When caching is off nothing is stored, so each GetFtreffItem call below issues its
            // own request again.
            CacheFtreffItems(galsatoCodes);

            var urlSuffixes = new List<string>();
            foreach (var galsatoCode in galsatoCodes)
            {
                var quoteInfo = GetFtreffItem(galsatoCode);
                if (quoteInfo != null && !string.IsNullOrEmpty(quoteInfo.FtreffInformation.SnapQuoteUrlSuffix))
                {
                    urlSuffixes.Add(quoteInfo.FtreffInformation.SnapQuoteUrlSuffix);
                }
            }

            var result = RequestFtreffSnapQuotesBySnapQuoteSuffix(urlSuffixes);

            return result;
        }

        /// <summary>
        /// Without a QuotationStoreFtreff section the method returns early, leaving the client
        /// without URLs or credentials and caching off.
        /// </summary>
        private void InitalizeFtreff()
        {
            if (ServerConfiguration.Configuration.QuotationStoreFtreff == null)
                return;

            _httpClient.PrimaryUrl = ServerConfiguration.Configuration.QuotationStoreFtreff.RouteTarget.PrimaryTarget;
            _httpClient.SecondaryUrl = ServerConfiguration.Configuration.QuotationStoreFtreff.RouteTarget.SecondaryTarget;
            _httpClient.DefaultCredentials = new BasicAuthentication(ServerConfiguration.Configuration.QuotationStoreFtreff.Credentials.User, ServerConfiguration.Configuration.QuotationStoreFtreff.Credentials.Password);
            _httpClient.UseDefaultCredentials = true;

            // Preventive caching and the three spans are read only when caching is enabled.
            if (ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.IsCachable)
            {
                _isCachable = true;
                _usePreventiveCaching = ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.PreventiveCaching;

                if (!ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReload.IsNil && ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReloadEnabled)
                {
                    // Built as TimeSpan(days, hours, minutes, seconds): 0 days, 1 hour, 30 minutes
                    // and 0 seconds give 01:30:00.
                    _slidingReload = new TimeSpan(ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReload.Days.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReload.Hours.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReload.Minutes.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingReload.Seconds.IntValue());
                }

                if (!ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.AbsoluteReload.IsNil && ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.AbsoluteReloadEnabled)
                {
                    // The day part is fixed at 0 and only hour, minute and second are read, so
                    // Hour 6, Minute 30, Second 0 gives 06:30:00.
                    _absolutReload = new TimeSpan(0, ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.AbsoluteReload.Hour.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.AbsoluteReload.Minute.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.AbsoluteReload.Second.IntValue());
                }

                // Unlike the two reload spans, sliding expiration has no enable flag and applies
                // whenever it is present.
                if (!ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingExpiration.IsNil)
                {
                    _slidingExpiration = new TimeSpan(ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingExpiration.Days.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingExpiration.Hours.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingExpiration.Minutes.IntValue(), ServerConfiguration.Configuration.QuotationStoreFtreff.CacheSettings.SlidingExpiration.Seconds.IntValue());
                }
            }
        }

        /// <summary>
        /// Single-code form used by the lookup methods; it wraps the code in a one-element list for
        /// the batch overload.
        /// </summary>
        private bool RequestFtreff(string galsatoCodeOrId)
        {
            return RequestFtreff(new List<string>() { galsatoCodeOrId });
        }

        /// <summary>
        /// Returns true for null or empty input, since there is nothing to fetch, and false only
        /// when an exception was caught. Instruments cached before the exception stay cached.
        /// </summary>
        private bool RequestFtreff(List<string> galsatoCodeOrIdList)
        {
            if (galsatoCodeOrIdList == null || galsatoCodeOrIdList.Count == 0)
                return true;

            try
            {
                var list = GetInstrumentsStaticData(galsatoCodeOrIdList);
                foreach (var instrument in list)
                {
                    // Instruments without an instrument key are skipped, and null entries are
                    // tolerated through the null-conditional access.
                    if (string.IsNullOrEmpty(instrument?.instrumentKey))
                        continue;

                    var item = CreateQuotationInformation(instrument);

                    // The cache entry is registered under the single-instrument URL built from the
                    // numeric instrumentId, not under the galsato code.
                    var url = _httpClient.BuildUrl(new List<string>() { "INSTRUMENT", instrument.instrumentId.ToString() });

                    AddToFtreffCache(url, item);
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message plus the exception, then reported as false; callers
                // in this class do not read the result.
                Logger.Log.Fatal("", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Abfrage des statischen Datenbestandes FtreffOne Dienst. Es werden alle verfügbaren Datenfelder selektiert. 
        /// </summary>
        /// <param name="galsatoCodeOrIdList">Liste der galsato codes, zu denen Instrument-informationen im Finanztreff Datenbestand geliefert werden.</param>
        /// <returns>Statischen Datenbestand des des Finanztreff-Dienstes</returns>
        private List<complexInstrumentType> GetInstrumentsStaticData(List<string> galsatoCodeOrIdList)
        {
            // Returns an empty list rather than null when there is nothing to fetch; a failed
            // request surfaces as an exception instead of partial data.
            var result = new List<complexInstrumentType>();
            if (galsatoCodeOrIdList == null || galsatoCodeOrIdList.Count == 0)
            {
                Logger.Log.Warn("QuotationStore:GetInstrumentsStaticData:: die übergebene Galsato-codes Liste ist leer... ");
                return result;
            }

            // Also mutates the caller's list. The empty check above runs before this removal, so a
            // list holding only empty codes passes it, ends up with no chunks and returns an empty
            // result.
            galsatoCodeOrIdList.RemoveAll(string.IsNullOrEmpty);

            var tasks = new List<Task<getInstrumentType>>();
            // Materialized with ToList so chunks can be counted and indexed. The range segment
            // "1-50" in each URL matches the chunk size; with Partition giving groups of at most
            // 50, 120 codes become three parallel requests of 50, 50 and 20.
            var chunks = galsatoCodeOrIdList.Partition(50).ToList();
            if (chunks.Count() > 1)
            {
                foreach (var chunk in chunks)
                {
                    if (chunk.Count() == 0)
                        continue;

                    string chunkString = string.Join(",", chunk);
                    var url = _httpClient.BuildUrl(new List<string>() { "INSTRUMENT", chunkString, "1-50" });
                    // Each chunk runs on its own task; url is declared inside the loop, so each
                    // lambda captures its own URL.
                    tasks.Add(Task.Factory.StartNew(() => GetInstrumentsStaticData(url)));
                }
                var tasksArray = tasks.ToArray();
                // Blocks until every chunk finishes. If any chunk throws, WaitAll throws an
                // AggregateException once all tasks are done, the whole batch fails, and
                // RequestFtreff caches nothing from it.
                Task.WaitAll(tasksArray);

                // Results are concatenated in chunk order; a response without instruments adds
                // nothing.
                foreach (var task in tasks)
                {
                    if (task.Result != null && task.Result.instrument != null)
                        result.AddRange(task.Result.instrument);
                }
            }
            else if (chunks.Count() == 1 && chunks[0].Count > 0)
            {
                string chunkString = string.Join(",", chunks[0]);
                var url = _httpClient.BuildUrl(new List<string>() { "INSTRUMENT", chunkString, "1-50" });
                var finanztreff = GetInstrumentsStaticData(url);
                if (finanztreff != null && finanztreff.instrument != null) 
                    result.AddRange(finanztreff.instrument);
            }
            return result;
        }

        /// <summary>
        /// Any non-OK status becomes an InvalidOperationException, so the batch fails instead of
        /// yielding an empty result.
        /// </summary>
        private getInstrumentType GetInstrumentsStaticData(string url)
        {
            HttpClientResult result = _httpClient.GetData(url);
            if (result.StatusCode != HttpStatusCode.OK)
            {
                throw new InvalidOperationException("Error from remote server: " + result.StatusCode + ", message: " + result.ErrorText);
            }

            // A null result is tolerated by both callers, which then add nothing.
            var quoteList = _serializer.Deserialize<getInstrumentType>(InputFormat.Xml, result.Data);
            return quoteList;
        }

        /// <summary>
        /// Erzeugt die Quotation Information aus dem Finanztreff Dienst
        /// </summary>
        /// <param name="instrument">statischen instrument Datenbestand des Finanztreff-Anbieters</param>
        /// <returns>Erzeugten FTreff-QuotationInformation-Datensatz</returns>
        private QuotationInformation CreateQuotationInformation(complexInstrumentType instrument)
        {
            // FtreffSecType takes the category code, and AddToFtreffCache rejects entries whose
            // FtreffSecType, FtreffCode or GalsatoCode is empty.
            var quotationInformation = new QuotationInformation();

            // FtreffCode holds the numeric instrumentId as text, the same value RequestFtreff puts
            // in the cache key URL.
            quotationInformation.FtreffCode = instrument.instrumentId.ToString();
            quotationInformation.GalsatoCode = instrument.instrumentKey.ToString();
            quotationInformation.FtreffSecType = instrument.instrumentCategory.code;
            quotationInformation.FtreffArbitrageId = instrument.arbitrageId.ToString();
            quotationInformation.IsPercentTraded = instrument.IsPercentTraded; //Vorsicht: CZC und TR0 Codes sind wichtig ob PercentTraded oder nicht...
            quotationInformation.WKN = instrument.wpk;
            quotationInformation.ISIN = instrument.isin;
            quotationInformation.FtreffInformation.Name = instrument.name;
            quotationInformation.FtreffInformation.Description = instrument.description;
            quotationInformation.FtreffInformation.SnapQuoteUrlSuffix = instrument.snapQuote.href;
            quotationInformation.FtreffInformation.Exchange = instrument.exchange.id;
            quotationInformation.FtreffInformation.Country = instrument.country.id;
            quotationInformation.FtreffInformation.Currency = instrument.currency.id;
            quotationInformation.FtreffInformation.Ticker = instrument.ticker;
            quotationInformation.FtreffInformation.ISIN = instrument.isin;

            // The three ids are copied only as a set: if any one is null, none is set and the
            // class map lookup is skipped. Each separate *Id property also requires that part's
            // code to be non-null.
            if (instrument.instrumentType.id != null && instrument.instrumentGroup.id != null && instrument.instrumentCategory.id != null)
            {
                quotationInformation.FtreffInformation.InstrumentType = instrument.instrumentType.id;
                quotationInformation.FtreffInformation.InstrumentGroup = instrument.instrumentGroup.id;
                quotationInformation.FtreffInformation.InstrumentCategory = instrument.instrumentCategory.id;
                if (instrument.instrumentType.code != null)
                {
                    quotationInformation.FtreffInstrumentTypeId = instrument.instrumentType.id;
                }
                if (instrument.instrumentGroup.code != null)
                {
                    quotationInformation.FTreffInstrumentGroupId = instrument.instrumentGroup.id;
                }
                if (instrument.instrumentCategory.code != null)
                {
                    quotationInformation.FTreffInstrumentCategoryId = instrument.instrumentCategory.id;
                }
                FtreffClassMapEntry ftreffClassMapEntry = null;
                // The key is built from category, group and type, in that order; on a miss the
                // three names stay unset and nothing fails.
                FtreffClassMap.Instance.TryGetValue(FtreffClassMapEntry.BuildKey(instrument.instrumentCategory.id, instrument.instrumentGroup.id, instrument.instrumentType.id), out ftreffClassMapEntry);
                if (ftreffClassMapEntry != null)
                {
                    quotationInformation.FtreffInformation.InstrumentTypeName = ftreffClassMapEntry.TypeName;
                    quotationInformation.FtreffInformation.InstrumentGroupName = ftreffClassMapEntry.GroupName;
                    quotationInformation.FtreffInformation.InstrumentCategoryName = ftreffClassMapEntry.CategoryName;
                }
            }


            // Each section is optional; when it is null, all of its figures keep their defaults.
            if (instrument.extremum != null)
            {
                quotationInformation.FtreffInformation.DeltaAlltimeHigh = instrument.extremum.deltaHighPriceAlltime;
                quotationInformation.FtreffInformation.High52Week = ProcessKeyFigure(instrument.extremum.highPrice52Week);
                quotationInformation.FtreffInformation.Low52Week = ProcessKeyFigure(instrument.extremum.lowPrice52Week);
                quotationInformation.FtreffInformation.AlltimeHigh = ProcessKeyFigure(instrument.extremum.highPriceAlltime);
                quotationInformation.FtreffInformation.LowCurrentYear = ProcessKeyFigure(instrument.extremum.lowPriceCurrentYear);
                quotationInformation.FtreffInformation.HighCurrentYear = ProcessKeyFigure(instrument.extremum.highPriceCurrentYear);

                // The plain Week52 values are copied only from valid figures, so an unparsable
                // value never overwrites them with 0.
                if (quotationInformation.FtreffInformation.High52Week.IsValid)
                    quotationInformation.FtreffInformation.Week52High = quotationInformation.FtreffInformation.High52Week.Value;
                if (quotationInformation.FtreffInformation.Low52Week.IsValid)
                    quotationInformation.FtreffInformation.Week52Low = quotationInformation.FtreffInformation.Low52Week.Value;
            }

            if (instrument.performance != null)
            {
                quotationInformation.FtreffInformation.PerformanceYTD = ProcessKeyFigure(instrument.performance.YTD);
                quotationInformation.FtreffInformation.Performance1D = ProcessKeyFigure(instrument.performance.P1D);
                quotationInformation.FtreffInformation.Performance5D = ProcessKeyFigure(instrument.performance.P5D);
                quotationInformation.FtreffInformation.Performance1W = ProcessKeyFigure(instrument.performance.P1W);
                quotationInformation.FtreffInformation.Performance1M = ProcessKeyFigure(instrument.performance.P1M);
                quotationInformation.FtreffInformation.Performance3M = ProcessKeyFigure(instrument.performance.P3M);
                quotationInformation.FtreffInformation.Performance6M = ProcessKeyFigure(instrument.performance.P6M);
                quotationInformation.FtreffInformation.Performance1Y = ProcessKeyFigure(instrument.performance.P1Y);
                quotationInformation.FtreffInformation.Performance3Y = ProcessKeyFigure(instrument.performance.P3Y);
                quotationInformation.FtreffInformation.Performance5Y = ProcessKeyFigure(instrument.performance.P5Y);
            }

            if (instrument.volatility != null)
            {
                quotationInformation.FtreffInformation.VolaYTD = ProcessKeyFigure(instrument.volatility.YTD);
                quotationInformation.FtreffInformation.Vola1M = ProcessKeyFigure(instrument.volatility.V1M);
                quotationInformation.FtreffInformation.Vola3M = ProcessKeyFigure(instrument.volatility.V3M);
                quotationInformation.FtreffInformation.Vola6M = ProcessKeyFigure(instrument.volatility.V6M);
                quotationInformation.FtreffInformation.Vola1J = ProcessKeyFigure(instrument.volatility.V1J);
                quotationInformation.FtreffInformation.Vola3J = ProcessKeyFigure(instrument.volatility.V3J);
                quotationInformation.FtreffInformation.Vola5J = ProcessKeyFigure(instrument.volatility.V5J);
            }

            return quotationInformation;
        }

        /// <summary>
        /// Validity depends only on parsing the value. A good value with a bad date is valid with
        /// Date unset, while a good date with no value stays invalid; value "12.5" with date "x"
        /// gives Value 12.5 and IsValid true. Dates use en-US rules, so the month comes before the
        /// day.
        /// </summary>
        private FtreffKeyFigure ProcessKeyFigure(keyFigureType keyFigure)
        {
            FtreffKeyFigure ftreffKeyFigure = new FtreffKeyFigure();

            ftreffKeyFigure.IsValid = false;

            bool isValid = false, hasValidDate = false;

            if (keyFigure.date != null)
            {
                DateTime date = DateTime.MinValue;
                if (DateTime.TryParse(keyFigure.date, CultureInfoUS, _dateTimeStyle, out date))
                {
                    ftreffKeyFigure.Date = date;
                    hasValidDate = true;
                }
            }

            if (!string.IsNullOrEmpty(keyFigure.vendor))
            {
                ftreffKeyFigure.VendorCode = keyFigure.vendor;
            }

            if (!string.IsNullOrEmpty(keyFigure.Value))
            {
                double val = 0.0;
                if (double.TryParse(keyFigure.Value, _doubleNumberStyle, CultureInfoUS, out val))
                {
                    ftreffKeyFigure.Value = val;
                    isValid = true;
                }
            }

            if (isValid)
            {
                ftreffKeyFigure.IsValid = true;
            }

            return ftreffKeyFigure;
        }

        private void AddToFtreffCache(string url, QuotationInformation qi)
        {
            // Nothing is stored when caching is off, or when the galsato code, Ftreff code or
            // security type is missing. For such instruments, GetFtreffItem finds no cache entry
            // after its request.
            if (_isCachable && !string.IsNullOrEmpty(qi.GalsatoCode) && !string.IsNullOrEmpty(qi.FtreffCode) && !string.IsNullOrEmpty(qi.FtreffSecType))
            {
                // Each entry carries the reload and expiry spans, the preventive flag and a
                // RequestFtreff method group, all handed to the cache together with the URL key.
                _quotationCache.AddToCache(url, qi, _absolutReload, _slidingReload, _slidingExpiration, _usePreventiveCaching, RequestFtreff);
            }
        }

        /// <summary>
        /// The time uses DateTime.TryParse without a culture argument, so it follows the current
        /// thread culture, while size and price use en-US. Size and time are read only when flagged
        /// valid, but the price text is parsed regardless. Any failed parse leaves that Price
        /// member at its default.
        /// </summary>
        private static Price GetPrice(PriceType priceType)
        {
            var price = new Price();

            if (priceType.IsValidDateTime)
            {
                var dateTime = DateTime.MinValue;
                if (DateTime.TryParse(priceType.DateTime, out dateTime))
                {
                    price.Time = dateTime;
                }
            }

            if (priceType.IsValidSize)
            {
                var size = 0.0;
                if (double.TryParse(priceType.Size, _doubleNumberStyle, CultureInfoUS, out size))
                {
                    price.Size = size;
                }
            }

            var val = 0.0;
            if (double.TryParse(priceType.Text, _doubleNumberStyle, CultureInfoUS, out val))
            {
                price.PriceValue = val;
            }

            return price;
        }

        #region Dispose

        /// <summary>
        /// SuppressFinalize keeps the finalizer from running once resources are released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops; each resource is null-checked before
        /// release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {

            }

            Logger.Log.Info("Dispose QuotationStore...");

            if (_quotationCache != null)
            {
                _quotationCache.Dispose();
            }

            if (_httpClient != null)
            {
                _httpClient.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~QuotationStore()
        {
            Dispose(false);
        }

        #endregion
    }
}
