/*
 * Subscribes to pages through a page service, caches the latest content of each page and passes
 * updates and failures on to consumers. Public Request and Release calls add a culture suffix to
 * the page id. RequestInternal and ReleaseInternal then count the consumers of each service
 * request under requestsLock, opening the subscription for the first consumer and closing it after
 * the last. Service callbacks fill the cache, record refused pages, move consumers when a page is
 * renamed and raise two server-wide events. PageSearch and RequestPageSearch send a search as a
 * web request and build a result page with paging links.
 */
using System;
using System.Collections.Generic;

using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.Core;

using MarketManager.Core;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data;
using MarketManager.Data.Fields;

using DataCore = MarketManager.Data.DataCore;

namespace MarketManager.Data.Pages
{
    /// <summary>
    /// Two locks guard the shared state: requestsLock for requests and the unavailable records, and
    /// cacheLock for the cache. Where both are held, requestsLock is taken first, and the page
    /// update callback takes only cacheLock; keep that order in new code.
    /// </summary>
    public class PageServer : DataCore.ServerBase, IDisposable
    {
		// work principle
		// PageServer needs a MSA service.
		// It registers the OnPageUpdate event and recieves page changed events from the MSA service.
		// Pages are cached (cache) and if an required pages is cached, its returned by a request.

		// PageServer uses PageRequest object to identify a request and respectively clients.
		// They are managed in a dictionary (requests) with the request identifier (request.pageId) as a key.

        #region enum
        public enum PageSearchType : int
        {
            /// <summary>
            /// RequestPageSearch casts the second colon field to this type; numbers with no member,
            /// such as 1, reach the default case of PageSearch and throw.
            /// </summary>
            AnyOr = 0,
            SymbolOr = 2,
            SymbolAnd = 3,
            TextOr = 4,
            TextAnd = 5,
            // The pages window (025) offers these; PageSearch looks for pages whose text holds
            // every term, as for TextAnd.
            ExactMatch = 6,
            ExactMatchMultiPage = 7,
            ExactMatchSimpleIterateCaseInsensitive = 8,
            ExactMatchDirectNav = 9,
            ExactMatchSimpleIterateCaseInsensitiveMultiPage = 10,
        }
        #endregion
        #region events
        /// <summary>
        /// Immutable payload for PageChanged; both places that build it strip the suffix, so PageId
        /// never carries the culture suffix.
        /// </summary>
        public class PageChangedEventArgs : EventArgs
        {
            private readonly string pageId;
            private readonly Page page;

            internal PageChangedEventArgs(string pageId, Page page)
            {
                this.pageId = pageId;
                this.page = page;
            }

            public string PageId => pageId;

            public Page Page => page;
        }

        /// <summary>
        /// Payload for Unavailable; the one-argument constructor leaves the page null, while
        /// OnUnavailable always passes a built placeholder page.
        /// </summary>
        public class UnavailableEventArgs : EventArgs
        {
            private readonly string pageId;
            private readonly Page page;

            public UnavailableEventArgs(string pageId)
            {
                this.pageId = pageId;
                this.page = null;
            }

            public UnavailableEventArgs(string pageId, Page page)
            {
                this.pageId = pageId;
                this.page = page;
            }

            public string PageId => pageId;

            public Page GetPage => page;
            
        }

        /// <summary>
        /// These delegate types let OnPageChanged and OnUnavailable hand the raise methods to
        /// UiThreadHelper.BeginInvoke.
        /// </summary>
        private delegate void PageChangedInternalDelegate(PageChangedEventArgs e);

        private delegate void UnavailableInternalDelegate(UnavailableEventArgs e);
        #endregion

        /// <summary>
        /// Holds one open service subscription and the consumers sharing it; ReleaseInternal closes
        /// the subscription through RequestId once Consumers is empty.
        /// </summary>
        private class PageRequest
        {
            private MarketServerRequestID requestId;          // id of the current page request
            /// <summary>
            /// Each consumer appears once, since RequestInternal checks Contains before adding.
            /// </summary>
            private List<object> consumers = new List<object>();   // clients
            private object syncRoot = new object();

            public PageRequest(MarketServerRequestID requestId)
            {
                // A null id from the service throws here; RequestInternal catches and logs it, so
                // no entry is stored.
                if (requestId == null)
                {
                    throw new ArgumentNullException(nameof(requestId));
                }

                this.requestId = requestId;
            }

            public MarketServerRequestID RequestId => requestId;

            public List<object> Consumers => consumers;
        }
        
        /// <summary>
        /// AppendSuffix builds id + separator + suffix, and RemoveSuffix cuts at the first
        /// separator.
        /// </summary>
        private static string separator = ".";
        private static string defaultPageSuffix = "P";
        /// <summary>
        /// Static and filled by the first constructor call, so all instances share one
        /// culture-to-suffix map.
        /// </summary>
        private static Dictionary<string, string> pageSuffixes = null;

        private MSAMarketService_Page service;          // service for page requests
        /// <summary>
        /// Keyed by the id the service sends as Request in updates; each update replaces its entry,
        /// and the entry is removed when the last consumer releases the page.
        /// </summary>
        private Dictionary<string, Page> cache = new Dictionary<string, Page>();        // cache for just requested pages
        private object cacheLock = new object();

        /// <summary>
        /// Keyed by the suffixed id after alias resolution, with one entry per open service
        /// subscription.
        /// </summary>
        private Dictionary<string, PageRequest> requests = new Dictionary<string, PageRequest>();
        private object requestsLock = new object();

