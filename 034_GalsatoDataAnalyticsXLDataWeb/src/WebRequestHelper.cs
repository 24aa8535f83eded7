/*
 * Sends market-data requests through a WebRequestServer and turns the replies into result objects.
 * It covers yield curves, index members, daily history (including an LME variant), intraday bars
 * and arbitrage quotes. Async Get methods register a RunningRequestInfo in a static dictionary
 * before sending. Success callbacks remove that entry by parameter Id, and failure callbacks move
 * it to a failed dictionary, all under one static lock that every instance shares. History replies
 * go through FIllHistoryData, which builds rows from the HISTORIE block, optionally fills missing
 * days, folds a HISTORIE_GAP block and a FEED_SNAPSHOT block into one last row, then filters and
 * sorts. Sync variants build the same requests, block on Request and return the data directly.
 */
using Raldator.Common.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System;
using System.Collections.Generic;
using System.Linq;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using Galsato.DataAnalyticsXL.Data.Web.Helper;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.Logging;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web
{
    /// <summary>
    /// Instances hold their own WebRequestServer, but the running and failed dictionaries, their
    /// lock and the history counters are static, so every instance shares them. GetYieldStructure,
    /// GetIndexComposition and GetHistoryData neither register nor send anything when the server is
    /// null. GetIntradayData registers its entry regardless and hands the null server on to
    /// IntradayHelper.
    /// </summary>
    [ComVisible(false)]
    public class WebRequestHelper
    {
        #region events
        /// <summary>
        /// Occurs when a request for historic data has been completed.
        /// </summary>
        public event EventHandler<HistoryDataCompletedEventArgs> HistoryDataCompleted;

        /// <summary>
        /// Occurs when a request for historic data has failed.
        /// </summary>
        public event EventHandler<HistoryDataFailedEventArgs> HistoryDataFailed;

        /// <summary>
        /// Occurs when a intraday request has completed.
        /// </summary>
        public event EventHandler<IntradayCompletedEventArgs> IntradayDataCompleted;

        /// <summary>
        /// Occurs when a intraday request has failed.
        /// </summary>
        public event EventHandler<IntradayFailedEventArgs> IntradayDataFailed;

        /// <summary>
        /// Occurs when a aggregated intraday request has completed.
        /// </summary>
        public event EventHandler<IntradayAggregatedCompletedEventArgs> IntradayAggregatedDataCompleted;

        /// <summary>
        /// Occurs when a request for index composition has completed.
        /// </summary>
        public event EventHandler<IndexCompositionCompletedEventArgs> IndexCompositionCompleted;

        /// <summary>
        /// Occurs when a Request for YieldStructure has completed.
        /// </summary>
        public event EventHandler<YieldStructureCompletedEventArgs> YieldStructureCompleted;

        /// <summary>
        /// Occurs when a request for index composition has failed.
        /// </summary>
        public event EventHandler<IndexCompositionFailedEventArgs> IndexCompositionFailed;

        /// <summary>
        /// Occurs when a request for yield structure has failed.
        /// </summary>
        public event EventHandler<YieldStructureFailedEventArgs> YieldStructureFailed;
        #endregion

        #region webrequestserver
        /// <summary>
        /// Target of every BeginRequest and sync Request. It is set once in the constructor and
        /// checked for null before most sends and before several completion events are raised.
        /// </summary>
        private WebRequestServer webRequestServer;
        #endregion

        #region private fields
        /// <summary>
        /// Gets, sets webrequest-info store for request in progress if there is something 
        /// after request has finished- waiting for async functions to be called
        /// </summary>
        private static Dictionary<long, RunningRequestInfo> m_requestInfos = new Dictionary<long, RunningRequestInfo>();

        /// <summary>
        /// Gets, sets webrequest-info store for a failed request including type and associated parameter.
        /// </summary>
        private static Dictionary<long, RunningRequestInfo> m_failedRequestInfos = new Dictionary<long, RunningRequestInfo>();

        /// <summary>
        /// locking-object for accessing the Dictionaries
        /// </summary>
        private static object dictLock = new object();

        /// <summary>
        /// Counts history requests handed to BeginRequest by GetHistoryData; sync history requests
        /// made by RequestHistorySync are not counted.
        /// </summary>
        private static int counterHistoryRequests = 0;

        /// <summary>
        /// Counts history replies that reached a success callback, both the regular one and the LME
        /// one, before any result is built.
        /// </summary>
        private static int counterHistoryRequestsSuccessfull = 0;

        /// <summary>
        /// Counts history failures from GetLongtermFailedCallback, which regular and LME history
        /// requests share.
        /// </summary>
        private static int counterHistoryRequestsFailed = 0;
        #endregion

        #region public properties
        /// <summary>
        /// Gets the current requests. (from dictionary)
        /// </summary>
        /// <value>The current requests from type.</value>
        /// <remarks/>
        public static List<RunningRequestInfo> CurrentRequests
        {
            // Returns a new list built from the dictionary values, so later adds and removes do
            // not show in it; the RunningRequestInfo objects themselves are the same ones the
            // dictionary holds.
            get { return new List<RunningRequestInfo>(m_requestInfos.Values); }
        }

        /// <summary>
        /// Gets a list of all failed requests. (from dictionary)
        /// </summary>
        /// <value>The current requests from type.</value>
        /// <remarks/>
        public static List<RunningRequestInfo> FailedRequests
        {
            // Same kind of copy as CurrentRequests, but over failed entries. No method of this
            // class removes anything from the failed dictionary, so this list grows with every
            // failure.
            get { return new List<RunningRequestInfo>(m_failedRequestInfos.Values); }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestHelper"/> class.
        /// </summary>
        /// <param name="webRequestServer">The web request server.</param>
        /// <remarks/>
        public WebRequestHelper(WebRequestServer webRequestServer)
        {
            // The server is stored as given; a null server is accepted here and only checked when
            // a request is made.
            this.webRequestServer = webRequestServer;
        }
        #endregion

        #region general request stuff
        /// <summary>
        /// Gets the current requests.
        /// </summary>
        /// <param name="requestType">RequestType</param>
        /// <returns></returns>
        public static List<RunningRequestInfo> GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum requestType)
        {
            // Passes the running dictionary to the shared filter; the ref parameter is only read
            // there and never reassigned.
            return WebRequestHelper.GetRequestInfos(requestType, ref m_requestInfos);
        }

        /// <summary>
        /// Gets the failed requests.
        /// </summary>
        /// <param name="requestType">RequestType</param>
        /// <returns></returns>
        public static List<RunningRequestInfo> GetFailedRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum requestType)
        {
            // Same filter as GetCurrentRequestsFromType, run over the failed dictionary.
            return WebRequestHelper.GetRequestInfos(requestType, ref m_failedRequestInfos);
        }

        /// <summary>
        /// Gets the request infos. (from dictionary)
        /// </summary>
        /// <param name="requestType">RequestType</param>
        /// <param name="requestInfoList"></param>
        /// <returns></returns>
        private static List<RunningRequestInfo> GetRequestInfos(RunningRequestInfo.RequestInfoTypeEnum requestType, ref Dictionary<long, RunningRequestInfo> requestInfoList)
        {
            // Takes the same lock as every Add and Remove on both dictionaries, so the copy below
            // is never taken in the middle of a change.
            lock (WebRequestHelper.dictLock)
            {
                // The values are copied first and the type filter then runs over the copy; the
                // returned list is new and owned by the caller.
                List<RunningRequestInfo> infosAll = new List<RunningRequestInfo>(requestInfoList.Values);
                List<RunningRequestInfo> infosType = new List<RunningRequestInfo>();
                foreach (RunningRequestInfo requestInfo in infosAll)
                {
                    // Matches on the enum value only; an empty result is returned as an empty
                    // list, not null.
                    if (requestInfo.RequestInfoType.Equals(requestType))
                    {
                        infosType.Add(requestInfo);
                    }
                }
                return infosType;
            }
        }

        /// <summary>
        /// Gets the running request.
        /// </summary>
        /// <param name="parameterBaseId">The parameter base id.</param>
        /// <param name="runningRequestInfo">The running request info.</param>
        /// <returns></returns>
        public static bool GetRunningRequestFromParameterBaseId(int parameterBaseId, out RunningRequestInfo runningRequestInfo)
        {
            // The C# lock is reentrant for the same thread, so MoveRequestInfoFromRunningToFailed
            // can call this while it already holds dictLock.
            lock (WebRequestHelper.dictLock)
            {
                runningRequestInfo = null;
                bool found = false;

                List<RunningRequestInfo> infosAll = new List<RunningRequestInfo>(WebRequestHelper.m_requestInfos.Values);
                // Linear scan over a copy of the values. If several entries share the same
                // parameter id, the first one met in enumeration order is returned.
                foreach (RunningRequestInfo requestInfo in infosAll)
                {
                    if (requestInfo.AttachedParameterSetBaseId == parameterBaseId)
                    {
                        runningRequestInfo = requestInfo;
                        found = true;
                        break;
                    }
                }
                // When no entry matches, the result is false and runningRequestInfo stays null.
                return found;
            }
        }

        /// <summary>
        /// Removes the current request from dictionary.
        /// </summary>
        /// <param name="parameterBaseId">The parameter base id.</param>
        public static void RemoveRunningRequestFromParameterBaseId(int parameterBaseId)
        {
            // Removes at most one entry, the first whose id matches, and does nothing when none
            // matches, so a second call for the same id has no effect.
            lock (dictLock)
            {
                List<RunningRequestInfo> infosAll = new List<RunningRequestInfo>(m_requestInfos.Values);
                foreach (RunningRequestInfo requestInfo in infosAll)
                {
                    if (requestInfo.AttachedParameterSetBaseId == parameterBaseId)
                    {
                        // Removal uses the entry's own Key, because the dictionary is keyed by Key
                        // and not by the parameter id. The loop runs over the copied list, so
                        // removing from the dictionary does not disturb it.
                        m_requestInfos.Remove(requestInfo.Key);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the info from current dictionary to failed dictionary.
        /// </summary>
        /// <param name="parameterBaseId">The parameter base id.</param>
        private static void MoveRequestInfoFromRunningToFailed(int parameterBaseId)
        {
            // Holding dictLock across the lookup, the add and the removal keeps other threads from
            // seeing the entry in both dictionaries or in neither. The called methods take the
            // same lock again on this thread.
            lock (dictLock)
            {
                RunningRequestInfo currentInfo = null;
                WebRequestHelper.GetRunningRequestFromParameterBaseId(parameterBaseId, out currentInfo);

                // Stored under the entry's Key; Dictionary.Add throws ArgumentException if the
                // failed dictionary already holds that Key.
                m_failedRequestInfos.Add(currentInfo.Key, currentInfo);
                // Removed only after the add, using the same id lookup as above.
                WebRequestHelper.RemoveRunningRequestFromParameterBaseId(parameterBaseId);
            }
        }
        #endregion

        #region YieldStructure
        /// <summary>
        /// Gets the yield structure.
        /// </summary>
        /// <param name="parameter">The request parameter.</param>
        /// <remarks/>
        public void GetYieldStructure(IYieldStructureParameter parameter)
        {
            // The parameter travels with the request as UserData, and both callbacks read its Id
            // from there to find the running entry.
            var request = new XmlInterfaceRequest<IYieldStructureParameter>(YieldStructureSucceededCallback, YieldStructureFailedCallback, parameter);

            // The block name BND_YIELD_STRUCTURE is also the key the success callback uses to read
            // the result back out of the request.
            YieldStructureParameters parameters = new YieldStructureParameters("BND_YIELD_STRUCTURE");
            // The country code is upper-cased before sending, so a lower-case code given by the
            // caller still reaches the server in upper case.
            parameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("countryCode", parameter.CountryISO.ToUpper()));
            // Only the date part is sent, as a four-digit year, two-digit month and two-digit day
            // joined by hyphens; any time of day is dropped.
            parameters.AdditionalParameters.Add(new RequestedBlockTypeParameter("date", parameter.Date.ToString("yyyy-MM-dd")));

            request.Add(parameters);
            // The authentication string is AppId and User joined by a colon, the same form every
            // request in this class uses.
            request.Authentication = parameter.AppId + ":" + parameter.User;
            request.AuthenticationType = parameter.AuthType;

            // Without a server nothing is registered or sent, so no callback and no event ever
            // follows this call.
            if (webRequestServer != null)
            {
                RunningRequestInfo requestInfo = new RunningRequestInfo(parameter.Instrument, RunningRequestInfo.RequestInfoTypeEnum.YieldStructure, parameter.Id);
                // Registered before BeginRequest so that a reply arriving at once still finds the
                // entry to remove. Dictionary.Add throws if an entry with the same Key is already
                // present.
                lock (dictLock) { m_requestInfos.Add(requestInfo.Key, requestInfo); }
                webRequestServer.BeginRequest<IYieldStructureParameter>(request);
            }
        }

        /// <summary>
        /// YieldStructure the succeeded callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        internal void YieldStructureSucceededCallback(XmlInterfaceRequestBase<IYieldStructureParameter> xmlInterfaceRequest)
        {
            // The running entry is removed first, whatever the reply holds, so the request counts
            // as finished even when no completion event follows.
            WebRequestHelper.RemoveRunningRequestFromParameterBaseId(xmlInterfaceRequest.UserData.Id);

            // The as-cast gives null when the block is not a YieldStructureParameters; Result is
            // then read from it directly.
            YieldStructureParameters parameter = xmlInterfaceRequest["BND_YIELD_STRUCTURE"] as YieldStructureParameters;
            BND_YieldStructure bnd = parameter.Result;
            var yieldList = new YieldStructure();
            // The completion event is raised only when the reply holds exactly one country. A null
            // country array, or any other count, ends the callback silently.
            if (bnd.country != null)
            {
                if (bnd.country.Length == 1)
                {
                    // Items are taken in reply order from the value array of that single country.
                    foreach (BndYieldStructureItem item in bnd.country[0].value)
                    {
                        if (item != null)
                        {
                            // Each reply item maps field for field onto a YieldValue and is marked
                            // as a real value.
                            var yieldItem = new YieldValue() { Date = item.date, DateSpecified = item.dateSpecified, Interpolated = item.interpolated, Term = item.term, Value = item.Value, IsNullValue = false };
                            yieldList.Add(yieldItem);
                        }
                        else
                        {
                            // Bei YieldStructures soll ein NullYield gefuellt werden
                            var yieldItem = new YieldValue() { Date = DateTime.Now, DateSpecified = false, Interpolated = false, Term = "", Value = 0, IsNullValue = true };
                            // A null item still adds an entry, flagged IsNullValue with value 0,
                            // an empty term and DateSpecified false, so positions in the list stay
                            // aligned with the reply.
                            yieldList.Add(yieldItem);
                        }
                    }
                    // Raised only with a server set and a subscriber attached; the event carries
                    // the original parameter and the built list.
                    if (webRequestServer != null && YieldStructureCompleted != null) YieldStructureCompleted(this, new YieldStructureCompletedEventArgs(xmlInterfaceRequest.UserData, yieldList));
                }
            }
        }

        /// <summary>
        /// YieldStructures the failed callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="ex">The ex.</param>
        internal void YieldStructureFailedCallback(XmlInterfaceRequestBase<IYieldStructureParameter> xmlInterfaceRequest, Exception ex)
        {
            // Moves the running entry to the failed dictionary. The exception is not passed on to
            // the event, which carries only the parameter.
            MoveRequestInfoFromRunningToFailed(xmlInterfaceRequest.UserData.Id);

            if (webRequestServer != null && YieldStructureFailed != null) YieldStructureFailed(this, new YieldStructureFailedEventArgs(xmlInterfaceRequest.UserData));
        }
        #endregion 

        #region IndexComposition
        /// <summary>
        /// Gets the index composition.
        /// </summary>
        /// <param name="parameter">The request parameter.</param>
        /// <remarks/>
        public void GetIndexComposition(IIndexCompositionParameter parameter)
        {
            // Binds both callbacks and carries the caller's parameter as UserData for the id
            // lookup on completion.
            XmlInterfaceRequest<IIndexCompositionParameter> request = new XmlInterfaceRequest<IIndexCompositionParameter>(IndexCompositionSucceededCallback, IndexCompositionFailedCallback, parameter);

            // The instrument goes into the block, and INDEXCOMPOSITION is also the key the success
            // callback reads back.
            IndexCompositionParameters parameters = new IndexCompositionParameters("INDEXCOMPOSITION", parameter.Instrument);
            request.Add(parameters);
            request.Authentication = parameter.AppId + ":" + parameter.User;
            request.AuthenticationType = parameter.AuthType;

            if (webRequestServer != null)
            {
                // Registered as IndexComposition so that GetCurrentRequestsFromType can find it
                // while the request runs.
                RunningRequestInfo requestInfo = new RunningRequestInfo(parameter.Instrument, RunningRequestInfo.RequestInfoTypeEnum.IndexComposition, parameter.Id);
                // Added before BeginRequest, so the callbacks can always find the entry; a
                // duplicate Key makes Add throw.
                lock (dictLock) { m_requestInfos.Add(requestInfo.Key, requestInfo); }
                webRequestServer.BeginRequest<IIndexCompositionParameter>(request);
            }
        }

        /// <summary>
        /// Indexes the composition failed callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="ex">The ex.</param>
        private void IndexCompositionFailedCallback(XmlInterfaceRequestBase<IIndexCompositionParameter> xmlInterfaceRequest, Exception ex)
        {
            // Failure moves the entry into the failed dictionary before the failure event is
            // raised.
            MoveRequestInfoFromRunningToFailed(xmlInterfaceRequest.UserData.Id);

            if (webRequestServer != null && IndexCompositionFailed != null) IndexCompositionFailed(this, new IndexCompositionFailedEventArgs(xmlInterfaceRequest.UserData));
        }

        /// <summary>
        /// Indexes the composition succeeded callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        private void IndexCompositionSucceededCallback(XmlInterfaceRequestBase<IIndexCompositionParameter> xmlInterfaceRequest)
        {
            // The entry is removed before the reply is read, so a missing block still leaves the
            // request marked finished.
            WebRequestHelper.RemoveRunningRequestFromParameterBaseId(xmlInterfaceRequest.UserData.Id);

            IndexCompositionParameters parameter = (IndexCompositionParameters)xmlInterfaceRequest["INDEXCOMPOSITION"];
            // Without the INDEXCOMPOSITION block no event is raised at all.
            if (parameter != null)
            {
                string[] instruments = parameter.Instruments;
                // Raised only when there is a subscriber, UserData is present and a server is set;
                // the instruments array is passed on exactly as the reply holds it.
                if (IndexCompositionCompleted != null && xmlInterfaceRequest.UserData != null && webRequestServer != null) IndexCompositionCompleted(this, new IndexCompositionCompletedEventArgs(xmlInterfaceRequest.UserData, instruments));
            }
        }
        #endregion

        #region GetHistoryData
        /// <summary>
        /// Gets the history data.
        /// </summary>
        /// <param name="parameter">The request parameter.</param>
        public void GetHistoryData(IHistoryParameters parameter)
        {
            // All four checks must pass. Otherwise the call returns silently, with nothing
            // registered, nothing counted and no event.
            if (!String.IsNullOrEmpty(parameter.Instrument) && parameter.DateFrom != DateTime.MinValue && parameter.DateTo != DateTime.MinValue &&
                webRequestServer != null)
            {
                // false selects the async path, which builds an LME request when the output format
                // asks for one.
                XmlInterfaceRequestBase<IHistoryParameters> request = GetXmlInterfaceRequestHistory(parameter, false);

                // Registered as HistoryData for both regular and LME history requests.
                RunningRequestInfo requestInfo = new RunningRequestInfo(parameter.Instrument, RunningRequestInfo.RequestInfoTypeEnum.HistoryData, parameter.Id);
                lock (dictLock) { m_requestInfos.Add(requestInfo.Key, requestInfo); }
                // Counted only after registration succeeds, right before the request is handed to
                // the server.
                ++counterHistoryRequests;
                webRequestServer.BeginRequest<IHistoryParameters>(request);
            }
        }

        /// <summary>
        /// Gets the XML interface request for history requests.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="sync">if set to <c>true</c> [request is synchron].</param>
        /// <returns>request object</returns>
        private XmlInterfaceRequestBase<IHistoryParameters> GetXmlInterfaceRequestHistory(IHistoryParameters parameter, bool sync)
        {
            // Stays null when the instrument or either date is missing, and the caller receives
            // that null.
            XmlInterfaceRequestBase<IHistoryParameters> request = null;

            if (!String.IsNullOrEmpty(parameter.Instrument) && parameter.DateFrom != DateTime.MinValue && parameter.DateTo != DateTime.MinValue)
            {
                DateTime additionalStart = parameter.DateFrom;
                // With FillData the HISTORIE block starts five days before DateFrom; a DateFrom on
                // the 10th of a month is sent as the 5th. The LME branch below does not use this
                // shifted start.
                if (parameter.FillData)
                {
                    additionalStart = parameter.DateFrom.AddDays(-5);
                }

                //Everytime LME-request-async (replacement for UI-Calls)
                if (!sync && parameter.OutputFormatNonFonds != null && parameter.OutputFormatNonFonds.StartsWith("LME:{"))
                {
                    request = this.CreateLMERequest(parameter);
                }
                else // every other request
                {
                    if (sync)
                    {
                        // A sync request carries no callbacks; the caller reads its blocks after
                        // Request returns.
                        request = new SyncXmlInterfaceRequest<IHistoryParameters>(parameter);
                    }
                    else
                    {
                        if (webRequestServer != null)
                        {
                            // Regular async history replies go to GetLongtermSucceededCallback and
                            // failures to GetLongtermFailedCallback.
                            request = new XmlInterfaceRequest<IHistoryParameters>(GetLongtermSucceededCallback, GetLongtermFailedCallback, parameter);
                        }
                    }

                    request.Authentication = parameter.AppId + ":" + parameter.User;
                    request.AuthenticationType = parameter.AuthType;

                    // Trade ticks by default; bond yield output switches both HISTORIE and
                    // HISTORIE_GAP to yield ticks.
                    TickType tickType = TickType.Trade;
                    if (HistoryParameterSet.IsBondYieldOutput(parameter.OutputFormatNonFonds))
                    {
                        tickType = TickType.Yield;
                    }

                    DateTime dtGap = DateTime.MinValue;
                    // A gap start is computed only for non-day units. For Day, dtGap stays
                    // MinValue and no HISTORIE_GAP block is ever added.
                    if (parameter.TimeUnit != TimeUnit.Day)
                    {
                        dtGap = this.AdditionalStartDateForNonDayAggregation(parameter);
                    }

                    // A fund series is requested only when a fund format is set and the non-fund
                    // format is empty or the bond price output. Every other case, including a null
                    // non-fund format, requests OHLCV.
                    if (parameter.OutputFormatNonFonds != null && (parameter.OutputFormatNonFonds.Equals("") || parameter.OutputFormatNonFonds.Equals(HistoryParameterSet.BondPriceOutput)))
                    {
                        if (!String.IsNullOrEmpty(parameter.OutputFormatFonds))
                        {
                            // The period combines the time unit with its value cast to int; a
                            // fractional TimeUnitValue is truncated toward zero.
                            request.Add(new LongtermParameters("HISTORIE", parameter.Instrument, SecType.Unknown, additionalStart, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue),
                                TimeSeriesValues.Fund, false, 0, new DataSeries(), tickType, "", parameter.WithDividens, parameter.WithCorporateActions, false));
                        }
                        else
                        {
                            request.Add(new LongtermParameters("HISTORIE", parameter.Instrument, SecType.Unknown, additionalStart, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue),
                                TimeSeriesValues.OHLCV, false, 0, new DataSeries(), tickType, "", parameter.WithDividens, parameter.WithCorporateActions, false));
                        }
                    }
                    else
                    {
                        request.Add(new LongtermParameters("HISTORIE", parameter.Instrument, SecType.Unknown, additionalStart, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.OHLCV, false, 0, new DataSeries(), tickType, "", parameter.WithDividens, parameter.WithCorporateActions, false));
                    }

                    //Last rate option add
                    if (HistoryParameterSet.IsLastRateOption(parameter.AdvancedOptions))
                    {
                        // Asks for a fixed list of feed field ids for this one instrument.
                        // ProcessFeedSnapshot reads only two of them.
                        request.Add(new FeedSnapshotParameters("FEED_SNAPSHOT", new List<string>() { parameter.Instrument }, new List<string>()
                        {
                            "80", "82", "49", "25", "26", "281",
                            "416", "143", "352", "121", "109", "160", "122", "107", "414", "68", "415", "69", "30", "75", "104", "564", "28", "53", "63", "67", "83"
                        }));
                        //Gap-request
                        if (dtGap != DateTime.MinValue)
                        {
                            // Daily bars from the start of the current week or month up to DateTo,
                            // which FIllHistoryData folds into one final row. The last argument is
                            // true here and false for HISTORIE.
                            request.Add(new LongtermParameters("HISTORIE_GAP", parameter.Instrument, SecType.Unknown,
                                                               dtGap, parameter.DateTo, new Period(TimeUnit.Day, 1),
                                                               TimeSeriesValues.OHLCV, false, 0,
                                                               new DataSeries(), tickType, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                        }
                    }
                }
            }
            // Null when the input checks fail, or for an async request when there is no server.
            return request;
        }

        /// <summary>
        /// Creates the LME request.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>request object</returns>
        public XmlInterfaceRequestBase<IHistoryParameters> CreateLMERequest(IHistoryParameters parameter)
        {
            // Stays null without a server; the callers only reach this method with a server set.
            XmlInterfaceRequestBase<IHistoryParameters> request = null;

            if (webRequestServer != null)
            {
                // LME replies go to their own success callback, while failures share
                // GetLongtermFailedCallback with regular history.
                request = new XmlInterfaceRequest<IHistoryParameters>(GetLongtermSucceededCallbackLME, GetLongtermFailedCallback, parameter);
            }
            request.Authentication = parameter.AppId + ":" + parameter.User;
            request.AuthenticationType = parameter.AuthType;

            // The option list lies between the first opening and the first closing brace. For
            // LME:{A;B} the start is 5 and the end is 8, giving A;B.
            var intStart = parameter.OutputFormatNonFonds.IndexOf("{") + 1;
            var intEnd = parameter.OutputFormatNonFonds.IndexOf("}");
            // With no closing brace, or with nothing between the braces, no block is added and the
            // request is returned with authentication only.
            if (intStart > 0 && intEnd > intStart)
            {
                // Options are separated by semicolons, and each one is mapped by its description
                // text to an LMEFieldId.
                var strLmeOptions = parameter.OutputFormatNonFonds.Substring(intStart, intEnd - intStart).Split(';');
                if (strLmeOptions != null && strLmeOptions.Length > 0)
                {
                    foreach (var strLmeOption in strLmeOptions)
                    {
                        LMEFieldId lmeOption = strLmeOption.GetValueFromDescription<LMEFieldId>();
                        // Each matched option adds one LongtermParameters block with all values
                        // over the unshifted DateFrom to DateTo range. Its fixed block name is
                        // read back by GetLongtermSucceededCallbackLME. Values without a case add
                        // nothing.
                        switch (lmeOption)
                        {
                            case LMEFieldId.Settlement:
                                // Settlement is the only option whose block name starts with
                                // LME_Warehouse rather than LME_Composite; the success callback
                                // reads the same name back.
                                request.Add(new LongtermParameters("LME_Warehouse_Settlement", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.Settlement, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Provisional_Evaluation:
                                request.Add(new LongtermParameters("LME_Composite_ProvEvaluation", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.ProvEvaluation, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Final_Evaluation:
                                request.Add(new LongtermParameters("LME_Composite_InterpoClosing", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.InterpoClosing, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Unofficial_Bid:
                                request.Add(new LongtermParameters("LME_Composite_UnofficialBid", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.UnofficialBid, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Unofficial_Ask:
                                request.Add(new LongtermParameters("LME_Composite_UnofficialAsk", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.UnofficialAsk, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Official_Bid:
                                request.Add(new LongtermParameters("LME_Composite_OfficialBid", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.OfficialBid, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Official_Ask:
                                request.Add(new LongtermParameters("LME_Composite_OfficialAsk", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.OfficialAsk, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                            case LMEFieldId.Trade:
                                request.Add(new LongtermParameters("LME_Composite_Trade", parameter.Instrument, SecType.Unknown, parameter.DateFrom, parameter.DateTo, new Period(parameter.TimeUnit, (int)parameter.TimeUnitValue), TimeSeriesValues.All, false, 0, new DataSeries(), TickType.Trade, "", parameter.WithDividens, parameter.WithCorporateActions, true));
                                break;
                        }
                    }
                }
            }

            return request;
        }

        /// <summary>
        /// Additional startdate for non day aggregation.
        /// </summary>
        /// <param name="parameters">Request parameters.</param>
        /// <returns></returns>
        private DateTime AdditionalStartDateForNonDayAggregation(IHistoryParameters parameters)
        {
            // MinValue means no gap start, and the caller then adds no HISTORIE_GAP block. Units
            // other than Week and Month always return it.
            DateTime gapTmp = DateTime.MinValue;
            // For weeks, DateTo steps back one day at a time to the Monday; a Thursday goes back
            // three days. A DateTo that is already a Monday returns MinValue.
            if (parameters.TimeUnit == TimeUnit.Week)
            {
                if (parameters.DateTo.DayOfWeek != DayOfWeek.Monday)
                {
                    gapTmp = parameters.DateTo;
                    while (gapTmp.DayOfWeek != DayOfWeek.Monday)
                    {
                        gapTmp = gapTmp.Subtract(new TimeSpan(1, 0, 0, 0));
                    }
                }
            }
            // For months, DateTo steps back to day 1; the 17th goes back sixteen days. A DateTo
            // already on the 1st returns MinValue.
            if (parameters.TimeUnit == TimeUnit.Month)
            {
                if (parameters.DateTo.Day != 1)
                {
                    gapTmp = parameters.DateTo;
                    while (gapTmp.Day != 1)
                    {
                        gapTmp = gapTmp.Subtract(new TimeSpan(1, 0, 0, 0));
                    }
                }
            }
            return gapTmp;
        }

        /// <summary>
        /// Gets the longterm succeeded callback LME.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        private void GetLongtermSucceededCallbackLME(XmlInterfaceRequestBase<IHistoryParameters> xmlInterfaceRequest)
        {
            // The counter and the removal run before the null checks, so they happen even when no
            // event is raised.
            ++counterHistoryRequestsSuccessfull;
            WebRequestHelper.RemoveRunningRequestFromParameterBaseId(xmlInterfaceRequest.UserData.Id);

            // The result is built and the event raised only with UserData and a server present.
            if (xmlInterfaceRequest.UserData != null && webRequestServer != null)
            {
                var historyValueLMEComposite = new List<HistoryValues>();
                // Each block present in the reply merges its close values into one row per
                // timestamp. Blocks that were not requested are skipped inside
                // SetHistoryValuesLME, and the sort below fixes the final order whatever the call
                // order.
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_ProvEvaluation", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_InterpoClosing", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_UnofficialBid", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_UnofficialAsk", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_OfficialBid", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_OfficialAsk", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Composite_Trade", historyValueLMEComposite);
                this.SetHistoryValuesLME(xmlInterfaceRequest, "LME_Warehouse_Settlement", historyValueLMEComposite);

                // Rows are ordered by time, newest first when SortDescending is set and oldest
                // first otherwise.
                if (xmlInterfaceRequest.UserData.SortDescending)
                {
                    historyValueLMEComposite.Sort((hist1, hist2) => -1 * hist1.time.CompareTo(hist2.time));
                }
                else
                {
                    historyValueLMEComposite.Sort((hist1, hist2) => hist1.time.CompareTo(hist2.time));
                }
                if (this.HistoryDataCompleted != null)
                {
                    // Passes false and true for the two flags, where the regular path passes
                    // isFonds and false.
                    this.HistoryDataCompleted(this, new HistoryDataCompletedEventArgs(xmlInterfaceRequest.UserData, historyValueLMEComposite, false, true));
                }
            }
        }

        /// <summary>
        /// Sets the history values LME.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="webRequestId">The web request id.</param>
        /// <param name="historyValueLMEComposite">The history value LME composite.</param>
        private void SetHistoryValuesLME(XmlInterfaceRequestBase<IHistoryParameters> xmlInterfaceRequest, string webRequestId, List<HistoryValues> historyValueLMEComposite)
        {
            // A block missing from the request adds nothing and leaves the list unchanged.
            if (xmlInterfaceRequest.Contains(webRequestId))
            {
                IHistoryParameters parameters = xmlInterfaceRequest.UserData;
                bool fillUp = parameters.FillData;
                LongtermParameters longtermParams = (LongtermParameters)xmlInterfaceRequest[webRequestId];
                // int.MinValue marks a missing Close column; every row is then written with
                // Double.MinValue for this block's field.
                int idxClose = int.MinValue;
                //Check if close value exists
                if (longtermParams.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Close))
                {
                    idxClose = longtermParams.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Close];
                }

                for (int i = 0; i < longtermParams.DataSeries.Count; i++)
                {
                    DateTime currentDateTime = longtermParams.DataSeries[i].TimeStamp;

                    // Fill-up starts from the second row, when the gap to the previous timestamp
                    // is more than one whole day.
                    if (fillUp && i > 0)
                    {
                        TimeSpan span = TimeSpan.FromTicks(currentDateTime.Ticks) -
                                        TimeSpan.FromTicks(longtermParams.DataSeries[i - 1].TimeStamp.Ticks);
                        if (span.Days > 1)
                        {
                            // The previous timestamp's row is already in the list, because the
                            // previous iteration found or created it.
                            int intHistLme = this.GetRowValuesLMECompositeElementIndexFromList(longtermParams.DataSeries[i - 1].TimeStamp, historyValueLMEComposite);
                            HistoryValues oldHistLme = historyValueLMEComposite[intHistLme];

                            // k covers span.Days days. From a Friday to a Monday that is three
                            // days, Saturday, Sunday and Monday, and the Monday copy is then
                            // overwritten by the real value below.
                            for (int k = 0; k < span.Days; k++)
                            {
                                int intNewHistLme = this.GetRowValuesLMECompositeElementIndexFromList(longtermParams.DataSeries[i - 1].TimeStamp.AddDays(k + 1), historyValueLMEComposite);
                                HistoryValues newHistLme = historyValueLMEComposite[intNewHistLme];
                                // Rows are changed through the reference taken from the list.
                                // isFilledUp is set even when only this one block filled the row.
                                newHistLme.isFilledUp = true;
                                if (webRequestId.Equals("LME_Composite_ProvEvaluation"))
                                {
                                    newHistLme.provEvaluation = oldHistLme.provEvaluation;
                                }
                                else if (webRequestId.Equals("LME_Composite_InterpoClosing"))
                                {
                                    newHistLme.interpoClosing = oldHistLme.interpoClosing;
                                }
                                else if (webRequestId.Equals("LME_Composite_UnofficialBid"))
                                {
                                    newHistLme.unofficialBid = oldHistLme.unofficialBid;
                                }
                                else if (webRequestId.Equals("LME_Composite_UnofficialAsk"))
                                {
                                    newHistLme.unofficialAsk = oldHistLme.unofficialAsk;
                                }
                                else if (webRequestId.Equals("LME_Composite_OfficialBid"))
                                {
                                    newHistLme.officialBid = oldHistLme.officialBid;
                                }
                                else if (webRequestId.Equals("LME_Composite_OfficialAsk"))
                                {
                                    newHistLme.officialAsk = oldHistLme.officialAsk;
                                }
                                else if (webRequestId.Equals("LME_Composite_Trade"))
                                {
                                    newHistLme.trade = oldHistLme.trade;
                                }
                                else if (webRequestId.Equals("LME_Warehouse_Settlement"))
                                {
                                    newHistLme.settlement = oldHistLme.settlement;
                                }
                            }
                        }
                    }
                    //Valued only
                    double close = Double.MinValue;
                    // Otherwise close stays Double.MinValue.
                    if (idxClose != int.MinValue)
                    {
                        close = longtermParams.DataSeries[i].Values[idxClose];
                    }

                    // Finds or creates the row for this exact timestamp, so each block only writes
                    // its own field into a row that other blocks share.
                    int intHistLmeNew = this.GetRowValuesLMECompositeElementIndexFromList(currentDateTime, historyValueLMEComposite);
                    HistoryValues histNew = historyValueLMEComposite[intHistLmeNew];
                    if (webRequestId.Equals("LME_Composite_ProvEvaluation"))
                    {
                        histNew.provEvaluation = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_InterpoClosing"))
                    {
                        histNew.interpoClosing = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_UnofficialBid"))
                    {
                        histNew.unofficialBid = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_UnofficialAsk"))
                    {
                        histNew.unofficialAsk = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_OfficialBid"))
                    {
                        histNew.officialBid = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_OfficialAsk"))
                    {
                        histNew.officialAsk = close;
                    }
                    else if (webRequestId.Equals("LME_Composite_Trade"))
                    {
                        histNew.trade = close;
                    }
                    else if (webRequestId.Equals("LME_Warehouse_Settlement"))
                    {
                        histNew.settlement = close;
                    }
                    // Stores the row back at its index after its field has been set.
                    historyValueLMEComposite[intHistLmeNew] = histNew;
                }
            }
        }

        /// <summary>
        /// Gets the row values LME composite element index from list.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        private int GetRowValuesLMECompositeElementIndexFromList(DateTime dateTime, List<HistoryValues> list)
        {
            // Linear search on exact DateTime equality, so merging n rows costs up to n times n
            // comparisons.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].time == dateTime)
                {
                    return i;
                }
            }
            // A missing row is appended with every LME field set to NaN, so fields that no block
            // fills stay NaN rather than 0.
            var hist = new HistoryValues();
            hist.interpoClosing = Double.NaN;
            hist.officialAsk = Double.NaN;
            hist.officialBid = Double.NaN;
            hist.provEvaluation = Double.NaN;
            hist.trade = Double.NaN;
            hist.unofficialAsk = Double.NaN;
            hist.unofficialBid = Double.NaN;
            hist.settlement = Double.NaN;
            hist.time = dateTime;
            list.Add(hist);
            // The index of the row just appended.
            return (list.Count - 1);

        }

        /// <summary>
        /// Reads the snapshot of the requested instrument into one row: the last price (field 80)
        /// as close and its date (field 25) as time. What the snapshot lacks stays 0 or
        /// DateTime.MinValue, which FIllHistoryData treats as absent.
        /// </summary>
        /// <param name="snapshot">The FEED_SNAPSHOT block of the request.</param>
        /// <returns>The row.</returns>
        private HistoryValues ProcessFeedSnapshot(FeedSnapshotParameters snapshot)
        {
            var hist = new HistoryValues();
            // Reads the fields of the first requested instrument only;
            // GetXmlInterfaceRequestHistory always requests exactly one.
            Dictionary<string, FeedSnapshotParameters.FieldBase> fields = snapshot.Fields[snapshot.Instruments[0]];
            FeedSnapshotParameters.FieldBase field;
            // A field that is absent, or of another field type, is skipped rather than converted.
            if (fields.TryGetValue("80", out field) && field is FeedSnapshotParameters.DecimalField)
            {
                hist.close = (double)((FeedSnapshotParameters.DecimalField)field).Value;
            }
            if (fields.TryGetValue("25", out field) && field is FeedSnapshotParameters.DateField)
            {
                hist.time = ((FeedSnapshotParameters.DateField)field).Value.Date;
            }
            return hist;
        }

        /// <summary>
        /// Fills the history data.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="sortableHistoryValues">The sortable historical values.</param>
        /// <param name="userData">The user data.</param>
        /// <param name="isFonds">if set to <c>true</c> [is fonds].</param>
        private void FIllHistoryData(XmlInterfaceRequestBase<IHistoryParameters> xmlInterfaceRequest, out SortableHistoryValues sortableHistoryValues, out IHistoryParameters userData, out bool isFonds)
        {
            // HISTORIE is read without a check, while HISTORIE_GAP and FEED_SNAPSHOT are read only
            // when the request contains them.
            var longterm = (LongtermParametersBase)xmlInterfaceRequest["HISTORIE"];
            LongtermParametersBase longtermGap = null;
            FeedSnapshotParameters snapshot = null;
            // The outputs start empty, so with null UserData or no server the caller gets an empty
            // list, userData null and isFonds false.
            sortableHistoryValues = new SortableHistoryValues();
            userData = null;
            isFonds = false;
            if (xmlInterfaceRequest.Contains("HISTORIE_GAP"))
            {
                // Last rate option in additional history request available
                // Overwrite last row values
                longtermGap = (LongtermParametersBase)xmlInterfaceRequest["HISTORIE_GAP"];
            }
            if (xmlInterfaceRequest.Contains("FEED_SNAPSHOT"))
            {
                snapshot = (FeedSnapshotParameters)xmlInterfaceRequest["FEED_SNAPSHOT"];
            }
            if (xmlInterfaceRequest.UserData != null && webRequestServer != null)
            {
                userData = xmlInterfaceRequest.UserData;
                // FillData and SortDescending are read once from the caller's parameter and drive
                // the fill-up steps and the final sort.
                bool fillUp = userData.FillData;
                bool sortDescending = userData.SortDescending;

                // Int32.MinValue marks a column the series does not contain; that value is then
                // left at its default in every row.
                int idxOpen = Int32.MinValue;
                int idxHigh = Int32.MinValue;
                int idxLow = Int32.MinValue;
                int idxClose = Int32.MinValue;
                int idxIssue = Int32.MinValue;
                int idxRdpt = Int32.MinValue;
                int idxCount = Int32.MinValue;

                // Both options come from AdvancedOptions; a value of 0 skips the matching filter
                // below.
                SpecialDateEnum specialDates = HistoryParameterSet.GetSpecialDateFromAdvancedOptions(userData.AdvancedOptions);
                SpecialDateEnum specialDays = HistoryParameterSet.GetSpecialDaysFromAdvancedOptions(userData.AdvancedOptions);

                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Open)) { idxOpen = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Open]; }
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.High)) { idxHigh = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.High]; }
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Low)) { idxLow = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Low]; }
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Close)) { idxClose = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Close]; }
                // isFonds becomes true as soon as the series has a Redemption column or an Issue
                // column.
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Redemption)) { idxRdpt = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Redemption]; isFonds = true; }
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Issue)) { idxIssue = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Issue]; isFonds = true; }
                if (longterm.DataSeries.InnerValueMapping.Contains(Raldator.Common.Data.DataValue.Count)) { idxCount = longterm.DataSeries.InnerValueMapping[Raldator.Common.Data.DataValue.Count]; }
                for (int i = 0; i < longterm.DataSeries.Count; i++)
                {
                    // A row that throws while it is read is dropped, and the loop goes on with the
                    // next row.
                    try
                    {
                        var hist = new HistoryValues();
                        hist.time = longterm.DataSeries[i].TimeStamp;
                        hist.volume = longterm.DataSeries[i].Volume;

                        if (idxOpen != Int32.MinValue) { hist.open = longterm.DataSeries[i].Values[idxOpen]; }
                        if (idxHigh != Int32.MinValue) { hist.high = longterm.DataSeries[i].Values[idxHigh]; }
                        if (idxLow != Int32.MinValue) { hist.low = longterm.DataSeries[i].Values[idxLow]; }
                        if (idxClose != Int32.MinValue) { hist.close = longterm.DataSeries[i].Values[idxClose]; }
                        if (idxRdpt != Int32.MinValue) { hist.redemption = longterm.DataSeries[i].Values[idxRdpt]; }
                        if (idxIssue != Int32.MinValue) { hist.issue = longterm.DataSeries[i].Values[idxIssue]; }
                        // Count is stored as a double in the series and rounded to int by
                        // Convert.ToInt32.
                        if (idxCount != Int32.MinValue) { hist.count = Convert.ToInt32(longterm.DataSeries[i].Values[idxCount]); }

                        // Fill-up compares each new row with the last row already in the list,
                        // which after earlier fills may itself be a filled copy.
                        if (fillUp && sortableHistoryValues.ValueList.Count > 0)
                        {
                            HistoryValues oldHist = sortableHistoryValues.ValueList[sortableHistoryValues.ValueList.Count - 1];
                            TimeSpan span = hist.time - oldHist.time;
                            if (span.Days > 1)
                            {
                                // span.Days - 1 copies fill only the days strictly between rows:
                                // Friday to Monday gives a span of 3 and copies for Saturday and
                                // Sunday. Each copy keeps the earlier prices, has volume 0 and is
                                // marked filled.
                                for (int k = 0; k < span.Days - 1; k++)
                                {
                                    HistoryValues newHist = oldHist.TypeSafeClone();
                                    newHist.time = newHist.time.AddDays(k + 1);
                                    newHist.volume = 0;
                                    newHist.isFilledUp = true;
                                    sortableHistoryValues.ValueList.Add(newHist);
                                }
                            }
                        }
                        sortableHistoryValues.ValueList.Add(hist);
                    }
                    catch (Exception)
                    {
                        // Ich mach hier mal einen Try-Catch drum, dadurch sollte der 
                        // ein oder andere Absturz in VBA verhindert werden :-(
                    }
                }

                // convertSnapshot tells the later steps that feedSnapVal was read without an
                // exception.
                bool convertSnapshot = false;
                HistoryValues feedSnapVal = null;
                if (snapshot != null)
                {
                    try
                    {
                        // Snapshot auslesen
                        feedSnapVal = this.ProcessFeedSnapshot(snapshot);
                        convertSnapshot = true;

                    }
                    catch (Exception)
                    {
                        // Ich mach hier mal einen Try-Catch drum, dadurch sollte der 
                        // ein oder andere Absturz in VBA verhindert werden :-(
                    }
                }

                // The gap bars are folded into one row: open and issue from the first bar, close
                // and redemption from the last, high as the maximum, low as the minimum, and
                // volume and count summed.
                if (longtermGap != null)
                {
                    double open = 0;
                    double close = 0;
                    int count = 0;
                    double volume = 0;
                    double high = 0;
                    // low starts at Double.MaxValue so that the first bar's low always replaces
                    // it; without a Low column it stays MaxValue.
                    double low = Double.MaxValue;
                    double redemption = 0;
                    double issue = 0;
                    DateTime gapDate = DateTime.MinValue;

                    for (int i = 0; i < longtermGap.DataSeries.Count; i++)
                    {
                        try
                        {
                            // The row time ends up as the timestamp of the last gap bar.
                            gapDate = longtermGap.DataSeries[i].TimeStamp;
                            volume += longtermGap.DataSeries[i].Volume;
                            if (idxOpen != Int32.MinValue && i == 0) { open = longtermGap.DataSeries[i].Values[idxOpen]; }
                            if (idxHigh != Int32.MinValue) { high = Math.Max(high, longtermGap.DataSeries[i].Values[idxHigh]); }
                            if (idxLow != Int32.MinValue) { low = Math.Min(low, longtermGap.DataSeries[i].Values[idxLow]); }
                            if (idxClose != Int32.MinValue) { close = longtermGap.DataSeries[i].Values[idxClose]; }
                            if (idxRdpt != Int32.MinValue) { redemption = longtermGap.DataSeries[i].Values[idxRdpt]; }
                            if (idxIssue != Int32.MinValue && i == 0) { issue = longtermGap.DataSeries[i].Values[idxIssue]; }
                            if (idxCount != Int32.MinValue) { count += Convert.ToInt32(longtermGap.DataSeries[i].Values[idxCount]); }
                        }
                        catch (Exception)
                        {
                            // Ich mach hier mal einen Try-Catch drum, dadurch sollte der 
                            // ein oder andere Absturz in VBA verhindert werden :-(
                        }
                    }

                    // A gap block with no bars adds no aggregated row, and falls back to the plain
                    // snapshot row when one was read.
                    if (longtermGap.DataSeries.Count > 0)
                    {
                        //Wenn Snapshot vorhanden überschreibe 
                        HistoryValues hist = new HistoryValues();
                        hist.close = close;
                        hist.count = count;
                        hist.high = high;
                        hist.isFilledUp = false;
                        hist.issue = issue;
                        hist.low = low;
                        hist.open = open;
                        hist.redemption = redemption;
                        hist.volume = volume;
                        hist.time = gapDate;
                        if (convertSnapshot)
                        {
                            // A zero in the snapshot row means the field was absent, so only
                            // non-zero values override the aggregate.
                            if (feedSnapVal.close != 0)
                            {
                                hist.close = feedSnapVal.close;
                            }
                            if (feedSnapVal.high != 0)
                            {
                                // ProcessFeedSnapshot sets only close and time, so high, low and
                                // volume are 0 here and these three branches leave the aggregate
                                // as it is.
                                hist.high = Math.Max(hist.high, feedSnapVal.high);
                            }
                            if (feedSnapVal.low != 0)
                            {
                                hist.low = Math.Min(hist.low, feedSnapVal.low);
                            }
                            if (feedSnapVal.volume != 0)
                            {
                                hist.volume += feedSnapVal.volume;
                            }
                            if (feedSnapVal.time != DateTime.MinValue)
                            {
                                // The snapshot date replaces the last gap bar's date when the
                                // snapshot carries one.
                                hist.time = feedSnapVal.time;
                            }
                        }
                        // The aggregated row is appended after the HISTORIE rows; the final sort
                        // puts it into place.
                        sortableHistoryValues.ValueList.Add(hist);
                    }
                    else if (convertSnapshot)
                    {
                        //immer Snapshot überschreiben sofern vorhanden
                        sortableHistoryValues.ValueList.Add(feedSnapVal);
                    }
                }

                //End Fill Empty Day
                if (fillUp && sortableHistoryValues.ValueList.Count > 0)
                {
                    // End fill-up runs after the gap and snapshot rows are added, so it extends
                    // from whichever row is now last.
                    HistoryValues oldHist = sortableHistoryValues.ValueList[sortableHistoryValues.ValueList.Count - 1];
                    DateTime newDate = userData.DateTo;
                    DateTime oldDate = oldHist.time;
                    TimeSpan span = newDate - oldDate;
                    if (span.Days > 1)
                    {
                        // Unlike the fill between rows, this adds span.Days copies, so the last
                        // one falls on DateTo itself. A last row on the 10th and a DateTo on the
                        // 13th add the 11th, 12th and 13th.
                        for (int k = 0; k < span.Days; k++)
                        {
                            HistoryValues newHist = oldHist.TypeSafeClone();
                            newHist.time = newHist.time.AddDays(k + 1);
                            newHist.volume = 0;
                            newHist.isFilledUp = true;
                            sortableHistoryValues.ValueList.Add(newHist);
                        }
                    }
                }

                if (specialDates != 0)
                {
                    // The filtered result replaces the list contents in place, so the caller's
                    // list object stays the same.
                    SortableHistoryValues filtered = sortableHistoryValues.SpecialDateFilteredValues(specialDates);
                    sortableHistoryValues.ValueList.Clear();
                    // TrimExcess releases the old capacity before the filtered rows are added, and
                    // GC.Collect then forces a full collection.
                    sortableHistoryValues.ValueList.TrimExcess();
                    sortableHistoryValues.ValueList.AddRange(filtered.ValueList);
                    GC.Collect();
                }

                if (specialDays != 0)
                {
                    // Day filtering runs after date filtering, on the already filtered rows.
                    SortableHistoryValues filtered = sortableHistoryValues.SpecialDaysFilteredValues(specialDays, true);
                    sortableHistoryValues.ValueList.Clear();
                    sortableHistoryValues.ValueList.TrimExcess();
                    sortableHistoryValues.ValueList.AddRange(filtered.ValueList);
                    GC.Collect();
                }

                // Without a gap request the snapshot row is appended last, after fill-up and both
                // filters, so it is never filtered or copied by the fill.
                if (longtermGap == null && convertSnapshot)
                {
                    sortableHistoryValues.ValueList.Add(feedSnapVal);
                }
                // The final sort runs after every append, so the order of the steps above does not
                // decide the row order.
                if (sortDescending)
                {
                    sortableHistoryValues.SortDescending();
                }
                else
                {
                    sortableHistoryValues.SortAscending();
                }
            }
        }

        /// <summary>
        /// Gets the longterm succeeded callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        private void GetLongtermSucceededCallback(XmlInterfaceRequestBase<IHistoryParameters> xmlInterfaceRequest)
        {
            // The counter and the removal run even when there is no subscriber.
            ++counterHistoryRequestsSuccessfull;
            WebRequestHelper.RemoveRunningRequestFromParameterBaseId(xmlInterfaceRequest.UserData.Id);

            // The history result is built only when someone subscribes to HistoryDataCompleted.
            if (this.HistoryDataCompleted != null)
            {
                SortableHistoryValues sortableHistoryValues;
                bool isFonds;
                IHistoryParameters userData;
                this.FIllHistoryData(xmlInterfaceRequest, out sortableHistoryValues, out userData, out isFonds);
                this.HistoryDataCompleted(this, new HistoryDataCompletedEventArgs(userData, sortableHistoryValues.ValueList, isFonds, false));
            }
        }

        /// <summary>
        /// Gets the longterm failed callback.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="ex">The ex.</param>
        private void GetLongtermFailedCallback(XmlInterfaceRequestBase<IHistoryParameters> xmlInterfaceRequest, Exception ex)
        {
            // Shared by regular and LME history failures; the entry moves to the failed dictionary
            // before the event is raised.
            ++counterHistoryRequestsFailed;
            MoveRequestInfoFromRunningToFailed(xmlInterfaceRequest.UserData.Id);

            // The event carries only the original parameter; the exception is not passed on.
            if (HistoryDataFailed != null) HistoryDataFailed(this, new HistoryDataFailedEventArgs(xmlInterfaceRequest.UserData));
        }
        #endregion

        #region GetIntraday
        [ComVisible(false)]
        public enum TickDataType { Trade, Bid, Ask }
        /// <summary>
        /// Gets the intraday data.
        /// </summary>
        /// <param name="parameter">The request parameter.</param>
        /// <remarks/>
        public void GetIntradayData(IIntradayParameters parameter)
        {
            // A new IntradayHelper is made for each call, and its events are wired to this
            // instance before the request starts.
            IntradayHelper intradayHelper = new IntradayHelper();
            intradayHelper.IntradayCompleted += IntradaySucceeded;
            intradayHelper.IntradayFailed += IntradayFailed;
            RunningRequestInfo requestInfo = new RunningRequestInfo(parameter.Instrument, RunningRequestInfo.RequestInfoTypeEnum.IntradayData, parameter.Id);
            // Registered before the helper runs, so a completion that arrives at once still finds
            // the entry.
            lock (dictLock) { m_requestInfos.Add(requestInfo.Key, requestInfo); }

            // The parameter is passed last; IntradaySucceeded expects it back as e.UserObject to
            // find the running entry.
            intradayHelper.GetIntradayData(webRequestServer, parameter.AppId, parameter.User, parameter.AuthType, parameter.Instrument, parameter.DateTimeFrom, parameter.DateTimeTo, parameter.TimeUnit, (int)parameter.TimeUnitValue, parameter.WithTrade, parameter.WithBid, parameter.WithAsk, parameter);
        }

        /// <summary>
        /// Gets the intraday aggregated data.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void GetIntradayAggregatedData(List<IIntradayAggregatedParameters> parameters)
        {
            // One helper serves the whole batch; only the aggregated completion event and the
            // shared failure event are wired.
            IntradayHelper intradayHelper = new IntradayHelper();
            intradayHelper.IntradayAggregatedCompleted += IntradayAggregatedSucceeded;
            intradayHelper.IntradayFailed += IntradayFailed;
            foreach (IIntradayAggregatedParameters intradayAggregatedParameter in parameters)
            {
                IntradayParameterAggregatedSet para = intradayAggregatedParameter as IntradayParameterAggregatedSet;
                // Each set is registered with the plain IntradayData type, so
                // GetCurrentRequestsFromType does not tell aggregated and plain intraday requests
                // apart.
                RunningRequestInfo requestInfo = new RunningRequestInfo(para.Instrument, RunningRequestInfo.RequestInfoTypeEnum.IntradayData, intradayAggregatedParameter.Id);
                lock (dictLock) { m_requestInfos.Add(requestInfo.Key, requestInfo); }
            }

            // false asks the helper for async requests; every registration above is done before
            // the first request is sent.
            List<XmlInterfaceRequestBase<IIntradayAggregatedParameters>> requests = intradayHelper.GetIntradayAggregatedDataRequests(this.webRequestServer, parameters, false);
            // Each element is cast to XmlInterfaceRequest in the foreach and sent on its own.
            foreach (XmlInterfaceRequest<IIntradayAggregatedParameters> request in requests)
            {
                this.webRequestServer.BeginRequest(request);
            }
        }

        /// <summary>
        /// Intradays the succeeded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IntradayCompletedEventArgs"/> instance containing the event data.</param>
        private void IntradaySucceeded(object sender, IntradayCompletedEventArgs e)
        {
            IIntradayParameters para = e.UserObject as IIntradayParameters;
            // If UserObject is not an IIntradayParameters, the entry stays registered, but the
            // event is still forwarded.
            if (para != null) { WebRequestHelper.RemoveRunningRequestFromParameterBaseId(para.Id); }
            if (IntradayDataCompleted != null) IntradayDataCompleted(this, e);
        }

        /// <summary>
        /// Intradays the failed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IntradayFailedEventArgs"/> instance containing the event data.</param>
        private void IntradayFailed(object sender, IntradayFailedEventArgs e)
        {
            // Failure moves the entry by e.Parameters.Id and forwards the same event args
            // unchanged.
            MoveRequestInfoFromRunningToFailed(e.Parameters.Id);
            if (IntradayDataFailed != null) IntradayDataFailed(this, e);
        }

        /// <summary>
        /// Removes the finished aggregated intraday requests and forwards the completion event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IntradayAggregatedCompletedEventArgs"/> instance containing the event data.</param>
        private void IntradayAggregatedSucceeded(object sender, IntradayAggregatedCompletedEventArgs e)
        {
            // One completion can cover several parameter sets; each set's entry is removed before
            // the single event is forwarded.
            foreach (IntradayAggregatedData intradayAggregatedParameter in e.Values)
            {
                WebRequestHelper.RemoveRunningRequestFromParameterBaseId(intradayAggregatedParameter.IntradayParameterAggregatedSet.Id);
            }
            if (IntradayAggregatedDataCompleted != null) IntradayAggregatedDataCompleted(this, e);
        }
        #endregion

        #region Sync Requests
        /// <summary>
        /// Requests the arbitrage sync.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="symbolStrategy">The symbol strategy.</param>
        /// <param name="withEmptyCurrency">if set to <c>true</c> [with empty currency].</param>
        /// <returns></returns>
        public ArbitrageData RequestArbitrageSync(string instrument, string currency, string symbolStrategy, bool withEmptyCurrency)
        {
            // Stays null when the instrument is null or empty, so that case returns null rather
            // than an object with HasData false.
            ArbitrageData data = null;

            if (!String.IsNullOrEmpty(instrument))
            {
                // symbolStrategy is lower-cased and then mapped by its description to
                // SymbolStrategy; the block is named arbitrage.
                ArbitrageParameters arbiParameters = new ArbitrageParameters("arbitrage", instrument, symbolStrategy.ToLower().GetValueFromDescription<SymbolStrategy>());
                var syncWebRequest = new SyncXmlInterfaceRequest<ArbitrageParameters>(arbiParameters);
                syncWebRequest.Add(arbiParameters);
                Logger.Instance.Info("WebRequestHelper.RequestArbitrageSync: Begin sync-request for " + instrument + "...", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalyticsXL.Data.Web\\Galsato.DataAnalyticsXL.Data.Web\\WebRequestHelper.cs");
                // Request blocks until a reply or a failure; true means the result blocks can be
                // read.
                if (webRequestServer.Request<ArbitrageParameters>(syncWebRequest))
                {
                    Logger.Instance.Info("WebRequestHelper.RequestArbitrageSync: End sync-request for " + instrument + ".", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalyticsXL.Data.Web\\Galsato.DataAnalyticsXL.Data.Web\\WebRequestHelper.cs");
                    data = this.CreateArbitrageData(syncWebRequest, currency, withEmptyCurrency);
                }
                else
                {
                    // A failed request returns an object with HasData false and no other fields
                    // set.
                    data = new ArbitrageData();
                    data.HasData = false;
                    Logger.Instance.Info("WebRequestHelper.RequestArbitrageSync: End sync-request, request not successfull for " + instrument + ".", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalyticsXL.Data.Web\\Galsato.DataAnalyticsXL.Data.Web\\WebRequestHelper.cs");
                }
            }
            return data;
        }

        /// <summary>
        /// Creates the arbitrage data.
        /// </summary>
        /// <param name="xmlInterfaceRequest">The XML interface request.</param>
        /// <param name="currency">The currency.</param>
        /// <param name="withEmptyCurrency">if set to <c>true</c> [with empty currency].</param>
        /// <returns></returns>
        private ArbitrageData CreateArbitrageData(SyncXmlInterfaceRequestBase<ArbitrageParameters> xmlInterfaceRequest, string currency, bool withEmptyCurrency)
        {
            var arbiData = new ArbitrageData();
            RequestParametersBase reqParam;
            // The result block is looked up by the request's UserData id. If no block has that id,
            // HasData is set to false, with no quotes and no instrument data.
            if (xmlInterfaceRequest.TryGetValue(xmlInterfaceRequest.UserData.Id, out reqParam))
            {
                var arbitrageData = (ArbitrageParameters)reqParam;
                // A block without a Result gives HasData false.
                if (arbitrageData.Result != null)
                {
                    arbiData.HasData = true;
                    arbiData.Isin = arbitrageData.Result.instrumentdata.isin;
                    arbiData.Name = arbitrageData.Result.instrumentdata.name;
                    arbiData.Type = arbitrageData.Result.instrumentdata.type;
                    arbiData.Wkn = arbitrageData.Result.instrumentdata.wkn;
                    if (arbitrageData.Result.quotedata != null)
                    {
                        var quotationDatas = new List<IQuotationData>();
                        foreach (QuoteData quoteData in arbitrageData.Result.quotedata)
                        {
                            // The currency match is exact and case-sensitive. With EUR, a quote in
                            // EUR is kept and one in eur is not; a quote with no currency is kept
                            // only when withEmptyCurrency is true.
                            if (currency.Equals(quoteData.currencyIso) || (withEmptyCurrency && String.IsNullOrEmpty(quoteData.currencyIso)))
                            {
                                quotationDatas.Add(new QuoteInfoData(quoteData));
                            }
                        }
                        // QuoteData becomes an empty array when no quote matches, and HasData
                        // stays true in that case.
                        arbiData.QuoteData = quotationDatas.ToArray();
                    }
                    else
                    {
                        // No quote list means HasData is false, even though ISIN, name, type and
                        // WKN were already set above.
                        arbiData.HasData = false;
                    }
                }
                else
                {
                    arbiData.HasData = false;
                }
            }
            else
            {
                arbiData.HasData = false;
            }
            return arbiData;
        }

        /// <summary>
        /// Request History synchron.
        /// </summary>
        /// <param name="parameter">Request parameters.</param>
        /// <returns>Result data.</returns>
        public HistoricData RequestHistorySync(IHistoryParameters parameter)
        {
            // Returned unchanged when the input checks fail, without the instrument or dates
            // filled in.
            HistoricData historicData = new HistoricData();

            if (!String.IsNullOrEmpty(parameter.Instrument) && parameter.DateFrom != DateTime.MinValue && parameter.DateTo != DateTime.MinValue && webRequestServer != null)
            {
                // true selects a sync request, so the LME branch is never taken here.
                var request = this.GetXmlInterfaceRequestHistory(parameter, true) as SyncXmlInterfaceRequest<IHistoryParameters>;
                if (webRequestServer.Request<IHistoryParameters>(request))
                {
                    Logger.Instance.Info("WebRequestHelper.RequestArbitrageSync: End sync-request for " + parameter.Instrument + "...", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalyticsXL.Data.Web\\Galsato.DataAnalyticsXL.Data.Web\\WebRequestHelper.cs");
                    SortableHistoryValues sortableHistoryValues;
                    bool isFonds;
                    IHistoryParameters userObject;
                    // Runs the same row building, fill-up, gap, snapshot, filter and sort steps as
                    // the async success callback.
                    this.FIllHistoryData(request, out sortableHistoryValues, out userObject, out isFonds);
                    historicData.Instrument = userObject.Instrument;
                    // HasData reflects the rows left after fill-up, filtering and the snapshot, so
                    // a reply that yields only a snapshot row still counts as data.
                    historicData.HasData = sortableHistoryValues.ValueList.Count > 0;
                    historicData.DateFrom = userObject.DateFrom;
                    historicData.DateTo = userObject.DateTo;
                    // FundsRequested is true when the series carried a Redemption or an Issue
                    // column.
                    historicData.FundsRequested = isFonds;
                    historicData.HistoricCandle = sortableHistoryValues.ValueList.ToArray();
                }
                else
                {
                    Logger.Instance.Info("WebRequestHelper.RequestArbitrageSync: End sync-request, request not successfull for " + parameter.Instrument + "...", "D:\\dev\\bitbucket\\mdd-dataanalyticsxl\\Galsato.DataAnalyticsXL.Data.Web\\Galsato.DataAnalyticsXL.Data.Web\\WebRequestHelper.cs");
                    historicData.HasData = false;
                }
            }
            return historicData;
        }

        /// <summary>
        /// Requests Intraday synchron.
        /// </summary>
        /// <param name="intradayParameter">Request parameters.</param>
        /// <returns>Result data.</returns>
        public IntradayAggregatedData RequestIntradaySync(IIntradayAggregatedParameters intradayParameter)
        {
            // All four checks must pass; otherwise null is returned without any request being
            // built.
            if (!String.IsNullOrEmpty(intradayParameter.Instrument) &&
                intradayParameter.DateTimeFrom != DateTime.MinValue &&
                intradayParameter.DateTimeTo != DateTime.MinValue &&
                webRequestServer != null)
            {
                //build request
                var intradayParameters = new List<IIntradayAggregatedParameters>();
                intradayParameters.Add(intradayParameter);

                IntradayHelper intradayHelper = new IntradayHelper();
                // true asks for sync requests. Only the first one is sent, since the list was
                // built from a single parameter set.
                List<XmlInterfaceRequestBase<IIntradayAggregatedParameters>> requests = intradayHelper.GetIntradayAggregatedDataRequests(this.webRequestServer, intradayParameters, true);

                if (this.webRequestServer.Request(requests[0] as SyncXmlInterfaceRequestBase<IIntradayAggregatedParameters>))
                {
                    //covert response
                    var result = new IntradayAggregatedData();
                    // The reply blocks of that first request are converted into a new result
                    // object, with an empty string as the first argument.
                    intradayHelper.FillIntradayAggregatedData("", result, requests[0]);
                    return result;
                }
            }
            // Null covers both invalid input and a failed request, so callers cannot tell the two
            // apart from the return value.
            return null;
        }
        #endregion
    }
}
