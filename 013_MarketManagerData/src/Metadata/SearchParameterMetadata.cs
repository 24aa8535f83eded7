/*
 * Keeps, for each search field, the list of choices to offer. A shared cache is filled once by an
 * asynchronous XML interface request, and each instance applies its own filter, whitelist and sort
 * order on top of it. The static Initialize(webRequestServer, dataCore) builds one request with a
 * parameter block per consumer. On success every block's entries are stored under
 * "<consumer>_<key>" and Initialized is raised, and Initialize(callback) lets callers wait for
 * that. Each instance reads raw entries from constructor data or that cache and lazily builds a
 * cached view. Changing the filter, whitelist or sort list drops the view so the next read
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Core;

namespace MarketManager.Data.Metadata
{
    /// <summary>
    /// Indexing, counting and enumerating all go through the lazily built view, so the first access
    /// after any change pays for the rebuild.
    /// </summary>
    public class SearchParameterMetadata : IEnumerable<SearchMetadataEntry>
    {
        /// <summary>
        /// ForceUpdate carries the caller's flag for filter changes, while sort changes always pass
        /// true.
        /// </summary>
        public class SearchMetadataChangedEventArgs : EventArgs
        {
            public readonly SearchMetadataChangedType Type;
            public readonly bool ForceUpdate;

            internal SearchMetadataChangedEventArgs(SearchMetadataChangedType type, bool forceUpdate)
            {
                Type = type;
                ForceUpdate = forceUpdate;
            }
        }

        /// <summary>
        /// Only Filter and Sort are raised by this class.
        /// </summary>
        public enum SearchMetadataChangedType
        {
            Unknown,
            Filter,
            Sort,
            // The first fill of a search window's select (029)
            None
        }

        private MetadataConsumer searchType;
        private string id;
        /// <summary>
        /// Set only by the second constructor and never cleared, so such an instance ignores the
        /// shared cache for its whole life.
        /// </summary>
        private SearchMetadataEntries rawData;

        /// <summary>
        /// Holds counts in each entry's Info after CheckFilter has mapped them; null means no
        /// filter, and then the view keeps every raw entry the whitelist allows.
        /// </summary>
        private SearchMetadataEntries filter;
        /// <summary>
        /// Null means no restriction, while an empty list excludes every entry.
        /// </summary>
        private List<string> whiteList;
        /// <summary>
        /// Never null after construction, because the constructor substitutes an empty list.
        /// </summary>
        private StringList sort;

        /// <summary>
        /// Null marks the view as stale, and every setter that affects the result resets it so
        /// Current rebuilds on next access.
        /// </summary>
        private SearchMetadataEntries current;
        /// <summary>
        /// The number of sort keys actually found during the last rebuild, so it ranges from 0 to
        /// sort.Count.
        /// </summary>
        private int currentSortCount;

        /// <summary>
        /// Shared by all instances and keyed by GetKey; only the success handler of the metadata
        /// request adds to it.
        /// </summary>
        private static Dictionary<string, SearchMetadataEntries> metadata = new Dictionary<string, SearchMetadataEntries>();

        /// <summary>
        /// Guards isInitialized together with the Initialized subscription. A callback registered
        /// while the request completes is then either called at once or raised by OnInitialized,
        /// never missed.
        /// </summary>
        private static object syncRoot = new object();
        private static bool isInitialized = false;

        /// <summary>
        /// Rejects RTS_UNKNOWN and a null or empty id. This constructor leaves rawData null, so the
        /// instance reads the shared cache.
        /// </summary>
        public SearchParameterMetadata(MetadataConsumer searchType, string id, StringList sort)
        {
            if (searchType == MetadataConsumer.RTS_UNKNOWN)
                throw new ArgumentOutOfRangeException("searchType");
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("key");

            this.searchType = searchType;
            this.id = id;
            if (sort != null)
                this.sort = sort;
            else
                this.sort = new StringList();
            // Any Fill on this list, even by another owner of the same StringList, drops this view
            // and raises Changed with Sort.
            this.sort.Changed += sort_Changed;
        }

        /// <summary>
        /// Chaining runs the validation and sort setup first; a null rawData then throws, so
        /// HasRawData is true for every instance built here.
        /// </summary>
        public SearchParameterMetadata(MetadataConsumer searchType, string id, SearchMetadataEntries rawData, StringList sort)
            : this(searchType, id, sort)
        {
            if (rawData == null)
                throw new ArgumentNullException("rawData");

            this.rawData = rawData;
        }

        public event EventHandler<SearchMetadataChangedEventArgs> Changed;
        private void OnChanged(SearchMetadataChangedType type, bool forceUpdate)
        {
            if (Changed != null)
                Changed(this, new SearchMetadataChangedEventArgs(type, forceUpdate));
        }

        /// <summary>
        /// Returns null only when no raw data is available; an index outside the view is left to
        /// the underlying collection.
        /// </summary>
        public SearchMetadataEntry this[int index]
        {
            get
            {
                SearchMetadataEntries current = Current;
                if (current != null)
                    return current[index];
                else
                    return null;
            }
        }

        /// <summary>
        /// True only for instances built with the second constructor; false means the entries come
        /// from the shared cache.
        /// </summary>
        public bool HasRawData
        {
            get
            {
                if (rawData != null)
                    return true;
                else
                    return false;
            }
        }

        #region INSTANCE-METHODS
        /// <summary>
        /// The comparison is by reference, so changing the same list in place does not drop the
        /// view. Assigning a new list drops it but raises no Changed.
        /// </summary>
        public List<string> WhiteList
        {
            get
            {
                return whiteList;
            }
            set
            {
                // BeSure - Prüfung ist wichtig, damit die SortListe beim Cleaning nicht immer neu geladen wird
                if (value != whiteList)
                {
                    whiteList = value;
                    current = null;
                }
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// For example, RTS_STOCK with id "market" gives "RTS_STOCK_market".
        /// </summary>
        public string MetadataKey
        {
            get
            {
                return GetKey(searchType, id);
            }
        }

        /// <summary>
        /// Can return null when the cache has no such key, for example before the metadata request
        /// has succeeded; GetMetadata logs that case.
        /// </summary>
        public SearchMetadataEntries RawData
        {
            get
            {
                if (rawData != null)
                    return rawData;
                else
                    return GetMetadata(searchType, id);
            }
        }

        public SearchMetadataEntries Filter
        {
            get
            {
                return filter;
            }
        }

        public StringList Sort
        {
            get
            {
                return sort;
            }
        }

        /// <summary>
        /// Reflects the last rebuild of the view, so reading it before Current has been rebuilt
        /// returns the previous value.
        /// </summary>
        public int CurrentSortCount
        {
            get
            {
                return currentSortCount;
            }
        }
        #endregion // INSTANCE-METHODS

        #region PRIVATES
        private SearchMetadataEntries Current
        {
            get
            {
                if (current == null)
                {
                    // Reset before the rebuild so only sort keys found this time are counted.
                    currentSortCount = 0;
                    SearchMetadataEntries data = RawData;
                    if (data != null)
                    {
                        // With a filter set, only raw entries whose key also appears in the filter
                        // and passes the whitelist are kept. Each new entry takes the raw key and
                        // name but the filter's Info.
                        if (filter != null)
                        {
                            current = new SearchMetadataEntries();
                            foreach (SearchMetadataEntry rawEntry in data)
                            {
                                SearchMetadataEntry filterEntry;
                                // A raw entry missing from the filter is dropped even if the
                                // whitelist names it.
                                if (filter.TryGetValue(rawEntry.Key, out filterEntry) && (whiteList == null || whiteList.Contains(rawEntry.Key)))
                                {
                                    current.Add(new SearchMetadataEntry(rawEntry.Key, rawEntry.Name, filterEntry.Info));
                                }
                            }
                        }
                        else
                        {
                            // This branch reads data, so instances that rely on the shared cache
                            // also apply the whitelist when no filter is set.
                            if ((whiteList != null) && (data != null))
                            {
                                current = new SearchMetadataEntries();
                                foreach (SearchMetadataEntry entry in data)
                                {
                                    if (whiteList.Contains(entry.Key))
                                        current.Add(entry);
                                }                                
                            }
                            else
                                current = new SearchMetadataEntries(data);
                        }

                        // Walking the sort keys from last to first makes the first sort key the
                        // last one passed to MakeFirst. With sort [A,B,C] and only A and C in the
                        // view, currentSortCount ends at 2.
                        if ((current.Count > 0) && (sort != null))
                        {
                            for (int i = sort.Count - 1; i >= 0; i--)
                            {
                                SearchMetadataEntry entry;
                                if (current.TryGetValue(sort[i], out entry))
                                {
                                    current.MakeFirst(entry);
                                    currentSortCount++;
                                }
                            }
                        }
                    }
                }
                return current;
            }
        }

        /// <summary>
        /// Zero when no raw data is available.
        /// </summary>
        public int Count
        {
            get
            {
                SearchMetadataEntries current = Current;
                if (current != null)
                    return current.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// A null KeyPrefix is turned into an empty string.
        /// </summary>
        public string TermValuePrefix
        { get { return RawData.KeyPrefix ?? string.Empty; } }

        /// <summary>
        /// Joins the enum name and key with an underscore. AddMetadata builds the same string
        /// inline, so both must stay in step.
        /// </summary>
        public static string GetKey(MetadataConsumer searchType, string key)
        {
            return searchType.ToString() + "_" + key;
        }

        /// <summary>
        /// When the key is missing it logs at Info level and returns null rather than throwing.
        /// </summary>
        public static SearchMetadataEntries GetMetadata(MetadataConsumer searchType, string key)
        {
            string dict = GetKey(searchType, key);
            if (metadata.ContainsKey(dict))
                return metadata[dict];
            else
            {
                AppUtils.Logger.Info("SearchParameterMetadata: Metadaten unbekannt für '" + dict + "'.");
                return null;
            }
        }

        private static void AddMetadata(MetadataConsumer searchType, string key, SearchMetadataEntries metadata)
        {
            // Dictionary.Add throws ArgumentException if the same consumer and key are stored
            // twice.
            SearchParameterMetadata.metadata.Add(searchType.ToString() + "_" + key, metadata);
        }

        /// <summary>
        /// Each block is fetched by the name it was added under in Initialize and cast to the same
        /// generic type, so names and types here must match those there.
        /// </summary>
        private static void xmlInterfaceRequest_Succeeded(XmlInterfaceRequestBase<object> request)
        {
            var mscSearchMetadata = ((SearchMetadataParameters<MSC_SearchMetadata>)request["MSC"]).Metadata;
            foreach (var metadataEntry in mscSearchMetadata)
                AddMetadata(MetadataConsumer.RTS_COMMON, metadataEntry.Key, metadataEntry.Value);

            var stkFinderMetadata = ((SearchMetadataParameters<STK_FinderMetadata>)request["STK"]).Metadata;
            foreach (var metadataEntry in stkFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_STOCK, metadataEntry.Key, metadataEntry.Value);

            var bndFinderMetadata = ((SearchMetadataParameters<BND_FinderMetadata>)request["BND"]).Metadata;
            foreach (var metadataEntry in bndFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_BOND, metadataEntry.Key, metadataEntry.Value);

            var fndFinderMetadata = ((SearchMetadataParameters<FND_FinderMetadata>)request["FND"]).Metadata;
            foreach (var metadataEntry in fndFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_FOND, metadataEntry.Key, metadataEntry.Value);

            var futFinderMetadata = ((SearchMetadataParameters<FUT_FinderMetadata>)request["FUT"]).Metadata;
            foreach (var metadataEntry in futFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_FUT, metadataEntry.Key, metadataEntry.Value);

            var optFinderMetadata = ((SearchMetadataParameters<OPT_FinderMetadata>)request["OPT"]).Metadata;
            foreach (var metadataEntry in optFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_OPTION, metadataEntry.Key, metadataEntry.Value);

            var wntFinderMetadata = ((SearchMetadataParameters<WNT_FinderMetadata>)request["WNT"]).Metadata;
            foreach (var metadataEntry in wntFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_WARRANT, metadataEntry.Key, metadataEntry.Value);

            // CER entries are registered under both RTS_CERT and RTS_LEVERAGE_PRODUCTS, so the two
            // consumers share the same entry objects.
            var cerFinderMetadata = ((SearchMetadataParameters<CER_FinderMetadata>)request["CER"]).Metadata;
            foreach (var metadataEntry in cerFinderMetadata)
            {
                AddMetadata(MetadataConsumer.RTS_CERT, metadataEntry.Key, metadataEntry.Value);
                AddMetadata(MetadataConsumer.RTS_LEVERAGE_PRODUCTS, metadataEntry.Key, metadataEntry.Value);
            }

            var bndIrFinderMetaData = ((SearchMetadataParameters<BND_IssuerFinderMetaData>)request["BND_IR"]).Metadata;
            foreach (var metadataEntry in bndIrFinderMetaData)
                AddMetadata(MetadataConsumer.RTS_ISSUER_RATINGS, metadataEntry.Key, metadataEntry.Value);

            var cdsFinderMetadata = ((SearchMetadataParameters<CDS_FinderMetadata>)request["CDS"]).Metadata;
            foreach (var metadataEntry in cdsFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_CDS_FINDER, metadataEntry.Key, metadataEntry.Value);

            var rscFinderMetadata = ((SearchMetadataParameters<RSC_FinderMetadata>)request["RSC"]).Metadata;
            foreach (var metadataEntry in rscFinderMetadata)
                AddMetadata(MetadataConsumer.RTS_ANALYSIS, metadataEntry.Key, metadataEntry.Value);

            var merFinderMetaData = ((SearchMetadataParameters<MER_FinderMetadata>)request["MER"]).Metadata;
            foreach (var metadataEntry in merFinderMetaData)
                AddMetadata(MetadataConsumer.RTS_MER_FINDER, metadataEntry.Key, metadataEntry.Value);  
           
            // This branch must mirror the one in Initialize, because only the blocks added there
            // exist in the request.
            if (DataCore.Permissions.IsDZUser)
            {
                var GisFinderMetaData = ((SearchMetadataParameters<GIS_FinderMetadata>)request["GIS_FINDER"]).Metadata;
                foreach (var metadataEntry in GisFinderMetaData)
                    AddMetadata(MetadataConsumer.RTS_GIS_FINDER, metadataEntry.Key, metadataEntry.Value);


                var GisResourceFinderMetaData = ((SearchMetadataParameters<GIS_ResearchFinderMetadata>)request["GIS_RESEARCH_FINDER"]).Metadata;
                foreach (var metadataEntry in GisResourceFinderMetaData)
                    AddMetadata(MetadataConsumer.RTS_GIS_RESEARCH, metadataEntry.Key, metadataEntry.Value);
            }
            else
            {
                // ECD was added as EconoDaySearchMetadataParameters, so it is cast to that type
                // first and then to SearchMetadataParameters<ED_MetaData> to reach Metadata.
                var EDFinderMetaData = ((SearchMetadataParameters<ED_MetaData>)(EconoDaySearchMetadataParameters)request["ECD"]).Metadata;
                foreach (var metadataEntry in EDFinderMetaData)
                    AddMetadata(MetadataConsumer.RTS_ECONODAY, metadataEntry.Key, metadataEntry.Value);

                var GARVELIAResearchFinderMetaData = ((SearchMetadataParameters<GARVELIA_ResearchFinderMetadata>)request["GARVELIA_RESEARCH"]).Metadata;
                foreach (var metadataEntry in GARVELIAResearchFinderMetaData)
                    AddMetadata(MetadataConsumer.RTS_GARVELIA_RESEARCH, metadataEntry.Key, metadataEntry.Value);
            }


            // Raised only after every block has been stored, so subscribers see a complete cache.
            OnInitialized();
        }

        /// <summary>
        /// Only logs. isInitialized stays false and Initialized is not raised, so callbacks waiting
        /// through Initialize(callback) are not called.
        /// </summary>
        private static void xmlInterfaceRequest_Failed(XmlInterfaceRequestBase<object> request, Exception ex)
        {
            AppUtils.Logger.Info("SearchParameterMetadata: Anfrage der Metadaten fehlgeschlagen (Failed). " + Environment.NewLine + ex.ToString());
        }

        public static event EventHandler Initialized;
        /// <summary>
        /// Handlers run while syncRoot is held, and the sender passed is null.
        /// </summary>
        private static void OnInitialized()
        {
            lock (syncRoot)
            {
                // Request has been completed
                isInitialized = true;

                if (Initialized != null)
                    Initialized(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns as soon as BeginRequest is called; results arrive later through the success or
        /// failure handler. Exceptions while building or starting the request are logged, not
        /// rethrown.
        /// </summary>
        public static void Initialize(WebRequestServer webRequestServer, DataCore dataCore)
        {
            try
            {
                XmlInterfaceRequest request = new XmlInterfaceRequest(xmlInterfaceRequest_Succeeded, xmlInterfaceRequest_Failed);
                request.Add(new SearchMetadataParameters<MSC_SearchMetadata>("MSC"));
                request.Add(new SearchMetadataParameters<STK_FinderMetadata>("STK"));
                request.Add(new SearchMetadataParameters<BND_FinderMetadata>("BND"));
                request.Add(new SearchMetadataParameters<FND_FinderMetadata>("FND"));
                request.Add(new SearchMetadataParameters<FUT_FinderMetadata>("FUT"));
                request.Add(new SearchMetadataParameters<OPT_FinderMetadata>("OPT"));
                request.Add(new SearchMetadataParameters<BND_IssuerFinderMetaData>("BND_IR"));
                request.Add(new SearchMetadataParameters<CDS_FinderMetadata>("CDS"));

                // RSC uses its own parameter type, which also receives a permission flag from the
                // search server.
                request.Add(new SearchMetadataAnalysisParameters<RSC_FinderMetadata>("RSC", dataCore.SearchServer.IsUserForAnalysisWebSimPermis));

                request.Add(new SearchMetadataParameters<MER_FinderMetadata>("MER"));

                // A provider preference is added only when both the setting and the matching
                // permission are true. SMF wins if both pairs hold, and neither pair adds nothing.
                bool useSmfPref = AppUtils.Settings.GetBool("SMF_PROVIDER_PREFERENCE", false);
                bool useSmfData = dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.SmfData);
                bool useSedexPref = AppUtils.Settings.GetBool("SEDEX_PROVIDER_PREFERENCE", false);
                bool useSedexData = dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.SedexData);

                SearchMetadataParameters<WNT_FinderMetadata> wntFinderMetadataParameters = new SearchMetadataParameters<WNT_FinderMetadata>("WNT");
                SearchMetadataParameters<CER_FinderMetadata> cerFinderMetadataParameters = new SearchMetadataParameters<CER_FinderMetadata>("CER");

                if (useSmfPref && useSmfData)
                {
                    wntFinderMetadataParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("providerPreference", "SMF"));
                    cerFinderMetadataParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("providerPreference", "SMF"));
                }
                else if (useSedexPref && useSedexData)
                {
                    wntFinderMetadataParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("providerPreference", "SEDEX"));
                    cerFinderMetadataParameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("providerPreference", "SEDEX"));
                }

                request.Add(wntFinderMetadataParameters);
                request.Add(cerFinderMetadataParameters);

                // The same check is repeated in the success handler to decide which blocks to read
                // back.
                if (DataCore.Permissions.IsDZUser)
                {
                    // GIS Finder
                    request.Add(new SearchMetadataParameters<GIS_FinderMetadata>("GIS_FINDER"));
                    request.Add(new SearchMetadataParameters<GIS_ResearchFinderMetadata>("GIS_RESEARCH_FINDER"));
                }
                else
                {
                    request.Add(new EconoDaySearchMetadataParameters("ECD"));
                    request.Add(new SearchMetadataParameters<GARVELIA_ResearchFinderMetadata>("GARVELIA_RESEARCH"));
                }

                webRequestServer.BeginRequest(request);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SearchParameterMetadata: Anfrage der Metadaten fehlgeschlagen (BeginRequest). " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// If initialization already finished, the callback runs at once on the calling thread with
        /// a null sender. Otherwise it is subscribed to Initialized and runs when the request
        /// succeeds.
        /// </summary>
        public static void Initialize(EventHandler callback)
        {
            lock (syncRoot)
            {
                if (isInitialized)
                    callback(null, EventArgs.Empty);
                else
                    Initialized += callback;
            }
        }

        /// <summary>
        /// The filter is first passed through CheckFilter, and the change test compares references.
        /// For market ids GetMarketFilter returns a new object each call, so every non-null filter
        /// counts as a change. For "optiontype" the result is null, so Changed fires only when a
        /// previous filter was set.
        /// </summary>
        public void SetFilter(SearchMetadataEntries filter, bool forceUpdate)
        {
            filter = CheckFilter(filter);
            if (filter != this.filter)
            {
                this.filter = filter;
                current = null;
                OnChanged(SearchMetadataChangedType.Filter, forceUpdate);
            }            
        }

        /// <summary>
        /// Sort changes always request a forced update.
        /// </summary>
        private void sort_Changed(object sender, EventArgs e)
        {
            current = null;
            OnChanged(SearchMetadataChangedType.Sort, true);
        }

        /// <summary>
        /// Scans the built view linearly, so a key removed by the filter or whitelist returns
        /// false.
        /// </summary>
        public bool ContainsKey(string key)
        {
            foreach (SearchMetadataEntry entry in Current)
            {
                if (entry.Key == key)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Spreads counts from the filter's segment keys onto the raw market entries whose keys
        /// combine several segments. With raw keys "~^(A|B)$" and "A" and filter A=3, B=2, the
        /// combined key gets 3+2=5 and "A" gets 3. The result is keyed by raw market keys, so it
        /// lines up with the lookup in Current.
        /// </summary>
        private SearchMetadataEntries GetMarketFilter(SearchMetadataEntries filter)
        {
            const string Term = "~^(";
            const string ReverseTerm = ")$";
            const char SeparatorChar = '|';
            Dictionary<string, List<SearchMetadataEntry>> markets = new Dictionary<string, List<SearchMetadataEntry>>();
            foreach (SearchMetadataEntry market in RawData)
            {
                string key = market.Key;
                // The prefix and suffix are removed separately, so a key with only one of them
                // still has that one stripped.
                if (key.StartsWith(Term)) key = key.Substring(Term.Length);
                if (key.EndsWith(ReverseTerm)) key = key.Substring(0, key.Length - ReverseTerm.Length);
                foreach (string segment in key.Split(SeparatorChar))
                {
                    List<SearchMetadataEntry> combinedMarkets;
                    if (!markets.TryGetValue(segment, out combinedMarkets))
                    {
                        combinedMarkets = new List<SearchMetadataEntry>();
                        markets.Add(segment, combinedMarkets);
                    }
                    // Stops a market from being listed twice under a segment when its key repeats
                    // that segment, such as "A|A".
                    if (!combinedMarkets.Contains(market))
                        combinedMarkets.Add(market);
                }
            }
            SearchMetadataEntries combinedFilter = new SearchMetadataEntries();
            foreach (SearchMetadataEntry segment in filter)
            {
                List<SearchMetadataEntry> combinedMarkets;
                int count;
                // Filter entries whose key matches no segment, or whose Info does not parse as an
                // int, add nothing.
                if (markets.TryGetValue(segment.Key, out combinedMarkets) && int.TryParse(segment.Info, out count))
                {
                    foreach (SearchMetadataEntry combinedMarket in combinedMarkets)
                    {
                        SearchMetadataEntry combinedFilterEntry;
                        if (combinedFilter.TryGetValue(combinedMarket.Key, out combinedFilterEntry))
                        {
                            // A market reached through several segments accumulates their counts
                            // in its Info string.
                            combinedFilterEntry.Info = (int.Parse(combinedFilterEntry.Info) + count).ToString();
                        }
                        else
                        {
                            combinedFilterEntry = new SearchMetadataEntry(combinedMarket.Key, combinedMarket.Name, count.ToString());
                            combinedFilter.Add(combinedFilterEntry);
                        }
                    }
                }
            }
            return combinedFilter;
        }

        /// <summary>
        /// The id is matched in lower case. "market" and "markets" get their counts redistributed,
        /// "optiontype" discards any filter so its view is never filtered, and all other ids pass
        /// through unchanged.
        /// </summary>
        internal SearchMetadataEntries CheckFilter(SearchMetadataEntries filter)
        {
            if (filter != null)
            {
                switch (id.ToLower())
                {
                    case "market":
                    case "markets":
                        filter = GetMarketFilter(filter);
                        break;
                    case "optiontype":
                        filter = null;
                        break;
                }
            }
            return filter;
        }
        #endregion // PRIVATES

        #region IEnumerable-Implementierung
        /// <summary>
        /// Hands out an empty enumerator when no raw data exists, so foreach over an instance
        /// yields nothing instead of failing.
        /// </summary>
        public IEnumerator<SearchMetadataEntry> GetEnumerator()
        {
            SearchMetadataEntries current = Current;
            if (current != null)
                return current.GetEnumerator();
            else
                return new List<SearchMetadataEntry>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