        /// <summary>
        /// Filled on name changes with the new and the old id. RequestInternal and ReleaseInternal
        /// replace an id by the name it returns, and updates and failures are raised for every name
        /// it lists.
        /// </summary>
        private NameAliases pageAliases = new NameAliases();
        /// <summary>
        /// Holds pages the service refused or renamed, which RequestInternal answers without
        /// contacting the service. Nothing in this class removes entries, and the setting read in
        /// the constructor can keep it empty.
        /// </summary>
        private Dictionary<string, PageAvailability> unavailablePages = new Dictionary<string, PageAvailability>();

        /// <summary>
        /// Translated texts are looked up once, when the server is constructed.
        /// </summary>
        private string strNoSearchResults = AppUtils.Translations["DATA.PAGE_SEARCH_NO_RESULTS"];
        private string strCountSearchResults = AppUtils.Translations["DATA.PAGE_SEARCH_RESULT_COUNT"];
        private string strCountSearchResultsSites = AppUtils.Translations["DATA.PAGE_SEARCH_RESULT_SITE_COUNT"];
        private string strHeadline = AppUtils.Translations["DATA.PAGE_SEARCH_HEADLINE"];
        private string strStoryLine = AppUtils.Translations["UNIVERSAL.Suchergebnisse"];

        private string strUnavailablePageText = AppUtils.Translations["DATA.PAGE_UNAVAILABLE_TEXT"];
        private string strUnavailablePageHeadline = AppUtils.Translations["DATA.PAGE_UNAVAILABLE_HEADLINE"];

        private string strNoPermissionPageText = AppUtils.Translations["DATA.PAGE_NO_PERMISSION_TEXT"];
        private string strNoPermissionPageHeadline = AppUtils.Translations["DATA.PAGE_NO_PERMISSION_HEADLINE"];

        private PageChangedInternalDelegate pageChangedInternalDelegate;
        private UnavailableInternalDelegate unavailableInternalDelegate;
        private DataCore dataCore;

        /// <summary>
        /// When true, AddUnavailablePage records nothing, so every later request for a refused page
        /// goes to the service again.
        /// </summary>
        private bool galsatoPagesNoCachingUavailablePages;

        public PageServer(MSAMarketService_Page service, DataCore dataCore)
        {
            this.galsatoPagesNoCachingUavailablePages = AppUtils.Settings.GetBool("VWDPAGES_NO_CACHING_UNAVAILABLE_PAGES", false);

            // Only the first instance fills the static map, with "de" mapped to "G"; later
            // instances reuse it.
            if (pageSuffixes == null)
            {
                pageSuffixes = new Dictionary<string, string>();
                pageSuffixes.Add("de", "G");
            }

            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            if (dataCore == null)
            {
                throw new ArgumentException("datacore");
            }

            this.dataCore = dataCore;

            this.service = service;
            // The service raises these three callbacks, and Dispose detaches the same three.
            this.service.OnPageUpdate += service_OnPageUpdate;
            this.service.OnRequestStatusNameChange += service_OnRequestStatusNameChange;
            this.service.OnRequestStatusUnavailableNoRetry += service_OnRequestStatusUnavailableNoRetry;
            RegisterService(this.service);

            // Cached once so that each dispatch to the UI thread reuses the same delegate
            // instance.
            pageChangedInternalDelegate = (PageChangedInternalDelegate)OnPageChangedInternal;
            unavailableInternalDelegate = (UnavailableInternalDelegate)OnUnavailableInternal;
        }

        /// <summary>
        /// One event serves every page: each handler sees the updates of all requested pages and
        /// has to filter by PageId.
        /// </summary>
        private event EventHandler<PageChangedEventArgs> PageChanged;

        /// <summary>
        /// Runs on the UI thread when dispatched through BeginInvoke, otherwise on the caller's
        /// thread.
        /// </summary>
        private void OnPageChangedInternal(PageChangedEventArgs e)
        {
            if (PageChanged != null)
            {
                PageChanged(this, e);
            }
        }

        /// <summary>
        /// Builds event args only when a handler is attached. The suffix is stripped, so "123.G" is
        /// raised as "123". BeginInvoke queues the raise and returns without waiting for the
        /// handlers.
        /// </summary>
        private void OnPageChanged(string pageId, Page page)
        {
            if (PageChanged != null)
            {
                var eventArgs = new PageChangedEventArgs(RemoveSuffix(pageId), page);

                if (UiThreadHelper.HasInstance)
                {
                    UiThreadHelper.Instance.BeginInvoke(pageChangedInternalDelegate, eventArgs);
                }
                else
                {
                    OnPageChangedInternal(eventArgs);
                }
            }
        }

        /// <summary>
        /// Shared by all pages, like PageChanged, so handlers filter by PageId.
        /// </summary>
        private event EventHandler<UnavailableEventArgs> Unavailable;

