/*
 * Fetches historic values of instruments from a web interface and writes them into the field
 * cache. Field requests arrive through the base class hooks. Dynamic field ids are fetched as they
 * are added, requests added while processing is suspended are queued and replayed on resume, and a
 * date change refetches every requested field. ProcessRequests batches uncached requests into XML
 * interface requests and keeps one HistoricRequest per parameter block, at the position given by
 * the block's id. The success and failure callbacks parse that id to map results back to an
 * instrument and field, then update the cache and clear pending recaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using Raldator.Common.Data;
using static MarketManager.Core.AppUtils;
namespace MarketManager.Data.Fields
{
    internal class HistFieldProvider : FieldProviderByField
    {
        internal const string ProviderId = "historicProvider";
        
        /// <summary>
        /// Taken from DataCore in the constructor; every batch built in ProcessRequests is sent
        /// through it.
        /// </summary>
        private WebRequestServer webRequestServer;

        /// <summary>
        /// One delegate instance, created in the constructor, is shared by every batch as its
        /// success callback.
        /// </summary>
        private XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>>.XmlInterfaceSucceededCallbackDelegate longtermSucceededCallback;
        
        /// <summary>
        /// Requests held back while processing is suspended; OnBeforeFieldAdded fills it and
        /// OnRequestProcessingResumed drains it.
        /// </summary>
        private List<FieldRequest> unprocessedRequests = new List<FieldRequest>();

        public HistFieldProvider(FieldServer fieldServer, DataCore dataCore): base(fieldServer)
        {
            // Enables SuspendRequestProcessing for this provider, so that field requests can be
            // queued instead of fetched at once.
            suspendedRequestProcessingSupported = true;
            this.fieldServer = fieldServer;

            // On each date change every requested field is fetched again, and cached values are
            // ignored.
            dataCore.DateChanged += new EventHandler(dateTicker_DateChanged);
            webRequestServer = dataCore.WebRequestServer;
            longtermSucceededCallback = new XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>>.XmlInterfaceSucceededCallbackDelegate(LongtermSucceededCallback);
            
        }

        public override string Id
        {
            get { return ProviderId; }
        }

        protected override void InitializeMetaData()
        {
        }

        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            return false;
        }

        protected override void OnBeforeFieldAdded(FieldRequest request, ref bool suspended)
        {
            // Marks the request as suspended and queues it for OnRequestProcessingResumed;
            // requests added while processing runs are left to OnFieldAdded.
            if (RequestProcessingSuspended)
            {
                suspended = true;
                unprocessedRequests.Add(request);
            }
        }

        protected override void OnFieldAdded(FieldRequest request)
        {
            // Only dynamic field ids are fetched here, each in its own one-element batch, with the
            // cache checked first.
            if (HistoricFieldMetaData.IsDynamicFieldId(request.FieldId))
            {
                // Add single request immediately
                List<FieldRequest> requests = new List<FieldRequest>();
                requests.Add(request);
                ProcessRequests(requests, false);
            }
        }

        protected override void OnFieldRemoved(FieldRequest request)
        {
            if (HistoricFieldMetaData.IsDynamicFieldId(request.FieldId))
            {
                // GetFields is keyed by the update flag. The entry is dropped only when the field
                // and instrument are not also requested under the opposite flag, since the cache
                // entry is keyed by instrument and field alone.
                if (!GetFields(!request.Update).Contains(request.FieldId, request.Instrument))
                {
                    RemoveFromCache(request.Instrument, new string[] { request.FieldId });
                }
            }
        }

        /// <summary>
        /// With enforceReading false, a request whose cached value is already valid is served from
        /// the cache, and only its pending recap is removed; with true, every request is fetched
        /// again. Requests to fetch are packed into XML interface requests up to the configured
        /// block limit. Each batch is sent when it is full, and the last one after the loop.
        /// </summary>
        private void ProcessRequests(List<FieldRequest> requests, bool enforceReading)
        {
            XmlInterfaceRequest<List<HistoricFieldProvider.HistoricRequest>> xmlInterfaceRequest = null;
            int index = 0;
            foreach (FieldRequest request in requests)
            {
                string instrument = request.Instrument;
                string fieldId = request.FieldId;
                bool valueAvailable = false;
                if (!enforceReading)
                {
                    valueAvailable = FieldCache[instrument, fieldId].HasValidValue;
                }

                if (valueAvailable)
                {
                    RemovePendingRecap(instrument, fieldId);
                }
                else
                {
                    // The request date comes from the field's own meta data, so the field must be
                    // registered as HistoricFieldMetaData or the cast throws.
                    var date = ((HistoricFieldMetaData)(FieldCache.MetaData[fieldId])).GetDate();
                    DateTime endDate = DateTime.MinValue;
                    // Parses the field id again to read the dividend and factor flags used in the
                    // parameters below.
                    HistoricFieldProvider.HistoricRequest historicRequest = new HistoricFieldProvider.HistoricRequest(fieldId, date, instrument);
                    if (xmlInterfaceRequest == null)
                    {
                        xmlInterfaceRequest = new XmlInterfaceRequest<List<HistoricFieldProvider.HistoricRequest>>(longtermSucceededCallback, new XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>>.XmlInterfaceFailedCallbackDelegate(longtermFailedCallback), new List<HistoricFieldProvider.HistoricRequest>());
                    }
                    TickType item;
                    // Maps the tick type encoded in the field id onto the type requested from the
                    // server; Default and any value not listed here ask for Average.
                    switch (TimeParameterUtils.GetRequestedTickType(fieldId, true))
                    {
                        case TimeParameter.AvailableTickTypes.Default:
                            item = TickType.Average;
                            break;
                        case TimeParameter.AvailableTickTypes.OfficialAsk:
                            item = TickType.OfficialAsk;
                            break;
                        case TimeParameter.AvailableTickTypes.OfficialBid:
                            item = TickType.OfficialBid;
                            break;
                        case TimeParameter.AvailableTickTypes.UnofficialAsk:
                            item = TickType.UnofficialAsk;
                            break;
                        case TimeParameter.AvailableTickTypes.UnofficialBid:
                            item = TickType.UnofficialBid;
                            break;
                        case TimeParameter.AvailableTickTypes.FinalEvaluation:
                            item = TickType.FinalEvaluation;
                            break;
                        case TimeParameter.AvailableTickTypes.ProvisionalEvaluation:
                            item = TickType.ProvisionalEvaluation;
                            break;
                        case TimeParameter.AvailableTickTypes.Yield:
                            item = TickType.Yield;
                            break;
                        default:
                            item = TickType.Average;
                            break;
                    }
                    // The block id is the request's position in the current batch's UserData, as a
                    // string; both callbacks parse it back to find the instrument and field.
                    LongtermParameters longtermParameters = new LongtermParameters(index.ToString(), instrument, MarketManager.Data.Common.SecType.None, endDate, date, new Period(TimeUnit.Day, 1), TimeSeriesValues.SaveHistoricData, true, 1, new DataSeries(), item, "", historicRequest.WithDividens, historicRequest.WithFactors, false);
                    // Batch limit: when this block would push the count past ParametersCountMax,
                    // the current batch is sent first. Example with a maximum of 10 and 4 blocks
                    // per request: the first two requests fill 8 and the third would make 12. The
                    // batch goes out, and the third request starts a new batch with index 0.
                    if (xmlInterfaceRequest.ParametersBlockCount + longtermParameters.RequestBlockCount > xmlInterfaceRequest.Config.ParametersCountMax)
                    {
                        webRequestServer.BeginRequest<List<HistoricFieldProvider.HistoricRequest>>(xmlInterfaceRequest);
                        xmlInterfaceRequest = null;
                        index = 0;
                        // Rebuilt because the id must match index 0 in the new batch's UserData.
                        longtermParameters = new LongtermParameters(index.ToString(), instrument, MarketManager.Data.Common.SecType.None, endDate, date, new Period(TimeUnit.Day, 1), TimeSeriesValues.SaveHistoricData, true, 1, new DataSeries(), item, "", historicRequest.WithDividens, historicRequest.WithFactors, false);
                    }
                    if (xmlInterfaceRequest == null)
                    {
                        xmlInterfaceRequest = new XmlInterfaceRequest<List<HistoricFieldProvider.HistoricRequest>>(longtermSucceededCallback, new XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>>.XmlInterfaceFailedCallbackDelegate(longtermFailedCallback), new List<HistoricFieldProvider.HistoricRequest>());
                    }
                    xmlInterfaceRequest.Add(longtermParameters);
                    // Added right after its parameters, so that UserData[index] stays aligned with
                    // the block whose id is index.
                    xmlInterfaceRequest.UserData.Add(historicRequest);
                    index++;
                }
            }
            // Sends the last, partly filled batch; no request is sent when every value came from
            // the cache.
            if (xmlInterfaceRequest != null)
            {
                webRequestServer.BeginRequest<List<HistoricFieldProvider.HistoricRequest>>(xmlInterfaceRequest);
            }
        }

        /// <summary>
        /// On failure nothing is written to the cache; the pending recaps of every block in the
        /// batch are removed instead. Block ids that don't parse as integers are skipped. An
        /// exception stops the loop and is logged together with the last id read.
        /// </summary>
        private void longtermFailedCallback(XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>> xmlInterfaceRequest, Exception ex)
        {
            List<HistoricFieldProvider.HistoricRequest> userData = xmlInterfaceRequest.UserData;
            string id = string.Empty;
            AppUtils.Logger.Info("HistFieldProvider: Request Failed with following exception:" + ex.ToString());
            AppUtils.Logger.Info("HistFieldProvider: Removing PendingRecaps for failed request.");
            try
            {
                foreach (RequestParametersBase request in xmlInterfaceRequest)
                {
                    id = ((LongtermParameters)request).Id;
                    int index;
                    if (int.TryParse(id, out index))
                    {
                        HistoricFieldProvider.HistoricRequest um = userData[index];
                        fieldServer.PendingRecaps.Remove(this, um.Instrument, um.FieldId);
                    }
                }
            }
            catch (Exception ex2)
            {
                AppUtils.Logger.Info("Fehler in HistFieldProvider: " + ex2.ToString() + " id=" + id);
            }
        }

        /// <summary>
        /// Reads one value per block and writes it under the instrument and all of its aliases in a
        /// single cache update. It then removes the pending recap for every entry written. A block
        /// whose series is empty or lacks the needed column still yields an entry, with NaN as its
        /// value. Any exception abandons the whole batch, including the cache update, and is logged
        /// with the last id read.
        /// </summary>
        private void LongtermSucceededCallback(XmlInterfaceRequestBase<List<HistoricFieldProvider.HistoricRequest>> xmlInterfaceRequest)
        {
            List<FieldCache.FieldCacheChange> list = new List<FieldCache.FieldCacheChange>();
            List<HistoricFieldProvider.HistoricRequest> userData = xmlInterfaceRequest.UserData;
            string id = "";
            try
            {
                foreach (RequestParametersBase item1 in xmlInterfaceRequest)
                {
                    LongtermParameters longtermParameters = (LongtermParameters)item1;
                    double value = double.NaN;
                    id = longtermParameters.Id;
                    int index;
                    if (int.TryParse(id, out index))
                    {
                        string instrument = userData[index].Instrument;
                        string fieldId = userData[index].FieldId;
                        IDataSeries dataSeries = longtermParameters.DataSeries;
                        if (dataSeries.Count > 0)
                        {
                            // Bonds read the Yield column and all other types read Last (a daily
                            // series holds it as its Close), taken from the most recent point.
                            DataValue key2 = longtermParameters.SecType == MarketManager.Data.Common.SecType.Bond ? DataValue.Close : DataValue.Last;
                            int value2;
                            // Falls back to the Close column when the preferred one is missing;
                            // the value is taken from the last point of the series, at the column
                            // index the mapping returns.
                            if (dataSeries.InnerValueMapping.TryGetValue(key2, out value2) || dataSeries.InnerValueMapping.TryGetValue(DataValue.Close, out value2))
                            {
                                value = dataSeries[dataSeries.Count - 1][value2];
                            }
                            else
                            {
                                AppUtils.Logger.Info("HistFieldProvider: DataValue unbekannt.");
                            }
                        }
                        else
                        {
                            AppUtils.Logger.Info("HistFieldProvider: Leere Serie bekommen.");
                        }
                        foreach (string s in fieldServer.InstrumentAliases.GetNameAndAliases(instrument))
                        {
                            // Each name or alias gets its own change carrying the same value,
                            // marked Realtime and Pull.
                            list.Add(new FieldCache.FieldCacheChange(s, fieldId, value, Field.DataQuality.Realtime, Field.DataMode.Pull));
                        }
                    }
                }
                ((ExtendedFieldCache)(FieldCache)).AddInternal(list, FieldCache.FieldCacheChangeType.Update);
                // Pending recaps are removed only after the cache holds the new values, once for
                // each name and alias written.
                foreach (FieldCache.FieldCacheChange item in list)
                {
                    fieldServer.PendingRecaps.Remove(this, item.Instrument, item.FieldId);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Fehler in HistFieldProvider: " + ex.ToString() + " id=" + id);
            }
        }

        protected override void OnRequestProcessingResumed()
        {
            // The queue is copied and cleared first, then processed from the copy, with the cache
            // checked for each request.
            lock (cb)
            {
                var requests = unprocessedRequests.ToList();
                unprocessedRequests.Clear();
                ProcessRequests(requests, false);
            }
        }

        private void dateTicker_DateChanged(object sender, EventArgs e)
        {
            AppUtils.Logger.Info("HistFieldProvider: dateTicker_DateChanged");
           
            List<FieldRequest> requests = new List<FieldRequest>();
            // Collects requests from both registries, non-updating first, each under its own
            // SyncRoot, and processes them only after the locks are released.
            foreach (bool update in new bool[] { false, true })
            {
                var fields = GetFields(update);
                lock (fields.SyncRoot)
                {
                    foreach (KeyValuePair<string, Dictionary<string, List<object>>> item0 in fields)
                    {
                        foreach (string instrument in item0.Value.Keys)
                        {
                            requests.Add(new FieldRequest(instrument, item0.Key, update));
                        }
                    }
                }
            }
            if (requests.Count > 0)
            {
                AppUtils.Logger.Info("HistFieldProvider: ProcessRequests(requests, true);");
                // enforceReading true skips the cache check, so every collected field is fetched
                // for the new date.
                ProcessRequests(requests, true);
            }
        }
        /// <summary>
        /// Meta data of a historic field, built from a PerformanceParameter that supplies its id,
        /// its title and the date to request.
        /// </summary>
        [Serializable]
        public class HistoricFieldMetaData : FieldMetaData
        {
            public HistoricFieldMetaData(string providerId, PerformanceParameter timeParameter, FieldDataType fieldDataType)
                : this(providerId, timeParameter, fieldDataType, false)
            {
            }

            public HistoricFieldMetaData(string providerId, string id, PerformanceParameter timeParameter, FieldDataType fieldDataType) : base(id, providerId, GetTitle(timeParameter), "", "", fieldDataType, false, false)
            {
                offsetAsolute = timeParameter.IsRelativeEnd;
                this.timeParameter = timeParameter;
            }

            /// <summary>
            /// Goes through the four-argument constructor with an id from GetId, then records
            /// referStartDate; the two-argument overload passes false.
            /// </summary>
            public HistoricFieldMetaData(string providerId, PerformanceParameter timeParameter, FieldDataType fieldDataType, bool referStartDate)
                : this(providerId, GetId(timeParameter, referStartDate), timeParameter, fieldDataType)
            {
                this.referStartDate = referStartDate;
            }


            public bool OffsetAsolute
            {
                get { return offsetAsolute; }
            }

            internal static bool IsDynamicFieldId(string fieldId)
            {
                return fieldId.StartsWith(HistoricFieldUtils.DynamicFieldIdPrefix);
            }

            /// <summary>
            /// Builds the id from the dynamic prefix and either the start date or the end date
            /// alone; the end date is added after the start date when the start is relative. It
            /// then appends the mode with its lowest bit cleared, so modes 5 and 4 both give 4. It
            /// also sets IsHistoricField on the parameter it is given.
            /// </summary>
            public static string GetId(PerformanceParameter timeParameter, bool referStartDate)
            {
                timeParameter.IsHistoricField = true;
                string id;
                if (referStartDate)
                {
                    id = string.Join(" ", HistoricFieldUtils.DynamicFieldIdPrefix, timeParameter.GetStartDateToString());
                    if (!timeParameter.IsStartDateAbsolute)
                    {
                        id = id + " " + timeParameter.GetEndDateToString();
                    }
                }
                else
                {
                    id = string.Join(" ", HistoricFieldUtils.DynamicFieldIdPrefix, timeParameter.GetEndDateToString());
                }
                id += " " + ((int)timeParameter.Mode & ~1);
                return id;
            }

            /// <summary>
            /// The start title is added when a start date is set, meaning the start is not absolute
            /// with MinValue. The end title is added only for a relative end other than the current
            /// day. The mode follows, with its lowest bit cleared as in GetId.
            /// </summary>
            public static string GetTitle(PerformanceParameter timeParameter)
            {
                string title = AppUtils.Translations["DATA.HistoricFieldMetaData_HistWert"];
                if (!timeParameter.IsStartDateAbsolute || timeParameter.DateStart != DateTime.MinValue)
                {
                    title += " " + timeParameter.GetStartTitle();
                    if (timeParameter.IsRelativeEnd && !timeParameter.IsCurrentDay)
                    {
                        title += " " + timeParameter.GetEndTitle();
                    }
                }
                else if (timeParameter.IsRelativeEnd && !timeParameter.IsCurrentDay)
                {
                    title += " " + timeParameter.GetEndTitle();
                }
                title += " " + ((int)timeParameter.Mode & ~1);
                return title;
            }

            /// <summary>
            /// Returns the registered meta data for the id, cast to HistoricFieldMetaData. If none
            /// is registered, it parses the id into a PerformanceParameter, registers a new Double
            /// field under this provider and returns it, so later lookups find the same object.
            /// </summary>
            public static HistFieldProvider.HistoricFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, string fieldId)
            {
                FieldMetaData fieldMetaData;
                if (metaData.TryGetValue(fieldId, out fieldMetaData, false))
                {
                    return (HistoricFieldMetaData)fieldMetaData;
                }

                HistoricFieldMetaData result = new HistoricFieldMetaData(HistFieldProvider.ProviderId, fieldId, new PerformanceParameter(fieldId), FieldDataType.Double);
                metaData.Add(result);
                return result;
            }

            public DateTime GetDate()
            {
                // Same test as in GetTitle: without a start date the end date is requested,
                // otherwise the start date.
                if (timeParameter.IsStartDateAbsolute && timeParameter.DateStart == DateTime.MinValue)
                {
                    return timeParameter.GetEndDate();
                }
                return timeParameter.GetStartDate();
            }

            private bool offsetAsolute;

            private bool referStartDate;

            private TimeParameter timeParameter;
        }
    }
}
