/*
 * Runs news searches and story requests against the market-server news service and feeds the
 * answers into the search cache and story cache. Live searches are keyed by SearchId and shared by
 * any number of consumers; searchIds maps each server request's UniqueKey back to its SearchId for
 * status events, while results are routed by the SearchId sent as request UserData. After a
 * reconnect, a one-result live search is sent first, and once it completes, a historic search for
 * the recorded window fills its results into the live search's cache entry. Story requests are
 * de-duplicated through storyRequests and the story cache under storyLock.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;
using GALSATO.MarketServer.MSASubscriber.News;

namespace MarketManager.Data.News
{
    ///<summary>
    ///  Klasse, die für die Nachrichtensuchen und Origimeldungsanfragen zuständig ist.
    ///  Über Cache-Klassen kann verhindert werden, das Meldungen bzw Origimeldungen mehrfach angefragt werden.
    ///  Wenn Nachrichtensuchen erneut abgesetzt werden so werden alle alte Suchanfragen aufgehoben.
    ///</summary>
    public class NewsServerXML : NewsServerBase
    {
        ///<summary>
        ///  Klasse, die das MSA abstrahiert und die zugehörige Events implementiert.
        ///</summary>
        private MSAMarketService_NewsXML service;

        private DataContext dataContext;

        /// <summary>
        /// Subscribes the four service events and registers the service with the base before the
        /// story cache is created; Dispose detaches the same four handlers. dataContext may be
        /// null.
        /// </summary>
        internal NewsServerXML(MSAMarketService_NewsXML service, DataContext dataContext)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }
            this.dataContext = dataContext;

            this.service = service;

            this.service.OnNewsSearchUpdateXML += service_OnNewsSearchUpdate;
            this.service.OnNewsStoryUpdateXML += service_OnNewsStoryUpdate;

            this.service.OnRequestStatusUnavailableNoRetry += service_OnRequestStatusUnavailableNoRetry;
            service.OnRequestStatus += service_OnRequestStatus;

            RegisterService(this.service);

            storyCache = new StoryCache(this);

            unavailableInternalDelegate = OnUnavailableInternal;
        }

        #region Properties

        /// <summary>
        /// Exposes the typed news service to the base class.
        /// </summary>
        protected override MSAMarketService Service
        {
            get { return service; }
        }

        #endregion

        #region Methoden beim MSA

        /// <summary>
        /// Server request UniqueKey to SearchId, for both live and historic searches;
        /// service_OnRequestStatus ignores statuses whose key is missing here.
        /// </summary>
        private Dictionary<string, int> searchIds = new Dictionary<string, int>();
        /// <summary>
        /// Pending gap fills per live SearchId, added by RequestReconnect and consumed when that
        /// search reaches QueryCompleted; the first window recorded for a SearchId is the one kept
        /// until then.
        /// </summary>
        private Dictionary<int, ReconnectInfoItem> searchIdsAfterReconnect = new Dictionary<int, ReconnectInfoItem>();

        /// <summary>
        /// Dispatches a status by the kind of search: live searches present in the cache react to
        /// NotRequested, QueryCompleted and InternalError, historic searches react to
        /// QueryCompleted and InternalError, and other statuses are ignored. A known key whose
        /// SearchId is in neither collection is only logged.
        /// </summary>
        void service_OnRequestStatus(MarketService service, MarketServerStatusEventArgs e)
        {
            MarketServerRequestID requestID = e.GetMarketServerRequestID();

            int searchId;
            if (searchIds.TryGetValue(requestID.UniqueKey, out searchId))
            {
                if (searchCache.ContainsKey(searchId))
                {
                    // Suchantwort kommt
                    if (e.GetMarketServerStatus().Status == enumRequestStatus.NotRequested)
                    {
                        // NotRequested empties the cached results for this search.
                        searchCache.Clear(searchId);
                    }
                    else if (e.GetMarketServerStatus().Status == enumRequestStatus.QueryCompleted)
                    {
                        searchCache.SetRecapCompleted(searchId);

                        // A live search restarted by RequestReconnect now triggers the historic
                        // request for the recorded window; removing the entry afterwards makes
                        // this happen once per reconnect.
                        if (searchIdsAfterReconnect.ContainsKey(searchId))
                        {
                            var reconnectInfo = searchIdsAfterReconnect[searchId];
                            RequestHistoricInternal(searchId, reconnectInfo.DateTimeFrom, reconnectInfo.DateTimeTo);
                            searchIdsAfterReconnect.Remove(searchId);
                        }
                    }
                    else if (e.GetMarketServerStatus().Status == enumRequestStatus.InternalError) // case Suche fehlgeschlagen / Keine Ergebnisse
                    {
                        searchCache.SetRecapCompleted(searchId);

                        // A failed or empty search appears as one synthetic error-message entry at
                        // position 0, inserted after the recap is marked complete.
                        NewsId noResultNewsId = NewsId.GetErrorMessageNewsId();
                        searchCache.Insert(searchId, 0, noResultNewsId);
                    }
                }
                else if (searchRequestsHistoric.ContainsKey(searchId))
                {
                    if (e.GetMarketServerStatus().Status == enumRequestStatus.QueryCompleted)
                    {
                        SearchRequest historicSearchRequest = searchRequestsHistoric[searchId];
                        // Historic results were inserted under the live search
                        // (MappedSearchRequest), so completion is reported there before the
                        // historic server request is released; on InternalError it is released
                        // without that report.
                        searchCache.SetHistoricRecapCompleteStatus(historicSearchRequest.MappedSearchRequest);
                        ReleaseHistoric(historicSearchRequest.Parameters);
                    }
                    else if (e.GetMarketServerStatus().Status == enumRequestStatus.InternalError)
                    {
                        SearchRequest failedSearchRequest = searchRequestsHistoric[searchId];
                        ReleaseHistoric(failedSearchRequest.Parameters);
                    }
                }
                else
                {
                    AppUtils.Logger.Info("MM.Data.NewsServerXML: Für folgende searchId ein service_OnRequestStatus " +
                                         "('" + e.GetMarketServerStatus().Status + "') " +
                                         "erhalten obwohl die Anfrage nicht mehr im Cache vorhanden ist " +
                                         "'" + searchId + "'.");
                }
            }
        }

        ///<summary>
        ///  Service OnNewsSearchUpdate Event abfragen und teldetra Cache schreiben
        ///</summary>
        private void service_OnNewsSearchUpdate(MSAMarketService_NewsXML service, MSANewsSearchUpdateXMLEventArgs e)
        {
            MarketServerRequestID requestID = e.GetMarketServerRequestID();
            NewsRecord newsRecord = e.GetNewsRecord();

            int searchId;
            // Results are routed by the UserData string, which every NewsSearch call in this class
            // sets to the SearchId. A historic SearchId sends the record into the mapped live
            // search's cache entry, any other SearchId inserts it at position 0 of its own entry,
            // and a null record is dropped silently.
            if (int.TryParse(requestID.UserData, out searchId))
            {
                if (newsRecord != null)
                {
                    NewsId newsId = new NewsId(newsRecord);

                    if (searchRequestsHistoric.ContainsKey(searchId))
                    {
                        SearchRequest historicSearchRequest = searchRequestsHistoric[searchId];
                        searchCache.InsertHistoric(historicSearchRequest.MappedSearchRequest, newsId);
                    }
                    else
                    {
                        searchCache.Insert(searchId, 0, newsId);
                    }
                }
            }
            else
            {
                AppUtils.Logger.Info("NewsServer: NewsSearchUpdate für unbekannte Suche: " + requestID.UserData);
            }
        }

        ///<summary>
        ///  Service OnNewsStoryUpdate Event abfragen und teldetra Cache schreiben
        ///</summary>
        private void service_OnNewsStoryUpdate(MSAMarketService_NewsXML service, MSANewsBroadcastXMLEventArgs e)
        {
            NewsRecord newsRecord = e.GetNewsStoryRecord();
            if (newsRecord != null)
            {
                News newsStory = new News(newsRecord);
                lock (storyLock)
                {
                    // Only stories with an outstanding request are accepted, and that request is
                    // removed on the first arrival; a later update for the same story without a
                    // new Request is logged and dropped.
                    if (storyRequests.Contains(newsStory.StoryId))
                    {
                        storyRequests.Remove(newsStory.StoryId);
                        //!!! Origimeldung kann auch Updates haben!!!
                        if (e.GetMarketTalk().UserData == null)
                        {
                            storyCache[newsStory.StoryId] = newsStory;
                        }
                        else
                        {
                            // UserData carries the SearchId given to Request; an unparsable value
                            // leaves searchId at 0.
                            int searchId;
                            int.TryParse(e.GetMarketTalk().UserData, out searchId);
                            storyCache.AddNews(newsStory.StoryId, newsStory, searchId);
                        }
                    }
                    else
                    {
                        AppUtils.Logger.Info("MM.Data.NewsServerXML: Ein Story Update ohne Request " +
                                             "'" + newsStory.StoryId + "'");
                    }
                }
            }
            else
            {
                AppUtils.Logger.Info("NewsServer: service_OnNewsStoryUpdateXML ohne newsRecord.");
            }
        }

        #endregion

        #region Methoden die von NewsHelper aufgerufen werden

        /// <summary>
        /// Sends at most one server search per SearchId. If one exists, the consumer is simply
        /// added to it; otherwise the query is built, sent with the SearchId as UserData, and
        /// registered in searchRequests, searchIds and the cache. A failure before the
        /// SearchRequest is created is logged, and no consumer is recorded.
        /// </summary>
        private void InternalRequest(object consumer, NewsSearchParameters parameters, int searchId)
        {
            //  Wird derzeit aufgerufen von:
            //  * NewsServerXML.Request
            //  * NewsServerXML.RequestReconnect
            lock (searchLock)
            {
                SearchRequest searchRequestSingleNews;
                if (!searchRequests.TryGetValue(searchId, out searchRequestSingleNews))
                {
                    try
                    {
                        NewsQuery newsQuery = NewsSearchParametersFactory.GetNewsQuery(parameters);
                        MarketServerRequestID requestId = service.NewsSearch(newsQuery, parameters.MaxResults, searchId.ToString());
                        searchRequestSingleNews = new SearchRequest(parameters, requestId, newsQuery);
                        searchRequests.Add(searchId, searchRequestSingleNews);
                        searchIds.Add(requestId.UniqueKey, searchId);

                        // In den Cache einstellen
                        searchCache.Add(searchId);

                        AppUtils.Logger.Info("Newssuche abgesetzt: " +
                                                 "'" + newsQuery + "' " +
                                                 "(" + newsQuery.From + " - " + newsQuery.To + " count: " + parameters.MaxResults + ")");
                    }
                    catch (Exception ex)
                    {
                        string message;
                        if (ex is MarketServerException)
                        {
                            message = ((MarketServerException)ex).ErrorMessage;
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        AppUtils.Logger.Info("NewsServer: Fehler in (Search-)Request: " + message);
                    }
                }

                // Consumers serves as the reference count for Release; the Contains check stops a
                // repeated Request from the same consumer from counting twice.
                if (searchRequestSingleNews != null && !searchRequestSingleNews.Consumers.Contains(consumer))
                {
	                searchRequestSingleNews.Consumers.Add(consumer);
	            }
            }
        }

        public override void Request(object consumer, NewsSearchParameters parameters)
        {
            int searchId = parameters.SearchId;

            InternalRequest(consumer, parameters, searchId);
        }

        /// <summary>
        /// Records the gap window and storyIdLatestNews for the SearchId once, then sends a copy of
        /// the parameters limited to one result. RequestHistoricInternal requests the full window
        /// later, when this search reports QueryCompleted. If the SearchId is still registered,
        /// InternalRequest sends nothing new, and the window waits for that search's next
        /// QueryCompleted.
        /// </summary>
        public override void RequestReconnect(
            object consumer,
            NewsSearchParameters parameters,
            DateTime fromTimeStamp,
            DateTime endTimeStamp,
            string storyIdLatestNews)
        {
            int searchId = parameters.SearchId;

            if (!searchIdsAfterReconnect.ContainsKey(searchId))
            {
                searchIdsAfterReconnect.Add(searchId, new ReconnectInfoItem(fromTimeStamp, endTimeStamp, storyIdLatestNews));
            }

            // Cloning leaves the caller's parameters at their own MaxResults.
            NewsSearchParameters cloned = parameters.Clone();
            cloned.MaxResults = 1;
            InternalRequest(consumer, cloned, searchId);
        }

        /// <summary>
        /// Removes the consumer. Only when none remain is the server request released and the
        /// SearchId removed from searchRequests, searchIds and the cache. If service.Release
        /// throws, all of these stay registered and the error is logged.
        /// </summary>
        public override void Release(object consumer, NewsSearchParameters parameters)
        {
            int searchId = parameters.SearchId;

            lock (searchLock)
            {
                SearchRequest searchRequest;
                if (searchRequests.TryGetValue(searchId, out searchRequest))
                {
                    searchRequest.Consumers.Remove(consumer);
                    if (searchRequest.Consumers.Count == 0)
                    {
                        try
                        {
                            System.Console.WriteLine("Release: " + searchId);
                            service.Release(searchRequest.RequestId);
                            searchRequests.Remove(searchId);
                            searchIds.Remove(searchRequest.RequestId.UniqueKey);

                            // Aus dem Cache löschen
                            searchCache.Remove(searchId);
                        }
                        catch (Exception ex)
                        {
                            string message;
                            if (ex is MarketServerException)
                            {
                                message = ((MarketServerException)ex).ErrorMessage;
                            }
                            else
                            {
                                message = ex.Message;
                            }
                            AppUtils.Logger.Info("NewsServer: Fehler in Release: " + message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Historic searches have no consumers and are released unconditionally; if service.Release
        /// throws, the entry stays in searchRequestsHistoric.
        /// </summary>
        public void ReleaseHistoric(NewsSearchParameters parameters)
        {
            int searchId = parameters.SearchId;

            lock (searchLock)
            {
                SearchRequest searchRequest;
                if (searchRequestsHistoric.TryGetValue(searchId, out searchRequest))
                {
                    try
                    {
                        System.Console.WriteLine("Release: " + searchId);
                        service.Release(searchRequest.RequestId);

                        searchRequestsHistoric.Remove(searchId);
                    }
                    catch (Exception ex)
                    {
                        string message;
                        if (ex is MarketServerException)
                        {
                            message = ((MarketServerException)ex).ErrorMessage;
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        AppUtils.Logger.Info("NewsServer: Fehler in Release: " + message);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches each story once: nothing is sent while it is cached or already requested. The
        /// internal error-message id is answered locally with the error news and never reaches the
        /// service or storyRequests. For other stories the SearchId goes along as UserData, so
        /// service_OnNewsStoryUpdate can file the story under that search.
        /// </summary>
        internal override void Request(string storyId, int? searchId)
        {
            lock (storyLock)
            {
                if (!storyCache.ContainsKey(storyId)
                    && !storyRequests.Contains(storyId))
                {
                    try
                    {
                        if (storyId == "MMF_INTERNAL_ERROR_MESSAGE_STORY_ID")
                        {
                            storyCache.AddNews(storyId, News.GetErrorMessageNews(), searchId);
                        }
                        else
                        {
                            if (searchId.HasValue)
                            {
                                service.NewsRequest(storyId, searchId.ToString());
                            }
                            else
                            {
                                service.NewsRequest(storyId, null);
                            }
                            storyRequests.Add(storyId);
                        }
                    }
                    catch (Exception ex)
                    {
                        string message;
                        if (ex is MarketServerException)
                        {
                            message = ((MarketServerException)ex).ErrorMessage;
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        AppUtils.Logger.Info("NewsServer: Fehler in (Story-)Request: " + message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the story text with query hits wrapped in HIGHLIGHT_START and HIGHLIGHT_END. It
        /// returns null when there is no SearchId or story, when the search is not a live one in
        /// searchRequests, when the rebuilt query does not match the record, when the highlighter
        /// yields empty text, or when an exception occurs. The error-message story returns its body
        /// unchanged.
        /// </summary>
        public override string GetHighlightedStoryText(int? searchId, News news)
        {
            SearchRequest searchRequest = null;
            int mappedSearchId = 0;
            string highlightedStoryText = null;

            if (searchId.HasValue
                && news != null)
            {
                if (news.StoryId != null && news.StoryId == "MMF_INTERNAL_ERROR_MESSAGE_STORY_ID")
                {
                    return news.Body;                    
                }

                mappedSearchId = int.Parse(searchId.ToString());

                if (searchRequests.TryGetValue(
                    mappedSearchId,
                    out searchRequest))
                {
                    try
                    {
                        // Datum verändern, so daß auch historische Suchen wie die nicht historischen Suchen gehandhabt werden. 
                        var newSearchParameters = searchRequest.Parameters.Clone();
                        // Example: a story stamped 10:00 gets a window starting at 10:00 the day
                        // before, so the start bound cannot exclude it even when the search's own
                        // start lies after the story.
                        newSearchParameters.StartTimeStamp = news.TimeStamp.AddDays(-1);

                        var newsQuery = NewsSearchParametersFactory.GetNewsQuery(newSearchParameters);
                        var requestId = new MarketServerRequestID();
                        var newSearchRequest = new SearchRequest(newSearchParameters, requestId, newsQuery);

                        // NewsSucheActveX liefert ein Filter-Object zurück
                        if (newSearchRequest.NewsQuery.Matches(news.NewsRecord))
                        {
                            var queryHighlighter = newSearchRequest.NewsQuery.GetHighlighter(HIGHLIGHT_START, HIGHLIGHT_END);

                            if (!String.IsNullOrEmpty(queryHighlighter.HighlightedText))
                            {
                                return queryHighlighter.HighlightedText;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(
                                    "MM.Data.NewsServerXML: Highlight von folgender SearchId fehlgeschlagen " +
                                    "'" + searchId + "'.");
                        AppUtils.Logger.Info(ex.ToString());
                        return highlightedStoryText;
                    }
                }
            }
            return highlightedStoryText;
        }

        /// <summary>
        /// Detaches the handlers and unregisters the service, then drops the references to the
        /// service, the data context and both caches.
        /// </summary>
        public override void Dispose()
        {
            if (dataContext != null)
            {
                dataContext = null;
            }

            if (service != null)
            {
                service.OnNewsSearchUpdateXML -= service_OnNewsSearchUpdate;
                service.OnNewsStoryUpdateXML -= service_OnNewsStoryUpdate;

                service.OnRequestStatusUnavailableNoRetry -= service_OnRequestStatusUnavailableNoRetry;
                service.OnRequestStatus -= service_OnRequestStatus;

                UnregisterService(service);

                service = null;
            }

            if (searchCache != null)
            {
                searchCache = null;
            }

            if (storyCache != null)
            {
                storyCache = null;
            }
        }

        /// <summary>
        /// Sends the historic gap-fill search. The live search's parameters are cloned with an
        /// explicit start, end and UseEndDate, and MaxResults comes from
        /// NEWS_SERVER_HIST_REQUEST_COUNT_RECONNECT with 1000 as the fallback. The search is stored
        /// under the clone's SearchId with the live SearchId as mapping, and added to searchIds but
        /// not to the cache, so its results reach the cache only through InsertHistoric. If no live
        /// search exists for the SearchId, nothing is sent.
        /// </summary>
        private void RequestHistoricInternal(int searchId, DateTime startTimeStamp, DateTime endTimeStamp)
        {
            try
            {
                SearchRequest searchRequestLiveNews;
                if (!searchRequests.TryGetValue(searchId, out searchRequestLiveNews))
                {
                    AppUtils.Logger.Info("Historische-Newssuche kann nicht abgesetzt werden da searchId unbekannt.");
                    return;
                }

                var newSearchParameters = searchRequestLiveNews.Parameters.Clone();
                newSearchParameters.StartTimeStamp = startTimeStamp;
                newSearchParameters.EndTimeStamp = endTimeStamp;
                newSearchParameters.UseEndDate = true;

                newSearchParameters.MaxResults = AppUtils.Settings.GetInt("NEWS_SERVER_HIST_REQUEST_COUNT_RECONNECT", 1000);

                int modifiedSearchId = newSearchParameters.SearchId;

                NewsQuery newsQuery = NewsSearchParametersFactory.GetNewsQuery(newSearchParameters);
                var requestId = service.NewsSearch(newsQuery, newSearchParameters.MaxResults, modifiedSearchId.ToString());
                var searchRequestHistoricNews = new SearchRequest(newSearchParameters, requestId, newsQuery, searchId);

                searchRequestsHistoric.Add(modifiedSearchId, searchRequestHistoricNews);
                searchIds.Add(requestId.UniqueKey, modifiedSearchId);

                AppUtils.Logger.Info("Historische-Newssuche abgesetzt: " +
                                         "'" + newsQuery + "' " +
                                         "(" + newsQuery.From + " - " + newsQuery.To + " count: " + newSearchParameters.MaxResults + ")");
            }
            catch (Exception ex)
            {
                string message;
                if (ex is MarketServerException)
                {
                    message = ((MarketServerException)ex).ErrorMessage;
                }
                else
                {
                    message = ex.Message;
                }
                AppUtils.Logger.Info("NewsServer: Fehler in (Search-)Request: " + message);
            }
        }

        #endregion

        /// <summary>
        /// Window and latest story id captured by RequestReconnect for one SearchId; the values are
        /// fixed at construction.
        /// </summary>
        internal class ReconnectInfoItem
        {
            public ReconnectInfoItem(DateTime dateTimeFrom, DateTime dateTimeTo, string storyIdLatestNews)
            {
                this.dateTimeFrom = dateTimeFrom;
                this.dateTimeTo = dateTimeTo;
                this.storyIdLatestNews = storyIdLatestNews;
            }

            public DateTime DateTimeFrom
            {
                get { return dateTimeFrom; }
            }
            public DateTime DateTimeTo
            {
                get { return dateTimeTo; }
            }
            public string StoryIdLatestNews
            {
                get
                {
                    return storyIdLatestNews;
                }
            }

            DateTime dateTimeFrom = DateTime.Now;
            DateTime dateTimeTo = DateTime.Now;
            string storyIdLatestNews = string.Empty;
        }
    }
}