        private void OnUnavailableInternal(UnavailableEventArgs e)
        {
            // Handlers may have been removed before the UI thread runs this, so check again.
            var handler = Unavailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Logs every call but builds a placeholder page only when a handler is attached.
        /// NoPermission gets the permission text; Unavailable, Unknown, NameChange and any other
        /// value get the generic unavailable page.
        /// </summary>
        private void OnUnavailable(string pageId, PageAvailability pageAvailability)
        {
            AppUtils.Logger.Info("PageServer: Unavaible Page '" + pageId + "'.");

            if (Unavailable != null)
            {
                string responsePageId = RemoveSuffix(pageId);
                Page page = null;

                switch (pageAvailability)
                {
                    case PageAvailability.Unavailable:
                        page = GetUnavailablePage(responsePageId);
                        break;
                    case PageAvailability.NoPermission:
                        page = GetUnavailableNoPermissionPage(responsePageId);
                        break;
                    default:
                        page = GetUnavailablePage(responsePageId);
                        break;
                }
                
                var eventArgs = new UnavailableEventArgs(responsePageId, page);

                if (UiThreadHelper.HasInstance)
                {
                    UiThreadHelper.Instance.BeginInvoke(unavailableInternalDelegate, eventArgs);
                }
                else
                {
                    OnUnavailableInternal(eventArgs);
                }
            }
        }

        /// <summary>
        /// Identifies this server to the base class.
        /// </summary>
        protected override string ServerId => "PageServer";
        /// <summary>
        /// Returns the field, which is null after Dispose.
        /// </summary>
        protected override MSAMarketService Service => service;

        /// <summary>
        /// Get page timestamp from date and time fields
        /// </summary>
        /// <param name="pageUpdate"></param>
        /// <returns></returns>
        private DateTime GetTimeStamp(MSAPageUpdate pageUpdate)
        {
            // Time and date arrive as separate header strings and are parsed separately, so either
            // may be missing or malformed.
            string strTime = pageUpdate.Header.GetField(35);
            string strDate = pageUpdate.Header.GetField(36);

            DateTime time;
            bool timeParseResult = DateTime.TryParse(strTime, out time);

            DateTime date;
            bool dateParseResult = DateTime.TryParse(strDate, out date);

            // If both parse, the result is the date's day plus the time's time of day. Date only
            // gives midnight of that day, and time only gives the parsed value as it stands, where
            // DateTime.TryParse supplies the current date for a time-only string. If neither
            // parses, the result is DateTime.MinValue.
            if (dateParseResult && timeParseResult) return date.Date.Add(time.TimeOfDay);
            else if (dateParseResult) return date.Date;
            else if (timeParseResult) return time;
            else return DateTime.MinValue;
        }

        /// <summary>
        /// Delivers an PageUpdateEvent (pdl) from the PageServer to each page-client (aliases also).
        /// </summary>
        /// <param name="service"></param>
        /// <param name="e"></param>
        private void service_OnPageUpdate(MSAMarketService_Page service, MSAPageUpdateEventArgs e)
        {
            // The cache key is the Request id the service reports; RequestInternal and
            // ReleaseInternal look entries up with the suffixed id.
            MSAPageUpdate pageUpdate = e.GetPageUpdate();

            string pageId = pageUpdate.Request;

            // The cache is updated under cacheLock and listeners are notified after it is released.
            // Handlers run on the UI thread when a UiThreadHelper exists, and inline otherwise.
            Page page = new Page(pageUpdate.PDL, GetTimeStamp(pageUpdate));
            // Each update replaces the cached page, so a consumer that joins later gets the newest
            // content at once.
            lock (cacheLock)
            {
                cache[pageId] = page;
            }

            // Raised once per linked name, so consumers of an old id keep receiving the page after
            // a rename; OnPageChanged strips each name of its suffix.
            foreach (string alias in pageAliases.GetNameAndAliases(pageId))
            {
                OnPageChanged(alias, page);
            }
        }

        /// <summary>
        /// This method recieved if GALSATOPages sends a name change request.
        /// The current data and client must moved to the new request name.
        /// An PDL update event is simulated, to update the current data state.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="e"></param>
        private void service_OnRequestStatusNameChange(MSAMarketService service, MarketServerStatusEventArgs e)
        {
            MarketServerRequestStatus requestStatus = e.GetMarketServerStatus();

            string oldPageId = requestStatus.Request;
            string newPageId = requestStatus.NewName;

            // Held for the whole move so that no request or release on either id runs in between;
            // the nested calls below take the same lock again, which Monitor allows on the same
            // thread.
            lock (requestsLock)
            {
                // The old id is recorded first, so a later request for it is answered as
                // unavailable unless alias resolution maps it to another name.
                AddUnavailablePage(oldPageId, PageAvailability.NameChange);
                
                if (requests.TryGetValue(oldPageId, out var pageRequest))
                {
                    // The list is copied because ReleaseInternal removes consumers from it during
                    // the loop. Null handlers leave the event subscriptions alone, so each
                    // consumer's handlers stay attached and receive the new id's updates.
                    // Releasing the last consumer closes the old subscription and drops its cache
                    // entry.
                    foreach (object consumer in new List<object>(pageRequest.Consumers))
                    {
                        ReleaseInternal(consumer, oldPageId, null, null);
                        RequestInternal(consumer, newPageId, null, null);
                    }
                }

                // The alias link is added after the consumers have moved, so the requests above
                // use newPageId as given.
                pageAliases.Add(newPageId, oldPageId);
                AppUtils.Logger.Info("PageServer: NameChange: " + oldPageId + "->" + newPageId);
            }
        }

        /// <summary>
        /// Reacts only to pages with an open request. The entry is dropped without calling Release,
        /// its consumers go with it, and every linked name is told the page is unavailable. The
        /// cache entry for the id stays.
        /// </summary>
        private void service_OnRequestStatusUnavailableNoRetry(MSAMarketService MarketService, MarketServerStatusEventArgs msea)
        {
            string pageId = msea.GetMarketServerStatus().Request;
            PageAvailability pageAvailability = PageAvailability.Unknown;
            
            lock (requestsLock)
            {
                if (requests.TryGetValue(pageId, out var pageRequest))
                {
                    requests.Remove(pageId);

                    foreach (string alias in pageAliases.GetNameAndAliases(pageId))
                    {
                        // NoPermission stays NoPermission, NotFound and ServiceNotAvaiable become
                        // Unavailable, and anything else is Unknown, which OnUnavailable shows
                        // with the generic page.
                        switch (msea.GetMarketServerStatus().Status)
                        {
                            case enumRequestStatus.NoPermission:
                                pageAvailability = PageAvailability.NoPermission;
                                break;
                            
                            case enumRequestStatus.NotFound:
                            case enumRequestStatus.ServiceNotAvaiable:
                                pageAvailability = PageAvailability.Unavailable;
                                break;
                            
                            default:
                                pageAvailability = PageAvailability.Unknown;
                                break;
                        }
                        // The original id is recorded, not the alias; repeating this for each
                        // alias has no effect, because AddUnavailablePage keeps the first value.
                        AddUnavailablePage(pageId, pageAvailability);
                        OnUnavailable(alias, pageAvailability);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the first availability recorded for an id and ignores later ones. Both callers
        /// hold requestsLock.
        /// </summary>
        private void AddUnavailablePage(string pageId, PageAvailability pageAvailability)
        {
            if (!unavailablePages.ContainsKey(pageId) && !this.galsatoPagesNoCachingUavailablePages)
            {
                unavailablePages.Add(pageId, pageAvailability);
            }
        }

        /// <summary>
        /// Search for a GALSATO sites
        /// </summary>
        /// <param name="searchPageId"></param>
        /// <param name="searchParameterValues"></param>
        /// <param name="pageSearchReceive"></param>
        /// <param name="searchType"></param>
        /// <param name="count"></param>
        /// <param name="offset"></param>
        public void PageSearch(string searchPageId, string[] searchParameterValues, PageSearchContainer.PageSearchReceiveDelegate pageSearchReceive, PageSearchType searchType, int count, int offset)
        {
            // The container carries the receive callback and the id through the asynchronous web
            // request to the success or the failure callback.
            PageSearchContainer pageSearchContainer = new PageSearchContainer(searchPageId, pageSearchReceive);
            var xmlInterfaceRequest = new XmlInterfaceRequest<PageSearchContainer>(GetPageSearchSucceded, GetPageSearchFailedCallback, pageSearchContainer);

            // AnyOr puts the terms in both array slots of PageSearchParameters, the Symbol types
            // only in the second, and TextOr, TextAnd and the exact-match types only in the first.
            // The flag is true for the And and exact-match types and false for the Or types.
            // "PageServer" is the key GetPageSearchSucceded reads the result back with.
            switch (searchType)
            {
                case PageSearchType.AnyOr:
                    xmlInterfaceRequest.Add(new PageSearchParameters("PageServer", searchParameterValues, searchParameterValues, false, count, offset));
                    break;

                case PageSearchType.SymbolOr:
                    xmlInterfaceRequest.Add(new PageSearchParameters("PageServer", null, searchParameterValues, false, count, offset));
                    break;

                case PageSearchType.SymbolAnd:
                    xmlInterfaceRequest.Add(new PageSearchParameters("PageServer", null, searchParameterValues, true, count, offset));
                    break;

                case PageSearchType.TextOr:
                    xmlInterfaceRequest.Add(new PageSearchParameters("PageServer", searchParameterValues, null, false, count, offset));
                    break;

                case PageSearchType.TextAnd:
                case PageSearchType.ExactMatch:
                case PageSearchType.ExactMatchMultiPage:
                case PageSearchType.ExactMatchSimpleIterateCaseInsensitive:
                case PageSearchType.ExactMatchDirectNav:
                case PageSearchType.ExactMatchSimpleIterateCaseInsensitiveMultiPage:
                    xmlInterfaceRequest.Add(new PageSearchParameters("PageServer", searchParameterValues, null, true, count, offset));
                    break;

                default:
                    // Reached for a type number that has no member, such as 1 from
                    // RequestPageSearch.
                    throw new InvalidOperationException();
            }

            // Returns before the search completes; one of the two callbacks delivers the page
            // later.
            dataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
        }

        /// <summary>
        /// Renders the search result as a page for the receive callback. A missing result gives a
        /// no-results line, and a count of 0 gives a no-results page and returns early. Otherwise a
        /// header, one row per result, the paging links and the totals follow, and the receiver is
        /// invoked once at the end.
        /// </summary>
        private void GetPageSearchSucceded(XmlInterfaceRequestBase<PageSearchContainer> xmlInterfaceRequest)
        {
            PageSearchContainer pageSearchContainer = xmlInterfaceRequest.UserData;
            PageSearchParameters parameters = (PageSearchParameters)xmlInterfaceRequest["PageServer"];

            Page page = null;
            // Uses the same builder settings as the failure page, so every search page shares
            // them.
            PDLPageBuilder pdlPageBuilder = new PDLPageBuilder(58, 130, strStoryLine);

            if (parameters != null && parameters.Result != null)
            {
                // Tracks the row below the list: it starts at 4 and rises by one per result, so
                // with 3 results it is 7 when paging begins.
                int listRow = 4;
                // The loop below indexes pagesummary up to this count, so the result must carry at
                // least that many summaries.
                int searchResultsAmount = int.Parse(parameters.Result.count);

                //Wenn keine Suchergebnisse
                if (searchResultsAmount == 0)
                {
                    pdlPageBuilder.Append('T', 5, 5, 45, 2, 45, 2, 1, strNoSearchResults);
                    pdlPageBuilder.Append('T', 10, 20, 45, 2, 45, 2, 1, "");

                    page = new Page(pdlPageBuilder.ToString(), DateTime.Now);
                    pageSearchContainer.PageSearchReceiveDele.Invoke(page, pageSearchContainer.PageNumber);
                    return;
                }

                pdlPageBuilder.Append('T', 1, 1, 57, 2, 57, 1, 5, strStoryLine);
                pdlPageBuilder.Append('T', 48, 3, 10, 2, 10, 1, 5, "Page");
                pdlPageBuilder.Append('T', 1, 3, 45, 2, 45, 1, 5, strHeadline);

                for (int i = 0; i < searchResultsAmount; i++)
                {
                    // Each row pairs an entry holding the result's page number with its heading.
                    pdlPageBuilder.Append('P', 48, (i + 5), 10, 2, 10, 1, 9, parameters.Result.pagesummary[i].pagenumber);
                    
                    // Headings of 45 characters or more are cut to 42 characters plus "...", so a
                    // 50-character heading shows as 45 characters.
                    if (parameters.Result.pagesummary[i].heading.Length < 45)
                    {
                        pdlPageBuilder.Append('T', 1, (i + 5), 45, 2, 45, 1, 0, parameters.Result.pagesummary[i].heading);
                    }
                    else
                    {
                        pdlPageBuilder.Append('T', 1, (i + 5), 45, 2, 45, 1, 0, parameters.Result.pagesummary[i].heading.Substring(0, 42) + "...");
                    }
                    listRow++;
                }

                //Absatz für Blättern
                int count = parameters.Count;
                // count is the page size the search was sent with, while offset and total come
                // from the result. count must be positive, because both page numbers divide by it.
                int offset = int.Parse(parameters.Result.offset);
                int total = int.Parse(parameters.Result.total);

                // curPage is the 1-based page that starts at offset, and maxPage rounds total up
                // to whole pages. With count 10, offset 20 and total 45: curPage = 30 / 10 = 3 and
                // maxPage = 54 / 10 = 5.
                int curPage = (offset + count) / count;
                int maxPage = (total + (count - 1)) / count;

                pdlPageBuilder.Append('T', 1, listRow + 2, 1, 2, 0, 1, 0, "");
                listRow++;

                // Each paging token joins four fields with colons: the container's PageNumber, the
                // page size, the offset where the target page starts, and the label shown. The
                // token labelled with the page number marks the current page. The first page gets
                // no back links.
                if (curPage == 1)   //erste Seite
                {
                    // One page only, for example count 10 and total 8: maxPage is 1, so only the
                    // current-page marker is added.
                    if (curPage == maxPage)  //nur eine Seite
                    {
                        pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + 1);
                        listRow += 5;
                    }
                    else if (curPage + 1 == maxPage)    //zweite Seite
                    {
                        // Exactly two pages, for example total 15: ">" and ">>" both start at
                        // count * 1 = 10.
                        pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + 1);
                        pdlPageBuilder.Append('P', 34, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + (count * curPage) + ":" + ">");
                        pdlPageBuilder.Append('P', 42, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + (count * curPage) + ":" + ">>");
                        listRow += 5;
                    }
                    else //erste Seite
                    {
                        // More pages, for example total 45: ">" starts at 10 and ">>" at (5 - 1) *
                        // 10 = 40.
                        pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + 1);
                        pdlPageBuilder.Append('P', 34, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + (count * curPage) + ":" + ">");
                        pdlPageBuilder.Append('P', 42, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + ((maxPage - 1) * count) + ":" + ">>");
                        listRow += 5;
                    }
                }
                else if (curPage == maxPage)    //letzte Seite
                {
                    // Last of two pages, for example offset 10 and total 15: "<<" and "<" both go
                    // to offset 0, and the marker carries (15 / 10) * 10 = 10.
                    if (curPage == 2)   //wenn nur zwei Seiten
                    {
                        pdlPageBuilder.Append('P', 10, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + "<<");
                        pdlPageBuilder.Append('P', 18, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + "<");
                        pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + ((total / count) * count) + ":" + curPage);
                    }
                    else   
                    {
                        // Last of more pages, for example offset 40 and total 45: "<" goes to (5 -
                        // 2) * 10 = 30, and the marker carries (45 / 10) * 10 = 40.
                        pdlPageBuilder.Append('P', 10, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + "<<");
                        pdlPageBuilder.Append('P', 18, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + ((maxPage - 2) * count) + ":" + "<");
                        pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + ((total / count) * count) + ":" + curPage);
                    }
                    listRow += 5;
                }
                else    //mittlere Seiten
                {
                    // Middle page, for example offset 20 and total 45: "<" goes to 10, the marker
                    // shows page 3, ">" goes to 30 and ">>" to 40.
                    pdlPageBuilder.Append('P', 10, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + 0 + ":" + "<<");
                    pdlPageBuilder.Append('P', 18, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + (offset - count) + ":" + "<");
                    pdlPageBuilder.Append('T', 26, listRow + 4, 4, 2, 4, 1, 5, pageSearchContainer.PageNumber + ":" + count + ":" + offset + ":" + curPage);
                    pdlPageBuilder.Append('P', 34, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + (offset + count) + ":" + ">");
                    pdlPageBuilder.Append('P', 42, listRow + 4, 4, 2, 4, 1, 9, pageSearchContainer.PageNumber + ":" + count + ":" + ((maxPage - 1) * count) + ":" + ">>");
                    listRow += 5;
                }

                // Absatz für die Ausgabe wie viele Seiten aufgefunden worden sind
                int resultLenth = total.ToString().Length;
                int maxPageLength = maxPage.ToString().Length;
                int countTextLength = strCountSearchResults.Length + 2;
                int countTextSiteLength = strCountSearchResultsSites.Length + 2;

                pdlPageBuilder.Append('T', 1, listRow + 1, 1, 2, 0, 1, 0, "");
                // Each start position is a fixed end column minus the text length, so texts of any
                // length line up on their right end. A total of 45 has 2 digits, starts at 56 and
                // ends at 58, and the labels with ": " appended end at 53. Total and page count go
                // on consecutive rows.
                pdlPageBuilder.Append('T', (58 - resultLenth), listRow + 2, resultLenth, 2, resultLenth, 2, 0, total.ToString());
                pdlPageBuilder.Append('T', (58 - maxPageLength), listRow + 3, maxPageLength, 2, maxPageLength, 2, 0, maxPage.ToString());
                pdlPageBuilder.Append('T', (53 - countTextLength), listRow + 2, countTextLength, 2, countTextLength, 2, 0, strCountSearchResults + ": ");
                pdlPageBuilder.Append('T', (53 - countTextSiteLength), listRow + 3, countTextSiteLength, 2, countTextSiteLength, 2, 0, strCountSearchResultsSites + ": ");
                pdlPageBuilder.Append('T', 1, listRow + 4, 1, 2, 0, 1, 0, "");
            }
            else
            {
                pdlPageBuilder.Append('T', 10, 20, 45, 2, 45, 2, 1, strNoSearchResults);
            }

            page = new Page(pdlPageBuilder.ToString(), DateTime.Now);
            pageSearchContainer.PageSearchReceiveDele.Invoke(page, pageSearchContainer.PageNumber);
        }

