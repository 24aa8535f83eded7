using System;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Data.Search.SearchServer
{
    /// <summary>
    /// TS Such Server
    /// 
    /// Nimmt TS Anfragen entgegen, hängt Parameter an,
    /// leitet Anfragen an Hintergrund weiter, wertet Antworten für Anwendungsebene aus und führt aufrufer Callback aus.
    /// </summary>
    public class SearchServer
    {
        #region Constants

        /// <summary>
        /// Constant for the MSC_Chains search that is always included in the MSC_BsicQuoteSearch
        /// </summary>
        public const string KEY_CHAIN_REQUEST = "QuickSearch_Chains";

        #endregion

        #region Fields

        /// <summary>
        /// dataCore von außen für Cache benötigt
        /// </summary>
        private DataCore dataCore;

        /// <summary>
        /// Internal cache for SearchServer. <Id, Queue<QueueObject>>
        /// </summary>
        private Dictionary<string, Queue<QueueObject>> internalCache = new Dictionary<string, Queue<QueueObject>>();

        /// <summary>
        /// Lock object for internal cache
        /// </summary>
        private object lockObject = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="dataCore"></param>
        public SearchServer(DataCore dataCore)
        {
            // The stored core is used later for its WebRequestServer, which every search posts to,
            // and for FieldServer.FieldCache, which each result's field manager writes into.
            this.dataCore = dataCore;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Checks if the user has the needed permissions for websim search
        /// </summary>
        public bool IsUserForAnalysisWebSimPermis
        {
            get
            {
                // Evaluated again on each read through the shared permissions instance, so a
                // permission change takes effect on the next analysis request without rebuilding
                // this server.
                return DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.Websim);
            }
        }

        /// <summary>
        /// Checks if the user has the needed permissions for aktiencheck search
        /// </summary>
        public bool IsUserForAnalysisAktiencheckPermis
        {
            get
            {
                // Read together with the WebSim flag by
                // CreateAddtionalParametersForAnalysisSearch; the two flags decide which
                // providerId value an analysis search carries, or whether it carries one at all.
                return DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.SearchResearch);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Make a Quicksearch request. AdditionalParameters of the dataobject will be added.
        /// Filtertypes are added.
        /// </summary>
        /// <param name="id">request id</param>
        /// <param name="searchReceive">callback after xml answer</param>
        /// <param name="dataInfo">information for search</param>
        /// <param name="filterType">specifies the possible instrument types to search for</param>
        public void DoQuickSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestDataInfoObjectQuickSearch dataInfo, string filterType = "")
        {
            // Becomes true if any requested type is MSC, whatever its position; it then switches
            // the basic block to the MSC form, which sends filterMSC instead of a filterType.
            bool doMscSearch = false;
            foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
            {
                if (instrumentType == InstrumentTypeEnum.MSC)
                {
                    doMscSearch = true;
                }
            }

            // With no instrument types the method only logs and returns, so the caller's delegate
            // is never invoked and nothing is posted for this id.
            if (dataInfo.InstrumentTypesToSearch.Length == 0)
            {
                AppUtils.Logger.Info("SearchServer.DoCommonSearch: Suche ohne InstrumentTypes nicht möglich.");
                return;
            }

            // The key is the raw id with no separator, so ProcessSucceededCallback splits it into
            // that single key; the finder tells CreateSearchRequestResult to read the block as a
            // basic quote search.
            SearchRequestIdentifier identifier = new SearchRequestIdentifier(id, SearchRequestFinder.MSC_BasicQuoteSearch, searchReceive);

            // Both answers and transport failures come back through this server's own callbacks;
            // no Locales are set here, unlike the finder searches, which ask for "de".
            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>(new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunction), new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction), identifier);

            // The parameter id equals the request id, which is what lets ProcessSucceededCallback
            // find this block again with TryGetValue(id) when the answer arrives.
            Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch> sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch>(id, dataInfo.Query, dataInfo.Offset, dataInfo.Count, dataInfo.SortBy, dataInfo.Ascending, false);
            
            // RequestOnlyChain skips the basic block entirely, so the request then carries only
            // the chain block added below.
            if (dataInfo.QuickSearchChainStatus != QuickSearchChainStatus.RequestOnlyChain)
            {
                // Without MSC each search field is sent as a searchfield and each requested type
                // as a countType parameter, in the order the arrays hold them.
                if (doMscSearch == false)
                {
                    foreach (CommonPossibleSearchFields searchField in dataInfo.SearchFields)
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", searchField.ToString()));
                    }

                    foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("countType", instrumentType.ToString()));
                    }

                    // Example: types [STK] send filterType STK and ignore the filterType argument;
                    // two types with filterType "X" send filterType X; two types with a blank or
                    // null filterType send no filterType at all.
                    if (dataInfo.InstrumentTypesToSearch.Length == 1)
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("filterType", dataInfo.InstrumentTypesToSearch[0].ToString()));
                    }
                    else if (!string.IsNullOrWhiteSpace(filterType))
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("filterType", filterType));
                    }
                }
                else if (doMscSearch == true)
                {
                    // With MSC among the types, MSC itself is left out of the countType list and
                    // filterMSC is sent instead of any filterType, so the filterType argument has
                    // no effect on this path.
                    foreach (CommonPossibleSearchFields searchField in dataInfo.SearchFields)
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", searchField.ToString()));
                    }

                    foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
                    {
                        if (instrumentType != InstrumentTypeEnum.MSC)
                        {
                            sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("countType", instrumentType.ToString()));
                        }
                    }

                    sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("filterMSC", "true"));
                }

                // The basic block joins the request only inside the status check, so a
                // RequestOnlyChain request holds no block under the id key.
                request.Add(sp);
            }

            // Every status except RequestWithoutChain adds the chain block, so the default case
            // posts both blocks in one request and answers them together.
            if (dataInfo.QuickSearchChainStatus != QuickSearchChainStatus.RequestWithoutChain)
            {
                // The chain block uses the fixed KEY_CHAIN_REQUEST id with the same query, offset,
                // count and sort as the basic block; ProcessSucceededCallback looks it up under
                // that constant.
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_Chains> sp2 = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_Chains>(KEY_CHAIN_REQUEST, dataInfo.Query, dataInfo.Offset, dataInfo.Count, dataInfo.SortBy, dataInfo.Ascending, false);
                // The elements flag is sent as false before any search field, so it comes first
                // among the chain block's extra parameters.
                sp2.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("elements", "false"));

                foreach (CommonPossibleSearchFields searchField in dataInfo.SearchFields)
                {
                    // A vwdsymbol field also adds a chainInstrument searchfield right before it;
                    // for fields [vwdsymbol, X] the chain block sends chainInstrument, vwdsymbol,
                    // X.
                    if (searchField == CommonPossibleSearchFields.vwdsymbol)
                    {
                        sp2.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", "chainInstrument"));
                    }

                    sp2.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", searchField.ToString()));
                }

                request.Add(sp2);
            }

            // The answer reaches succeededCallbackFunction; since the identifier is not a
            // unique-id one, it goes straight to ProcessSucceededCallback without touching the
            // queue.
            dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
        }

        /// <summary>
        /// Common Search. Suche in allen Instrumenten gleichzeitig (MSCSearch). SearchFields werden 
        /// an den Request angehängt. InstrumentTypes werden um den Instrument type der jeweiligen 
        /// Anfrage ergänzt.
        /// </summary>
        /// <param name="id">Id der Anfrage</param>
        /// <param name="searchReceive">Callback Funktion</param>
        /// <param name="dataInfo">Rückgabe Objekt für Callback</param>
        public void DoCommonSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestDataInfoObjectCommonSearch dataInfo)
        {
            // DoCommonSearch runs three steps in order: detect MSC, build the key, build the
            // request; the MSC flag must be known first because both the key and the blocks depend
            // on it.
            bool doMscSearch = IsCommonSearchMSCSearch(dataInfo);

            string fullId = string.Empty;
            // Throws when no instrument types are given, before any request is built, so the
            // exception reaches the caller and no callback follows.
            CreateFullIdCommonSearch(dataInfo, out fullId, doMscSearch);

            // All blocks of a common search are basic quote searches, so one finder fits every key
            // produced by CreateFullIdCommonSearch.
            SearchRequestIdentifier identifier = new SearchRequestIdentifier(fullId, SearchRequestFinder.MSC_BasicQuoteSearch, searchReceive);
            // The block ids set by the builder, the type names and "MSC", are the same strings
            // that CreateFullIdCommonSearch joined into the key.
            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = CreateRequestParameterAndXmlInterfaceRequestCommonSearch(dataInfo, identifier, doMscSearch);

            // Posted at once with no consumer queue, so overlapping calls all run and each answer
            // reaches its own delegate.
            dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
        }

        /// <summary>
        /// Search. Suche in Instrumenten des finders. SearchFields werden an den Request
        /// angehängt. InstrumentTypes werden anhand des finders bestimmt. 
        /// </summary>
        /// <param name="id">Id der Anfrage</param>
        /// <param name="searchReceive">Callback</param>
        /// <param name="finder">zu durchsuchender finder</param>
        /// <param name="dataInfo">Rückgabe Objekt für Callback</param>
        public void DoSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestFinder finder, SearchRequestDataInfoObject[] dataInfo)
        {
            // Throws before anything is built if there are more data objects than the request
            // configuration allows.
            string fullId = CreateFullIdAndCheckMaxCount(dataInfo);
            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = null;
            
            // For a finder without a case in the builder, request is null at this point; nothing
            // in this method checks for it before posting.
            request = CreateRequestParameterAndXmlInterfaceRequest(dataInfo, finder, new SearchRequestIdentifier(fullId, finder, searchReceive));

            dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
        }

        /// <summary>
        /// Searchrequest with exactly one dataobject
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchReceive"></param>
        /// <param name="finder"></param>
        /// <param name="dataInfo"></param>
        public void DoSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestFinder finder, SearchRequestDataInfoObject dataInfo)
        {
            // Wraps the single object into a one-element array, so the key becomes its id followed
            // by one separator.
            DoSearch(id, searchReceive, finder, new SearchRequestDataInfoObject[] { dataInfo });
        }

        /// <summary>
        /// Add additional parameters to parameterobject
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="dataInfo"></param>
        private void AddAdditionalParameters(Web.XmlInterface.RequestParametersBase sp, SearchRequestDataInfoObject dataInfo)
        {
            // A null array adds nothing; null entries inside it are skipped, and each remaining
            // pair becomes one RequestedBlockTypeParameter with its Key and Value.
            if (dataInfo.AdditionalXmlParameters != null)
            {
                for (int i = 0; i < dataInfo.AdditionalXmlParameters.Length; i++)
                {
                    if (dataInfo.AdditionalXmlParameters[i] != null)
                    {
                        // The extra parameters live on the generic SearchParameters type, so sp is
                        // tested against each known finder type; a parameter object of any type
                        // not listed here receives none of the pairs.
                        if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FND_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FND_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FUT_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FUT_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.STK_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.STK_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.WNT_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.WNT_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CER_Finder>)
                        {
                            (sp as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CER_Finder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_Finder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_Finder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CDS_Finder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CDS_Finder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MER_Finder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MER_Finder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                        else if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder>)
                        {
                            ((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder>)sp).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(dataInfo.AdditionalXmlParameters[i].Key, dataInfo.AdditionalXmlParameters[i].Value));
                        }
                    }
                }
            }

            // Nach den AdditionalParameters, da diese überschrieben werden
            if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>)
            {
                // Only RSC_Finder blocks get the provider parameter, which the RSC and
                // RSC_AggregatedFinder cases in the builder both use.
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder> spRSC = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>)sp;

                // Returns null when neither analysis permission is granted, so no providerId is
                // added in that case.
                Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter temp = CreateAddtionalParametersForAnalysisSearch(spRSC);
                if (temp != null)
                {
                    spRSC.AdditionalParameters.Add(temp);
                }
            }
        }

        /// <summary>
        /// Make an ED Search. DataInfo can only handle one data object.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchReceive"></param>
        /// <param name="dataInfo"></param>
        /// <returns>Returns request parameters. TsRequester plugin needs request parameters to create new requests for expandet item.</returns>
        public Web.XmlInterface.RequestParametersBase[] DoEDSearch(string id, SearchRequestIdentifier.SearchReceiveDelegateED searchReceive, SearchRequestDataInfoObject[] dataInfo)
        {
            // Each id is followed by the separator; for ids "a" and "b" the key is "a<///>b<///>",
            // and the ED callback splits it back to ["a", "b"].
            string fullId = "";
            foreach (SearchRequestDataInfoObject obj in dataInfo)
            {
                fullId += obj.Id + "<///>";
            }

            // This request is built with no callbacks and no user data only to read the configured
            // maximum block count, and it is never posted.
            Web.XmlInterface.XmlInterfaceRequest<object> temp = new Web.XmlInterface.XmlInterfaceRequest<object>(null, null, null);

            // Too many data objects throw here, before the identifier is made or anything is
            // posted; the same limit is applied in CreateFullIdAndCheckMaxCount.
            if (dataInfo.Length > temp.Config.ParametersCountMax)
            {
                AppUtils.Logger.Info("Fehler: Die maximale Anzahl der möglichen Parameter in einen Request überschritten (SearchServer)...");
                throw new Exception("Max count of xmlRequestObjects exceeded.");
            }

            // This constructor takes the ED delegate and no finder; failedCallbackFunction uses
            // the presence of that delegate to report through it.
            SearchRequestIdentifier identifier = new SearchRequestIdentifier(fullId, searchReceive);

            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>(new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunctionED), new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction), identifier);
            // ED requests use the culture string from the application settings, while the finder
            // searches built elsewhere ask for "de".
            request.Locales = new string[] { AppUtils.Settings.CultureString };

            // Slots line up with the dataInfo indexes, so the caller can match each returned
            // parameter object to the data object it came from.
            Web.XmlInterface.RequestParametersBase[] requestResults = new Web.XmlInterface.RequestParametersBase[dataInfo.Length];
            for (int i = 0; i < dataInfo.Length; i++)
            {
                // A null entry leaves a null slot in the returned array and adds no block to the
                // request.
                if (dataInfo[i] != null)
                {

                    // The block id is the data object's own id, which must match its part of the
                    // key for the callback lookup to succeed.
                    Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.ED_Finder> sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.ED_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                    AddAdditionalParameters(sp, dataInfo[i]);
                    request.Add(sp);
                    // The returned array holds the same parameter instances that were added to the
                    // request.
                    requestResults[i] = sp;
                }
            }

            dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);

            // The array is returned right after posting, before any answer has arrived.
            return requestResults;
        }

        /// <summary>
        /// Make ED Search. DataInfo can only handle one data object.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchReceive"></param>
        /// <param name="dataInfo"></param>
        /// <returns>Returns request parameters. TsRequester plugin needs request parameters to create new requests for expandet item.</returns>
        public Web.XmlInterface.RequestParametersBase[] DoEDSearch(string id, SearchRequestIdentifier.SearchReceiveDelegateED searchReceive, SearchRequestDataInfoObject dataInfo)
        {
            // Wraps the single object, so the returned array has exactly one slot.
            return DoEDSearch(id, searchReceive, new SearchRequestDataInfoObject[] { dataInfo });
        }

        /// <summary>
        /// Callback for succeeded ED requests
        /// </summary>
        /// <param name="obj"></param>
        private void succeededCallbackFunctionED(Web.XmlInterface.XmlInterfaceRequestBase<SearchRequestIdentifier> obj)
        {
            try
            {
                // One ED result is collected for each key whose block has a non-null result with
                // releases; keys without those add nothing.
                List<SearchRequestResultED> results = new List<SearchRequestResultED>();
                SearchRequestIdentifier identifier = null;
                // Without user data there is no delegate to call, so the answer is dropped without
                // logging.
                if (obj.UserData != null)
                {
                    identifier = (SearchRequestIdentifier)obj.UserData;
                }
                else
                {
                    return;
                }

                // RemoveEmptyEntries drops the empty piece after the trailing separator, so
                // "a<///>b<///>" yields exactly two keys.
                string[] keys = identifier.Key.Split(new String[]{ "<///>" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string key in keys)
                {
                    Web.XmlInterface.RequestParametersBase requestParameterBase = null;
                    // If any key has no answered block, the callback returns at once and the
                    // caller's ED delegate is not called for this answer.
                    if (!obj.TryGetValue(key, out requestParameterBase))
                    {
                        return;
                    }

                    SearchRequestResultED result = null;
                    Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.ED_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.ED_Finder>)requestParameterBase;

                    List<SearchRequestResultEDDataObject> dataObjects = new List<SearchRequestResultEDDataObject>();
                    // A missing result or release list yields no entry for that key, so the
                    // delivered array can be shorter than the key count.
                    if (sp.Result != null && sp.Result.release != null)
                    {
                        foreach (Web.XmlInterface.GeneratedByXsd.EdRelease release in sp.Result.release)
                        {
                            // Each release is copied field by field into a data object in the
                            // order the answer lists them.
                            SearchRequestResultEDDataObject newDataObject = new SearchRequestResultEDDataObject(release.uid, release.eventCode, release.releasedFor, release.articleUrl, release.attribute, release.releasedOn, release.modifyDate, release.previousDate);
                            dataObjects.Add(newDataObject);
                        }

                        // count, offset and total are parsed without null checks; a missing or
                        // non-numeric value throws and reaches the catch below.
                        result = new SearchRequestResultED(key, sp.Metadata, int.Parse(sp.Result.count), int.Parse(sp.Result.offset), int.Parse(sp.Result.total), sp.Query, dataObjects.ToArray());

                        results.Add(result);
                    }
                }

                // All results go to the caller together in one call after every key is processed.
                identifier.DelegateSearchReceiveED(results.ToArray());
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SearchServer.succeededCallbackFunctionED(): Can not read answer...");
                AppUtils.Logger.Info(ex.ToString());
                // Parse errors go through the common failure callback, which reports ED requests
                // through the ED delegate.
                failedCallbackFunction(obj, ex);
            }
        }

        /// <summary>
        /// Callback for succeeded requests
        /// </summary>
        /// <param name="obj"></param>
        private void succeededCallbackFunction(Web.XmlInterface.XmlInterfaceRequestBase<SearchRequestIdentifier> obj)
        {
            // Answers of every non-ED request arrive here; exceptions from dispatch or parsing are
            // logged and then reported through failedCallbackFunction.
            try
            {
                SearchRequestIdentifier identifier = null;
                if (obj.UserData != null)
                {
                    identifier = (SearchRequestIdentifier)obj.UserData;

                    // Queued requests carry a unique-id identifier and need their consumer queue
                    // advanced, so they take their own path and skip the rest of this method.
                    if (identifier is SearchRequestIdentifierUniqueId)
                    {
                        succeededCallbackFunctionQueue(obj);
                        return;
                    }
                }
                else
                {
                    // Without user data there is no delegate, so the answer is dropped silently.
                    return;
                }

                // Reached only for identifiers that are not unique-id ones, that is, for requests
                // posted directly without a consumer queue.
                ProcessSucceededCallback(obj, identifier);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SearchServer.succeededCallbackFunction(): Can not read answer...");
                AppUtils.Logger.Info(ex.ToString());
                // failedCallbackFunction runs PostNextQueuedRequest only for unique-id
                // identifiers, so for the requests handled here it just logs and reports.
                failedCallbackFunction(obj, ex);
            }
        }

        /// <summary>
        /// Processes the SearchRequestIdentifier.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="identifier"></param>
        private void ProcessSucceededCallback(Web.XmlInterface.XmlInterfaceRequestBase<SearchRequestIdentifier> obj, SearchRequestIdentifier identifier)
        {
            // Collects one result per key whose block parsed successfully, plus the chain result
            // whenever a chain block is present in the answer.
            List<SearchRequestResult> results = new List<SearchRequestResult>();

            // FinderUnknown: Offset and count request (no finder request)
            if (identifier.Finder == SearchRequestFinder.Unknown)
            {
                // For the Unknown finder the delegate is called here with null, and once more at
                // the end with the array collected below.
                identifier.DelegateSearchReceive(null, SearchRequestFinder.Unknown);
            }

            // Split the Keys to find the corresponding XmlRequestObjects for the callback result objects
            string[] keys = identifier.Key.Split(new String[] { "<///>" }, StringSplitOptions.RemoveEmptyEntries);

            // Each key comes from the joined id, so its position matches the order the data
            // objects had when the request was built.
            foreach (string key in keys)
            {
                Web.XmlInterface.RequestParametersBase requestParameterBase = null;
                Web.XmlInterface.RequestParametersBase requestParameterBase2 = null;
                SearchRequestResult result = null;

                // A missing block, or the Unknown finder, leaves result null, so that key
                // contributes nothing to the array.
                if (obj.TryGetValue(key, out requestParameterBase) && identifier.Finder != SearchRequestFinder.Unknown)
                {
                    result = CreateSearchRequestResult(key, requestParameterBase, identifier.Finder);
                }

                if (result != null)
                {
                    results.Add(result);
                }

                // The chain lookup sits inside the key loop, so a chain result is appended once
                // for each key; with the single key of DoQuickSearch it appears once.
                if (obj.TryGetValue(KEY_CHAIN_REQUEST, out requestParameterBase2))
                {
                    // Chain blocks are always read as MSC_Chains, whatever finder the identifier
                    // names.
                    SearchRequestResult resultChain = CreateSearchRequestResult(KEY_CHAIN_REQUEST, requestParameterBase2, SearchRequestFinder.MSC_Chains);
                    results.Add(resultChain);
                }
            }

            // Callback
            identifier.DelegateSearchReceive(results.ToArray(), identifier.Finder);
        }

        /// <summary>
        /// Callback for failed requests
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="exception"></param>
        private void failedCallbackFunction(Web.XmlInterface.XmlInterfaceRequestBase<SearchRequestIdentifier> obj, Exception exception)
        {
            // Called by the transport on failure and by the succeeded callbacks when parsing
            // throws, so obj may hold a partly answered request.
            SearchRequestIdentifier identifier = null;
            if (obj.UserData != null)
            {
                identifier = (SearchRequestIdentifier)obj.UserData;
            }
            else
            {
                // Without user data there is no delegate, so the failure is dropped before it is
                // even logged.
                return;
            }

            // Logged before the queue is advanced and before the delegate runs, so the exception
            // text is kept even if the delegate throws.
            AppUtils.Logger.Info("SearchServer.failedCallbackFunction(): Error...");
            AppUtils.Logger.Info(exception.ToString());

            // A failed queued request frees its consumer key, so the next pending query is posted.
            SearchRequestIdentifierUniqueId uniqueIdentifier = identifier as SearchRequestIdentifierUniqueId;
            if (uniqueIdentifier != null)
            {
                lock (lockObject)
                {
                    PostNextQueuedRequest(uniqueIdentifier);
                }
            }

            // ED requests are informed through their own delegate with an empty result list.
            if (identifier.DelegateSearchReceiveED != null)
            {
                identifier.DelegateSearchReceiveED(new SearchRequestResultED[0]);
                return;
            }

            // Non-ED callers get a one-element array whose single result is built from the
            // exception text, together with the identifier's finder.
            SearchRequestResult result = new SearchRequestResult(exception.ToString());
            identifier.DelegateSearchReceive(new SearchRequestResult[] { result }, identifier.Finder);
        }

        /// <summary>
        /// Fügt additional Parameters für die Analyse Suche hinzu.
        /// Liefert null falls finder nicht passt.
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        public Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter CreateAddtionalParametersForAnalysisSearch(Web.XmlInterface.RequestParametersBase sp)
        {
            // The empty string stands for no provider and turns into a null return below.
            string result = "";
            if (sp != null)
            {
                // Both the finder parameter type and RSCAnalysisParameters qualify; any other
                // type, or null, yields null.
                if (sp is Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder> || sp is Web.XmlInterface.RSCAnalysisParameters)
                {
                    // Both permissions and WebSim alone give the first provider string; search
                    // research alone gives the second; neither gives null.
                    if (IsUserForAnalysisAktiencheckPermis && IsUserForAnalysisWebSimPermis)
                    {
                        result = "websim";
                    }
                    else if (IsUserForAnalysisAktiencheckPermis && !IsUserForAnalysisWebSimPermis)
                    {
                        result = "dpaafx";
                    }
                    else if (!IsUserForAnalysisAktiencheckPermis && IsUserForAnalysisWebSimPermis)
                    {
                        result = "websim";
                    }
                }
            }

            // Callers check for null and add nothing in that case, as AddAdditionalParameters
            // does.
            if (result == "")
            {
                return null;
            }

            // The provider goes out as a single providerId parameter with the chosen string as its
            // value.
            return new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("providerId", result);
        }

        /// <summary>
        /// Creates a search request result from request parameter base. Different finders can be used.
        /// </summary>
        /// <param name="requestParameterBase"></param>
        /// <param name="finder"></param>
        /// <returns></returns>
        private SearchRequestResult CreateSearchRequestResult(string id, Web.XmlInterface.RequestParametersBase requestParameterBase, SearchRequestFinder finder)
        {
            // Defaults apply when a finder has no case: no field manager, -1 for count, offset and
            // total, an empty query and empty metadata.
            Fields.FieldManager fieldManager = null;
            int count = -1;
            int offset = -1;
            int total = -1;
            string query = "";
            List<string> allInstruments = new List<string>();
            Dictionary<string, Web.XmlInterface.SearchMetadataEntries> metadata = new Dictionary<string, Web.XmlInterface.SearchMetadataEntries>();
            Dictionary<string, string> searchTypeCount = new Dictionary<string, string>();

            // Each branch casts the block to its finder's parameter type, so a finder that does
            // not match the block's real type throws an InvalidCastException, which the calling
            // callback catches.
            if (finder == SearchRequestFinder.RSC_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>)requestParameterBase;

                // A block without a parsed result gives null, and the caller then leaves that key
                // out of its results.
                if (sp.Result == null)
                {
                    return null;
                }

                // The last argument names the field set for this finder; each branch uses its own
                // name.
                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.RSC_Finder, Web.XmlInterface.GeneratedByXsd.RSCFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "AnalysisSearch");

                // A missing attribute keeps -1; a non-numeric one makes int.Parse throw into the
                // calling callback's catch.
                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

            }
            else if (finder == SearchRequestFinder.RSC_AggregatedFinder)
            {
                // The aggregated answer is read from the response block of an RSC_Finder parameter
                // object, matching how the builder creates that block with resultType aggregated.
                Web.XmlInterface.GeneratedByXsd.RSC_AggregatedFinder aggregated = (Web.XmlInterface.GeneratedByXsd.RSC_AggregatedFinder)((Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>)requestParameterBase).GetResponeBlock();

                if (aggregated == null)
                {
                    return null;
                }

                // This branch sets no query or metadata, so those stay at their defaults, an empty
                // string and an empty dictionary.
                count = (aggregated.count != null) ? int.Parse(aggregated.count) : -1;
                offset = (aggregated.offset != null) ? int.Parse(aggregated.offset) : -1;
                total = (aggregated.total != null) ? int.Parse(aggregated.total) : -1;

                // Aggregated answers use their own field manager class but the same
                // "AnalysisSearch" name as the plain RSC branch.
                fieldManager = new Web.Search.AggregatedAnalysisSearchFieldManager(dataCore.FieldServer.FieldCache, aggregated, "AnalysisSearch");
            }
            else if (finder == SearchRequestFinder.FND_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FND_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FND_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.FND_Finder, Web.XmlInterface.GeneratedByXsd.FNDFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "FundSearch");
            }
            else if (finder == SearchRequestFinder.BND_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.BND_Finder, Web.XmlInterface.GeneratedByXsd.BNDFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "BondSearch");
            }
            else if (finder == SearchRequestFinder.BND_IssuerFinder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder, Web.XmlInterface.GeneratedByXsd.BndIssuerRating>(dataCore.FieldServer.FieldCache, sp.Result, "IssuerRatingsSearch");
            }
            else if (finder == SearchRequestFinder.CER_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CER_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CER_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                // The query text decides the field set: a query containing the leverage-product
                // condition uses "leverageSearch", any other uses "CertificateSearch".
                if (sp.Query.Contains("dzIsLeverageProduct=='True'"))
                {
                    fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.CER_Finder, Web.XmlInterface.GeneratedByXsd.CERFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "leverageSearch");
                }
                else
                {
                    fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.CER_Finder, Web.XmlInterface.GeneratedByXsd.CERFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "CertificateSearch");
                }
            }
            else if (finder == SearchRequestFinder.FUT_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FUT_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FUT_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.FUT_Finder, Web.XmlInterface.GeneratedByXsd.FUTFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "FutureSearch");
            }
            else if (finder == SearchRequestFinder.OPT_Finder || finder == SearchRequestFinder.OPT_FinderOpra)
            {
                // Both option finders answer with OPT_Finder blocks, because the builder creates
                // OPT_Finder parameters for OPT_FinderOpra as well.
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.OPT_Finder, Web.XmlInterface.GeneratedByXsd.OPTFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "OptionSearch");
            }
            else if (finder == SearchRequestFinder.STK_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.STK_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.STK_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.STK_Finder, Web.XmlInterface.GeneratedByXsd.STKFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "EquitySearch");
            }
            else if (finder == SearchRequestFinder.WNT_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.WNT_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.WNT_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.WNT_Finder, Web.XmlInterface.GeneratedByXsd.WNTFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "WarrantSearch");
            }
            else if (finder == SearchRequestFinder.GIS_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.GIS_Finder, Web.XmlInterface.GeneratedByXsd.GISFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "OffertenSearch");
            }
            else if (finder == SearchRequestFinder.CDS_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CDS_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CDS_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.CDS_Finder, Web.XmlInterface.GeneratedByXsd.CDSFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "CdsSearch");
            }
            else if (finder == SearchRequestFinder.MSC_BasicQuoteSearch)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                // Each type count is copied into the per-type dictionary; a type that occurs twice
                // makes Dictionary.Add throw.
                foreach (var tempTypeCount in sp.Result.typecount)
                {
                    searchTypeCount.Add(tempTypeCount.type, tempTypeCount.Value);
                }

                // The field set name carries the block id, so for a common-search block with id
                // "STK" it is "CommonSTK", and for "MSC" it is "CommonMSC".
                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch, Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement>(dataCore.FieldServer.FieldCache, sp.Result, "Common" + id);
            }
            else if (finder == SearchRequestFinder.GIS_ResearchFinder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder, Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "GisResearchSearch");
            }
            else if (finder == SearchRequestFinder.MER_Finder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MER_Finder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MER_Finder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.MER_Finder, Web.XmlInterface.GeneratedByXsd.MERFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "MerSearch");
            }
            else if (finder == SearchRequestFinder.GARVELIA_ResearchFinder)
            {
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder, Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinderElement>(dataCore.FieldServer.FieldCache, sp.Result, "GarveliaResearchSearch");
            }
            else if (finder == SearchRequestFinder.MSC_Chains)
            {
                // Chain blocks come from DoQuickSearch under KEY_CHAIN_REQUEST and are read here
                // with the chain element type.
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_Chains> sp = (Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_Chains>)requestParameterBase;

                if (sp.Result == null)
                {
                    return null;
                }

                count = (sp.Result.count != null) ? int.Parse(sp.Result.count) : -1;
                offset = (sp.Result.offset != null) ? int.Parse(sp.Result.offset) : -1;
                total = (sp.Result.total != null) ? int.Parse(sp.Result.total) : -1;

                query = sp.Query;
                metadata = sp.Metadata;

                fieldManager = new Web.Search.SearchFieldManager<Web.XmlInterface.GeneratedByXsd.MSC_Chains, Web.XmlInterface.GeneratedByXsd.MSCChain>(dataCore.FieldServer.FieldCache, sp.Result, "MscChainsSearch");
            }

            if (fieldManager != null)
            {
                // Writing to the cache happens before the instruments are read, so the field cache
                // already holds them when the caller receives the result.
                fieldManager.WriteToCache();

                // Instruments are copied into a new list in the order the field manager returns
                // them.
                foreach (string instrument in fieldManager.GetInstruments())
                {
                    allInstruments.Add(instrument);
                }
            }

            // The error text is absent here; error results are built only through the string
            // constructor in the failure paths.
            return new SearchRequestResult(id, allInstruments, metadata, count, offset, total, query, fieldManager, searchTypeCount);
        }

        /// <summary>
        /// Creates an full id as key for the identifier. Multiple ids will be joined by a spezial character combination.
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        private string CreateFullIdAndCheckMaxCount(SearchRequestDataInfoObject[] dataInfo)
        {
            // For ids "x", "y" the key is "x<///>y<///>"; the trailing separator disappears when
            // the callbacks split with RemoveEmptyEntries.
            string fullId = "";
            foreach (SearchRequestDataInfoObject obj in dataInfo)
            {
                fullId += obj.Id + "<///>";
            }

            // This request only supplies Config.ParametersCountMax, the maximum number of blocks,
            // and is discarded.
            Web.XmlInterface.XmlInterfaceRequest<object> temp = new Web.XmlInterface.XmlInterfaceRequest<object>(null, null, null);

            // The limit counts data objects, including null ones, because it compares the raw
            // array length.
            if (dataInfo.Length > temp.Config.ParametersCountMax)
            {
                AppUtils.Logger.Info("Fehler: Die maximale Anzahl der möglichen Parameter in einen Request überschritten (SearchServer)...");
                throw new Exception("Max count of xmlRequestObjects exceeded.");
            }

            return fullId;
        }


        /// <summary>
        /// Creates an full id as key for the identifier. Multiple ids will be joined by a spezial character combination.
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        private void CreateFullIdCommonSearch(SearchRequestDataInfoObjectCommonSearch dataInfo, out string fullId, bool doMscSearch)
        {
            // Unlike DoQuickSearch, which returns quietly, the common search throws on an empty
            // type list, so the caller sees the error.
            if (dataInfo.InstrumentTypesToSearch.Length == 0)
            {
                AppUtils.Logger.Info("SearchServer.DoCommonSearch: Suche ohne InstrumentTypes nicht möglich.");
                throw new Exception("Invalid search. -> SearchServer.DoCommonSearch: Suche ohne InstrumentTypes nicht möglich.");
            }

            // The out parameter is assigned on every path that does not throw, as C# requires.
            fullId = string.Empty;
            // Every requested type except MSC becomes a key unless only MSC is searched. For
            // example, [STK, MSC] gives "STK<///>MSC", and the keys are STK and MSC.
            if (dataInfo.DoOnlyMscSearch == false)
            {
                // The order of types in the key follows the input array; for example [STK, MSC]
                // with DoOnlyMscSearch true skips this loop.
                foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
                {
                    if (instrumentType != InstrumentTypeEnum.MSC)
                    {
                        fullId += instrumentType.ToString() + "<///>";
                    }
                }
            }

            // "MSC" is appended without a trailing separator; if DoOnlyMscSearch is true and MSC
            // is not requested, the key stays empty and yields no keys when split.
            if (doMscSearch)
            {
                fullId += "MSC";
            }
        }

        /// <summary>
        /// Checks if the common search also searches in msc search.
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        private bool IsCommonSearchMSCSearch(SearchRequestDataInfoObjectCommonSearch dataInfo)
        {
            // Returns true if MSC appears anywhere in the requested types; duplicates make no
            // difference.
            bool doMscSearch = false;
            foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
            {
                if (instrumentType == InstrumentTypeEnum.MSC)
                {
                    doMscSearch = true;
                }
            }

            return doMscSearch;
        }

        /// <summary>
        /// Creates the Requests and the XmlRequest. 
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <param name="finder"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        private Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> CreateRequestParameterAndXmlInterfaceRequest(SearchRequestDataInfoObject[] dataInfo, SearchRequestFinder finder, SearchRequestIdentifier identifier)
        {
            // Used by both DoSearch paths and by the queue, so every finder request answers
            // through succeededCallbackFunction and fails through failedCallbackFunction.
            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>(new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunction), new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction), identifier);
            // Finder searches always ask for the "de" locale, independent of the application
            // culture used by ED requests.
            request.Locales = new string[] { "de" };

            Web.XmlInterface.RequestParametersBase[] requestResults = new Web.XmlInterface.RequestParametersBase[dataInfo.Length];
            for (int i = 0; i < dataInfo.Length; i++)
            {
                Web.XmlInterface.RequestParametersBase obj = null;
                // Null data objects add no block, so their ids, although already in the key, find
                // nothing when the answer is processed.
                if (dataInfo[i] != null)
                {
                    // Each case builds the parameter type for its finder with the data object's
                    // id, so blocks and key parts match; most cases then copy the extra pairs.
                    switch (finder)
                    {
                        case SearchRequestFinder.BND_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.BND_IssuerFinder:

                            // A sort by "name", in any case, becomes "issuername" for this finder;
                            // any other value, including null, passes unchanged.
                            string sortByBND_IssuerFinder = dataInfo[i].SortBy;
                            if (sortByBND_IssuerFinder != null && sortByBND_IssuerFinder.ToLower() == "name")
                            {
                                sortByBND_IssuerFinder = "issuername";
                            }

                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.BND_IssuerFinder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, sortByBND_IssuerFinder, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.FND_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FND_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.FUT_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.FUT_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.OPT_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.RSC_Finder:
                            // The RSC case adds the caller's pairs and the providerId first, then
                            // useLongId last.
                            Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder> sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(sp, dataInfo[i]);
                            // useLongId is added after the caller's pairs, so it follows any key
                            // of the same name that a data object supplies.
                            sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("useLongId", "true"));
                            
                            obj = sp;
                            request.Add(sp);                            
                            break;
                        case SearchRequestFinder.STK_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.STK_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.WNT_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.WNT_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.RSC_AggregatedFinder:
                            // Aggregated searches reuse the RSC_Finder parameter type;
                            // CreateSearchRequestResult then reads the response block as an
                            // aggregated answer.
                            Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder> sp2 = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.RSC_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            // resultType is added before the caller's pairs and the providerId,
                            // the reverse of the order used for useLongId above.
                            sp2.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("resultType", "aggregated"));
                            AddAdditionalParameters(sp2, dataInfo[i]);
                            obj = sp2;
                            request.Add(sp2);

                            break;
                        case SearchRequestFinder.CER_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CER_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.GIS_Finder:
                            // For this finder a "name" sort, in any case, becomes a sort by
                            // indexPosition.
                            string sortByGIS_Finder = dataInfo[i].SortBy;
                            if (sortByGIS_Finder != null && sortByGIS_Finder.ToLower() == "name")
                            {
                                sortByGIS_Finder = "indexPosition";
                            }

                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, sortByGIS_Finder, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.CDS_Finder:

                            // As for issuer ratings, a "name" sort here becomes a sort by
                            // issuername.
                            string sortByCDS_Finder = dataInfo[i].SortBy;
                            if (sortByCDS_Finder != null && sortByCDS_Finder.ToLower() == "name")
                            {
                                sortByCDS_Finder = "issuername";
                            }

                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.CDS_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, sortByCDS_Finder, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.OPT_FinderOpra:
                            // This overload passes an explicit block name and the weeklies flag
                            // from the data object; the answer is read as an OPT_Finder block.
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.OPT_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, "OPT_FinderOpra", dataInfo[i].IncludeWeeklies);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.GIS_ResearchFinder:

                            // Example: SortBy "Name" with Ascending true becomes a sort by date
                            // with Ascending false, so a name sort turns into newest first.
                            string sortByGIS_ResearchFinder = dataInfo[i].SortBy;
                            bool asc = dataInfo[i].Ascending;
                            if (sortByGIS_ResearchFinder != null && sortByGIS_ResearchFinder.ToLower() == "name")
                            {
                                sortByGIS_ResearchFinder = "date";
                                asc = false;
                            }

                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GIS_ResearchFinder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, sortByGIS_ResearchFinder, asc, "GIS_ResearchFinder", false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.MER_Finder:
                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MER_Finder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, dataInfo[i].SortBy, dataInfo[i].Ascending, false);
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        case SearchRequestFinder.GARVELIA_ResearchFinder:

                            // A "name" sort becomes publicationDate, descending, whatever
                            // Ascending the caller gave.
                            string sortByGARVELIA_ResearchFinder = dataInfo[i].SortBy;
                            bool asc2 = dataInfo[i].Ascending;
                            if (sortByGARVELIA_ResearchFinder != null && sortByGARVELIA_ResearchFinder.ToLower() == "name")
                            {
                                sortByGARVELIA_ResearchFinder = "publicationDate";
                                asc2 = false;
                            }

                            obj = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder>(dataInfo[i].Id, dataInfo[i].Query, dataInfo[i].Offset, dataInfo[i].Count, sortByGARVELIA_ResearchFinder, asc2, false);
                            // The URL prefix comes from the URL manager under the DATAMANAGER_DOC
                            // key and is added before the caller's own pairs.
                            string urlPrefix = AppUtils.UrlManager.GetUrl("DATAMANAGER_DOC");
                            (obj as Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.GARVELIA_ResearchFinder>).AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("urlPrefix", urlPrefix));
                            AddAdditionalParameters(obj, dataInfo[i]);
                            request.Add(obj);
                            break;
                        // A finder without a case ends the whole build, even if earlier data
                        // objects already produced blocks, and the method returns null instead of
                        // a request.
                        default:
                            AppUtils.Logger.Info("SearchServer.DoSearch(): Unknown finder:" + finder.ToString() + ". Can not do Search...");
                            return null;
                    }

                    requestResults[i] = obj;
                }
            }

            // The request is returned unposted; each caller starts it through the web request
            // server itself.
            return request;
        }

        /// <summary>
        /// Creates the Requests and the XmlRequest. 
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <param name="finder"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        private Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> CreateRequestParameterAndXmlInterfaceRequestCommonSearch(SearchRequestDataInfoObjectCommonSearch dataInfo, SearchRequestIdentifier identifier, bool doMscSearch)
        {
            // Builds one basic quote block per non-MSC type plus an optional MSC block, all
            // answered through the same pair of callbacks.
            Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>(new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunction), new Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction), identifier);

            // When only MSC is searched, no per-type blocks are built, matching the key, which
            // then holds only "MSC".
            if (dataInfo.DoOnlyMscSearch == false)
            {
                foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
                {
                    if (instrumentType != InstrumentTypeEnum.MSC)
                    {
                        Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch> sp = null;

                        // The type being paged, or every type when ActualInstrumentTypeToSearch is
                        // Unspecified, gets the caller's offset and count.
                        if (dataInfo.ActualInstrumentTypeToSearch == instrumentType || dataInfo.ActualInstrumentTypeToSearch == InstrumentTypeEnum.Unspecified)
                        {
                            sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch>(instrumentType.ToString(), dataInfo.Query, dataInfo.Offset, dataInfo.Count, dataInfo.SortBy, dataInfo.Ascending, false);
                        }
                        else
                        {
                            // Other types ask for one row from offset 0; example: actual STK with
                            // offset 20 and count 10 gives STK 20/10, every other type 0/1.
                            sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch>(instrumentType.ToString(), dataInfo.Query, 0, 1, dataInfo.SortBy, dataInfo.Ascending, false);
                        }

                        foreach (CommonPossibleSearchFields searchField in dataInfo.SearchFields)
                        {
                            sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", searchField.ToString()));
                        }

                        // Each per-type block counts and filters by its own type only, so its
                        // totals cover that single type.
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("countType", instrumentType.ToString()));
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("filterType", instrumentType.ToString()));

                        // Every country becomes a market parameter and every currency a currency
                        // parameter; empty lists add none.
                        foreach (string country in dataInfo.Countries)
                        {
                            sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("market", country));
                        }

                        foreach (string country in dataInfo.Currencies)
                        {
                            sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("currency", country));
                        }

                        request.Add(sp);
                    }
                }
            }

            // The MSC block counts all non-MSC types at once, and its answer is stored under the
            // key "MSC".
            if (doMscSearch)
            {
                // Next to the per-type blocks the MSC block asks for one row; example:
                // DoOnlyMscSearch false with count 10 sends count 1, true sends 10.
                int count = dataInfo.Count;
                if (dataInfo.DoOnlyMscSearch == false)
                {
                    count = 1;
                }

                // The MSC block keeps the caller's offset even when its count is reduced to 1.
                Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch> sp = new Web.XmlInterface.SearchParameters<Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch>("MSC", dataInfo.Query, dataInfo.Offset, count, dataInfo.SortBy, dataInfo.Ascending, false);

                foreach (CommonPossibleSearchFields searchField in dataInfo.SearchFields)
                {
                    sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("searchfield", searchField.ToString()));
                }

                foreach (InstrumentTypeEnum instrumentType in dataInfo.InstrumentTypesToSearch)
                {
                    if (instrumentType != InstrumentTypeEnum.MSC)
                    {
                        sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("countType", instrumentType.ToString()));
                    }
                }

                foreach (string country in dataInfo.Countries)
                {
                    sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("market", country));
                }

                foreach (string country in dataInfo.Currencies)
                {
                    sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("currency", country));
                }

                // filterMSC is added last, after the search fields, count types, markets and
                // currencies.
                sp.AdditionalParameters.Add(new Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("filterMSC", "true"));

                request.Add(sp);
            }

            return request;
        }

        /// <summary>
        /// Provides a new architecture:
        /// Each Request gets a consumer id. If there is already a request
        /// in process, the new request will NOT be posted to the xmlifc.
        /// It will be enqueued on internalCache. If the pending request
        /// has been finished and the callback method get's executed,
        /// the next request is posted to the xmlifc.
        /// 
        /// In fact a pipeline is being established so that the xmlifc only 
        /// gets the next new request after the last ones callback has been executed.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchReceive"></param>
        /// <param name="finder"></param>
        /// <param name="dataInfo"></param>
        /// <param name="consumer"></param>
        public void DoSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestFinder finder, SearchRequestDataInfoObject[] dataInfo, object consumer)
        {
            // Same key rule and block limit as the direct DoSearch; a limit breach throws before
            // the queue is touched.
            string fullId = CreateFullIdAndCheckMaxCount(dataInfo);

            // The key is the consumer's hash code followed by id; hash 42 with id "list" gives
            // "42list". A null consumer throws here.
            string consumerUniqueId = consumer.GetHashCode() + id;

            // The unique id makes succeededCallbackFunction route the answer through the queue
            // path instead of processing it directly.
            SearchRequestIdentifierUniqueId identifier = new SearchRequestIdentifierUniqueId(fullId, finder, searchReceive, consumerUniqueId);
            QueueObject newQueueObj = new QueueObject(identifier, finder, dataInfo);            

            // The lock serializes queue changes with the callbacks, which advance the queue under
            // the same lock object.
            lock (lockObject)
            {
                Queue<QueueObject> tempQueue = null;
                // Trace: A is posted and queued as [A]; B arrives and the queue becomes [B]
                // unposted; A answers, B is not A so nothing is dequeued and B is posted; B
                // answers, B is dequeued and the entry removed.
                if (internalCache.TryGetValue(consumerUniqueId, out tempQueue))
                {
                    // Kill old entry and replace with newest query
                    internalCache[consumerUniqueId].Dequeue();
                    // The queue never grows beyond one object, so only the newest waiting query
                    // for a consumer key is ever posted.
                    internalCache[consumerUniqueId].Enqueue(newQueueObj);
                }
                else
                {
                    // No entry means nothing is in flight for this key, so the query is queued and
                    // posted at once.
                    tempQueue = new Queue<QueueObject>();
                    tempQueue.Enqueue(newQueueObj);                    
                    internalCache.Add(consumerUniqueId, tempQueue);

                    // The request is posted while the lock is still held, so its entry exists
                    // before any callback for it can look it up.
                    Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = CreateRequestParameterAndXmlInterfaceRequest(dataInfo, finder, identifier);
                    dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
                }
            }           
        }

        /// <summary>
        /// Holds what is needed to rebuild a queued request later: the identifier plus either the
        /// finder with its data objects or one common-search data object.
        /// </summary>
        public class QueueObject
        {
            private SearchRequestIdentifierUniqueId identifier;
            private SearchRequestDataInfoObject[] dataInfo;
            private SearchRequestDataInfoObjectCommonSearch dataInfoCommonSearch;
            /// <summary>
            /// Starts as Unknown and stays so for common-search entries, whose finder lives in the
            /// identifier instead.
            /// </summary>
            private SearchRequestFinder finder = SearchRequestFinder.Unknown;

            public QueueObject(SearchRequestIdentifierUniqueId identifier, SearchRequestFinder finder, SearchRequestDataInfoObject[] dataInfo)
            {
                this.identifier = identifier;
                this.finder = finder;
                this.dataInfo = dataInfo;
            }

            /// <summary>
            /// Leaves the finder and the data-object array unset; IsCommonSearch then reports true
            /// because the common-search data is set.
            /// </summary>
            public QueueObject(SearchRequestIdentifierUniqueId identifier, SearchRequestDataInfoObjectCommonSearch dataInfo)
            {
                this.identifier = identifier;
                this.dataInfoCommonSearch = dataInfo;
            }

            public SearchRequestIdentifierUniqueId Identifier
            {
                get
                {
                    return identifier;
                }
            }
            
            public SearchRequestFinder Finder
            {
                get
                {
                    return finder;    
                }               
            }

            public SearchRequestDataInfoObject[] DataInfo
            {
                get
                {
                    return dataInfo;
                }
            }

            public SearchRequestDataInfoObjectCommonSearch DataInfoCommonSearch
            {
                get
                {                    
                    return dataInfoCommonSearch;
                }
            }

            /// <summary>
            /// True exactly when the common-search constructor was used, which tells
            /// PostNextQueuedRequest which builder to call.
            /// </summary>
            public bool IsCommonSearch
            {
                get
                {
                    if (dataInfoCommonSearch != null)
                    {
                        return true;
                    }

                    return false;
                }
            }

        }
        
        /// <summary>
        /// Takes the finished request off its consumer's queue and posts the next pending one.
        /// Returns false when no queue exists for the consumer key. Called under lockObject.
        /// </summary>
        private bool PostNextQueuedRequest(SearchRequestIdentifierUniqueId identifier)
        {
            // check if there are pending requests
            Queue<QueueObject> temp = null;
            // A missing entry means no queue exists for this consumer key any more.
            if (internalCache.TryGetValue(identifier.UniqueId, out temp))
            {
                // Remove the finished request, unless it has already been replaced by a newer one
                if (temp.Count > 0 && temp.Peek().Identifier == identifier)
                {
                    // Identifiers are compared by reference, so only the exact object that was
                    // posted removes its own entry from the head.
                    temp.Dequeue();
                }

                // Removing the emptied queue is what lets the next call for this key post
                // immediately instead of waiting.
                if (temp.Count == 0)
                {
                    // If not -> delete internalCache entry
                    internalCache.Remove(identifier.UniqueId);
                }
                else
                {
                    // If there is a new queue object, post it to the request
                    QueueObject tempQueueObj = temp.Peek();
                    // The pending head is posted but stays in the queue, so its own answer later
                    // dequeues it by reference.
                    Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = null;
                    if (tempQueueObj.IsCommonSearch == false)
                    {
                        // The rebuild reuses the stored identifier, so the answer again carries
                        // the unique id and comes back through this queue path.
                        request = CreateRequestParameterAndXmlInterfaceRequest(tempQueueObj.DataInfo, tempQueueObj.Finder, tempQueueObj.Identifier);
                    }
                    else
                    {
                        // The MSC flag is recomputed from the stored data object, because only the
                        // data object is kept in the queue.
                        bool doMscSearch = IsCommonSearchMSCSearch(tempQueueObj.DataInfoCommonSearch);
                        request = CreateRequestParameterAndXmlInterfaceRequestCommonSearch(tempQueueObj.DataInfoCommonSearch, tempQueueObj.Identifier, doMscSearch);
                    }

                    dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
                }
            }
            // True whenever an entry existed for the key, whether or not a new request was posted.
            return temp != null;
        }

        /// <summary>
        /// Callback function for succeeded requests from queue. 
        /// Checks if there are pending requests on internal cache.
        /// If so, post them to the request server.
        /// </summary>
        /// <param name="obj"></param>
        private void succeededCallbackFunctionQueue(Web.XmlInterface.XmlInterfaceRequestBase<SearchRequestIdentifier> obj)
        {
            // The queue is advanced before results are built, so a failure while parsing this
            // answer cannot stall later queries for the same key.
            try
            {
                SearchRequestIdentifierUniqueId identifier = null;
                // The is-test also excludes null, so an answer without user data is dropped
                // silently.
                if (obj.UserData is SearchRequestIdentifierUniqueId)
                {
                    identifier = (SearchRequestIdentifierUniqueId)obj.UserData;
                }
                else
                {
                    return;
                }

                // Queue changes happen under the lock, but result building and the caller's
                // delegate run outside it.
                lock (lockObject)
                {
                    // An unknown consumer key is only logged; the answer is still handed to the caller below.
                    if (!PostNextQueuedRequest(identifier))
                    {
                        AppUtils.Logger.Info("SearchServer.succeededCallbackFunction(): Unknown consumer. Can not process request");
                    }
                }

                // The results of the finished query are still delivered even if a newer query for
                // the key has already been posted.
                ProcessSucceededCallback(obj, identifier);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SearchServer.succeededCallbackFunctionQueue(): Can not read answer...");
                AppUtils.Logger.Info(ex.ToString());
                // The error goes straight to the caller's delegate; failedCallbackFunction would
                // also run PostNextQueuedRequest for this identifier a second time.
                SearchRequestIdentifier failedIdentifier = obj.UserData as SearchRequestIdentifier;
                if (failedIdentifier != null)
                {
                    failedIdentifier.DelegateSearchReceive(new SearchRequestResult[] { new SearchRequestResult(ex.ToString()) }, failedIdentifier.Finder);
                }
            }
        }

        /// <summary>
        /// Make a common search.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchReceive"></param>
        /// <param name="dataInfo"></param>
        /// <param name="consumer"></param>
        public void DoCommonSearch(string id, SearchRequestIdentifier.SearchReceiveDelegate searchReceive, SearchRequestDataInfoObjectCommonSearch dataInfo, object consumer)
        {
            // Same detection, key and empty-type exception as the direct DoCommonSearch; the
            // exception is thrown before the queue is touched.
            bool doMscSearch = IsCommonSearchMSCSearch(dataInfo);

            string fullId = string.Empty;
            CreateFullIdCommonSearch(dataInfo, out fullId, doMscSearch);

            // Built the same way as in the queued DoSearch, so both overloads share one key space
            // for the same consumer and id.
            string consumerUniqueId = consumer.GetHashCode() + id;

            // Create objects            
            SearchRequestIdentifierUniqueId identifier = new SearchRequestIdentifierUniqueId(fullId, SearchRequestFinder.MSC_BasicQuoteSearch, searchReceive, consumerUniqueId);
            // Stored with the common-search constructor, so a later repost goes through
            // CreateRequestParameterAndXmlInterfaceRequestCommonSearch.
            QueueObject newQueueObj = new QueueObject(identifier, dataInfo);

            // Create queue if not exists and enqueue object
            lock (lockObject)
            {
                Queue<QueueObject> tempQueue = null;
                // A waiting query for the same key is replaced here, even one queued by the queued
                // DoSearch, since both use the same key form.
                if (internalCache.TryGetValue(consumerUniqueId, out tempQueue))
                {
                    // Kill old entry and replace with newest query
                    internalCache[consumerUniqueId].Dequeue();
                    internalCache[consumerUniqueId].Enqueue(newQueueObj);
                }
                else
                {
                    tempQueue = new Queue<QueueObject>();
                    tempQueue.Enqueue(newQueueObj);
                    internalCache.Add(consumerUniqueId, tempQueue);

                    // Built and posted under the lock, so the entry exists before any answer for
                    // this identifier is processed.
                    Web.XmlInterface.XmlInterfaceRequest<SearchRequestIdentifier> request = CreateRequestParameterAndXmlInterfaceRequestCommonSearch(dataInfo, identifier, doMscSearch);

                    dataCore.WebRequestServer.BeginRequest<SearchRequestIdentifier>(request);
                }
            }
        }

        #endregion
    }
}