        /// <summary>
        /// Logs the failure and still answers the receiver, with a page holding only the no-results
        /// text, so a failed search also ends with a page.
        /// </summary>
        private void GetPageSearchFailedCallback(XmlInterfaceRequestBase<PageSearchContainer> xmlInterfaceRequest, Exception ex)
        {
            AppUtils.Logger.Info("Page: PageSuche-Anfrage fehlgeschlagen: " + ex.Message + ".");
            // The search callback receives a page stating that there are no results.
            PageSearchContainer pageSearchContainer = xmlInterfaceRequest.UserData;
            PDLPageBuilder pdlPageBuilder = new PDLPageBuilder(58, 130, strStoryLine);
            pdlPageBuilder.Append('T', 10, 20, 45, 2, 45, 2, 1, strNoSearchResults);
            pageSearchContainer.PageSearchReceiveDele.Invoke(new Page(pdlPageBuilder.ToString(), DateTime.Now), pageSearchContainer.PageNumber);
        }


        /// <summary>
        /// Takes a search string of the form terms:type or terms:type:count:offset, with type being
        /// the number of a PageSearchType.
        /// </summary>
        public void RequestPageSearch(object consumer, string searchParameter, PageSearchContainer.PageSearchReceiveDelegate pageSearchReceive)
        {
            // For example, "abc def:5:20:40" gives the terms "abc" and "def", type TextAnd, 20
            // results from offset 40, and "abc def:5" as the container id.
            string[] searchPrameterSplit = searchParameter.Split(':');
            int count = 10;
            int offset = 0;
            // count and offset are read only when at least four fields exist; with three fields
            // the defaults of 10 results from offset 0 stay.
            if (searchPrameterSplit.Length > 3)
            {
                count = int.Parse(searchPrameterSplit[2]);
                offset = int.Parse(searchPrameterSplit[3]);
            }
            string[] searchParameterValues = SplittingSearchParameter(searchPrameterSplit[0]);
            PageSearchType pageSearchType = (PageSearchType)int.Parse(searchPrameterSplit[1]);

            // A non-numeric type field already makes int.Parse throw above; a number outside the
            // enum passes the cast and is rejected by PageSearch.
            PageSearch(searchPrameterSplit[0] + ":" + searchPrameterSplit[1], searchParameterValues, pageSearchReceive, pageSearchType, count, offset);
        }

        private string[] SplittingSearchParameter(string searchParameters)
        {
            string searchStrings1 = searchParameters.TrimEnd().TrimStart();
            List<string> searchStrings = new List<string>();

            // Without a double quote the input is split at every single space, so two spaces in a
            // row give an empty term.
            if (!searchStrings1.Contains("\""))
            {
                string[] searchString2 = searchStrings1.Split(' ');
                foreach (string s in searchString2)
                {
                    searchStrings.Add(s);
                }
            }
            else
            {
                // With quotes, characters are collected, and a term is closed at each space
                // outside quotes; the closing space and the quote marks stay in the term. For
                // example, a "b c" d yields a followed by a space, "b c" with its quotes followed
                // by a space, and d.
                string searchStringActual = "";
                bool first = true;
                for (int i = 0; i < searchStrings1.Length; i++)
                {
                    searchStringActual += searchStrings1[i].ToString();
                    if (searchStrings1[i].Equals(' '))
                    {
                        if (first)
                        {
                            searchStrings.Add(searchStringActual);
                            searchStringActual = "";
                        }
                    }
                    // Each quote flips first, so first is false between an opening and a closing
                    // quote, and spaces there stay inside the term.
                    if (searchStrings1[i].Equals('\"'))
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            first = true;
                        }
                    }
                }
                // The text after the last closing space becomes the final term, even when a quote
                // was left open.
                searchStrings.Add(searchStringActual);
            }
            return searchStrings.ToArray();
        }

        /// <summary>
        /// Append the page suffix determined by the settings culture
        /// Need suffix for subscribe GALSATO Page
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        private string AppendSuffix(string pageId)
        {
            // Cultures without an entry fall back to defaultPageSuffix: "123" becomes "123.G" for
            // "de" and "123.P" otherwise.
            if (!pageSuffixes.TryGetValue(AppUtils.Settings.CultureString, out string suffix))
            {
                suffix = defaultPageSuffix;
            }

            return pageId + separator + suffix;
        }

        /// <summary>
        /// Cut off the suffix 
        /// </summary>
        /// <param name="pageId"></param>
        /// <returns></returns>
        private string RemoveSuffix(string pageId)
        {
            // Cuts at the first separator, so "123.G" becomes "123"; ids without a dot are
            // returned unchanged.
            int pos = pageId.IndexOf(separator);

            if (pos > -1)
            {
                return pageId.Substring(0, pos);
            }
            else return pageId;
        }

        /// <summary>
        /// Subscribing pages with suffix and ckecking, if request is in buffer
        /// Pageupdates contains GALSATO suffix.
        /// </summary>
        /// <param name="consumer"> </param>
        /// <param name="pageId"> request identification </param>
        /// <param name="changeHandler"> onNextPage </param>
        /// <param name="unavailableHandler"></param>
        private void RequestInternal(object consumer, string pageId, EventHandler<PageChangedEventArgs> changeHandler, EventHandler<UnavailableEventArgs> unavailableHandler)
        {
            // The whole lookup and registration runs under requestsLock, with cacheLock nested
            // inside it, the same order ReleaseInternal uses.
            lock (this.requestsLock)
            {
                // A renamed id is replaced by the name pageAliases returns for it, so the consumer
                // joins the current subscription.
                string actualPageId = pageAliases.GetName(pageId);
                if (actualPageId != null)
                {
                    pageId = actualPageId;
                }

                PageRequest pageRequest;
                
                lock (cacheLock)
                {
                    // Removing before adding keeps a handler subscribed at most once, however
                    // often it is requested, also for different pages.
                    if (unavailableHandler != null)
                    {
                        this.Unavailable -= unavailableHandler;
                        this.Unavailable += unavailableHandler;
                    }

                    PageAvailability pageAvailability = PageAvailability.Unknown;
                    // A recorded refusal is answered at once through OnUnavailable, which reaches
                    // every attached Unavailable handler. The method returns before the change
                    // handler or the consumer is registered, and the service is not asked again.
                    if (unavailablePages.TryGetValue(pageId, out pageAvailability))
                    {
                        OnUnavailable(pageId, pageAvailability);
                        return;
                    }

                    if (changeHandler != null)
                    {
                        this.PageChanged -= changeHandler;
                        this.PageChanged += changeHandler;
                    }
                    
                    // The first consumer opens a continuous subscription at the service, and later
                    // consumers share it.
                    if (!requests.TryGetValue(pageId, out pageRequest)) // Request not in buffer!
                    {
                        try
                        {
                            // If the service call throws, the error is logged and nothing is
                            // stored. pageRequest stays null, so the consumer below is not
                            // recorded and a later Request tries again.
                            pageRequest = new PageRequest(this.service.PageRequest(pageId, "", enumDataRequestType.CONTINUOUS));
                            requests.Add(pageId, pageRequest);
                        }
                        catch (Exception ex)
                        {
                            string message;
                            if (ex is MarketServerException)
                                message = ((MarketServerException)ex).ErrorMessage;
                            else
                                message = ex.Message;
                            AppUtils.Logger.Info("PageServer: Fehler in Request: " + message);
                        }
                    }
                    else
                    { // request in buffer!
                        // A joining consumer gets the cached page at once, only on its own handler
                        // and on the caller's thread rather than through the UI dispatch. Without
                        // a cached page it waits for the next update.
                        if (changeHandler != null && cache.TryGetValue(pageId, out Page page))
                        {
                            changeHandler(this, new PageChangedEventArgs(RemoveSuffix(pageId), page));
                        }
                    }
                }
                // The consumer is counted once per request; ReleaseInternal closes the
                // subscription when the count reaches zero.
                if (pageRequest != null && !pageRequest.Consumers.Contains(consumer))
                {
                    pageRequest.Consumers.Add(consumer);
                }
            }
        }

        /// <summary>
        /// Subscribing to a page
        /// Suffix is added to the pageId
        /// </summary>
        public void Request(object consumer, string pageId, EventHandler<PageChangedEventArgs> handler)
        {
            // Ids get their suffix here; RequestInternal uses ids as they come, which is how the
            // rename handler passes the service's ids.
            RequestInternal(consumer, this.AppendSuffix(pageId), handler, null);
        }

        /// <summary>
        /// Subscribing to a page
        /// Suffix is added to the pageId
        /// </summary>
        public void Request(object consumer, string pageId, EventHandler<PageChangedEventArgs> changeHandler, EventHandler<UnavailableEventArgs> unavailableHandler)
        {
            // unavailableHandler also receives the placeholder page when the service refuses this
            // page or refused it earlier.
            RequestInternal(consumer, this.AppendSuffix(pageId), changeHandler, unavailableHandler);
        }

        /// <summary>
        /// Unsubscribe to a pageupdates
        /// </summary>
        /// <param name="consumer"></param>
        /// <param name="pageId"></param>
        /// <param name="handler"></param>
        /// <param name="unavailableHandler"></param>
        public void ReleaseInternal(object consumer, string pageId, EventHandler<PageChangedEventArgs> handler, EventHandler<UnavailableEventArgs> unavailableHandler)
        {
            lock (this.requestsLock)
            {
                // Handlers are removed from the shared events, so a handler used for several pages
                // stops receiving all of them.
                if (handler != null)
                {
                    this.PageChanged -= handler;
                }

                if (unavailableHandler != null)
                {
                    this.Unavailable -= unavailableHandler;
                }

                // Resolved as in RequestInternal, so a release under an old name finds the request
                // stored under the name it now resolves to.
                string pageOrAlias = pageAliases.GetName(pageId);
                if (pageOrAlias != null)
                {
                    pageId = pageOrAlias;
                }

                PageRequest pageRequest;
                if (requests.TryGetValue(pageId, out pageRequest))
                {
                    pageRequest.Consumers.Remove(consumer);

                    // The last consumer closes the service subscription. A failing Release call is
                    // logged, and the request and cache entry are dropped anyway, so a later
                    // Request opens a new subscription.
                    if (pageRequest.Consumers.Count == 0)
                    {
                        try
                        {
                            this.service.Release(pageRequest.RequestId);
                        }
                        catch (Exception ex)
                        {
                            string message;
                            if (ex is MarketServerException)
                                message = ((MarketServerException)ex).ErrorMessage;
                            else
                                message = ex.Message;

                            AppUtils.Logger.Info("PageServer: Fehler in Release: " + message);
                        }

                        requests.Remove(pageId);

                        lock (cacheLock)
                        {
                            cache.Remove(pageId);
                        }

                        return;
                    }
                }
                else if (pageId.Length > 0 && !unavailablePages.ContainsKey(pageId))
                {
                    // Empty ids and ids recorded as refused are released without a log entry,
                    // since their requests were dropped or never made.
                    AppUtils.Logger.Info("PageServer: Page '" + pageId + "' wurde für Release nicht gefunden.");
                }
            }

        }


        /// <summary>
        /// Takes unsuffixed ids and passes them on suffixed, as Request does, so both sides use the
        /// same key.
        /// </summary>
        public void Release(object consumer, string pageId, EventHandler<PageChangedEventArgs> handler)
        {
            ReleaseInternal(consumer, this.AppendSuffix(pageId), handler, null);
        }

        public void Release(object consumer, string pageId, EventHandler<PageChangedEventArgs> handler, EventHandler<UnavailableEventArgs> unavailableHandler)
        {
            ReleaseInternal(consumer, this.AppendSuffix(pageId), handler, unavailableHandler);
        }


        /// <summary>
        /// Builds the placeholder page for refused pages. Ids longer than 10 characters are cut to
        /// 10 plus "...", so "ABCDEFGHIJKL" shows as "ABCDEFGHIJ...". The translated text is a
        /// format string, and the shortened id fills its {0} slot.
        /// </summary>
        private Page GetUnavailablePage(string pageId)
        {
            if (pageId.Length > 10)
            {
                pageId = pageId.Substring(0, 10) + "...";
            }

            // The text length plus the shortened id's length sets the builder size and both line
            // lengths below, so longer translations get a wider page.
            int textLength = this.strUnavailablePageText.Length + pageId.Length;

            PDLPageBuilder pb = new PDLPageBuilder(textLength + 100, 100,
                                                  this.strUnavailablePageHeadline);
            pb.Append('T', 5, 5, textLength, 2, textLength, 2, 1, string.Format(this.strUnavailablePageText, pageId));
            pb.Append('T', 10, 15, textLength + 5, 2, textLength + 5, 2, 1, "");

            return new Page(pb.ToString(), DateTime.Now);
        }

        /// <summary>
        /// Uses the same layout and id shortening as GetUnavailablePage, with the no-permission
        /// headline and text.
        /// </summary>
        private Page GetUnavailableNoPermissionPage(string pageId)
        {
            if (pageId.Length > 10)
            {
                pageId = pageId.Substring(0, 10) + "...";
            }

            int textLength = this.strNoPermissionPageText.Length + pageId.Length;

            PDLPageBuilder pb = new PDLPageBuilder(textLength + 100, 100,
                                                  this.strNoPermissionPageHeadline);
            pb.Append('T', 5, 5, textLength, 2, textLength, 2, 1, string.Format(this.strNoPermissionPageText, pageId));
            pb.Append('T', 10, 15, textLength + 5, 2, textLength + 5, 2, 1, "");

            return new Page(pb.ToString(), DateTime.Now);
        }

        #region IDisposable Member
        /// <summary>
        /// Detaches the three service callbacks and unregisters from the base class. service is
        /// then set to null, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (service != null)
            {
                service.OnPageUpdate -= service_OnPageUpdate;
                service.OnRequestStatusNameChange -= service_OnRequestStatusNameChange;
                service.OnRequestStatusUnavailableNoRetry -= service_OnRequestStatusUnavailableNoRetry;

                this.UnregisterService(service);

                this.service = null;
            }
        }
        #endregion
    }

    
}
