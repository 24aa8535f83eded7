/*
 * Computes performance values for instruments as the difference between a start field value and an
 * end field value, optionally as a percentage of the start value. When a performance field is
 * added, a PerformanceRequest is built from the field's parameters, stored in the shared fields
 * dictionary under both its start and its end field, and both input fields are requested from the
 * FieldServer while request processing is suspended. A recap for that request publishes its first
 * value and marks it fully recapped; after that, cache changes to either input field recompute the
 * dependent values. The nested PerfRequests and PerfRequest classes fetch start and end values
 * from a web interface in batches and publish results through the same FieldCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using Raldator.Common.Data;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Field provider for the twenty static performance fields and for dynamic performance field
    /// ids; it keeps its own index from input fields to dependent requests, guarded by fieldsLock.
    /// </summary>
    internal class PerfFieldProvider : FieldProviderByField
    {
        public const string ProviderId = "performanceProvider";

        private WebRequestServer webRequestServer;

        public PerfFieldProvider(FieldServer fieldServer, WebRequestServer webRequestServer)
            : base(fieldServer)
        {
            // Registers this provider as dependent on LastPriceFieldProvider in the cache's change
            // ordering, so changes from that provider are related to the recalculations done in
            // FieldCache_Changing.
            FieldCache.ChangingDependencies.Add(typeof(PerfFieldProvider), typeof(LastPriceFieldProvider));
            // Tells the base class that this provider handles suspended request processing, which
            // OnFieldAdded relies on and which leads to OnRequestProcessingResumed being called.
            suspendedRequestProcessingSupported = true;

            if (webRequestServer == null)
                throw new ArgumentNullException("webRequestServer");
            this.webRequestServer = webRequestServer;

            // The first collection of web requests; it is replaced by a fresh one each time
            // processing resumes, because a collection that has started rejects further Add and
            // Remove calls.
            unprocessedRequests = new PerfRequests(this.webRequestServer);
            // Recaps arrive here for every consumer; the handler filters out everything that is
            // not one of this provider's PerformanceRequests.
            FieldServer.RecapsReceived += new EventHandler<FieldServer.RecapsReceivedEventArgs>(FieldServer_RecapsReceived);

            FieldCache.Changing += new EventHandler<FieldCache.FieldCacheChangedEventArgs>(FieldCache_Changing);
        }
        /// <summary>
        /// Recomputes the performance values that depend on any field in the change event. For each
        /// changed field it looks up the requests stored under that field and recalculates only the
        /// fully recapped ones, so no value is published before the recap handler has produced the
        /// first one. Changes are collected and added in one call together with the originating
        /// event, instead of one cache update per request.
        /// </summary>
        void FieldCache_Changing(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
            foreach (Field field in e.Fields.SelectMany(keyValuePair => keyValuePair.Value))
            {
                lock (fieldsLock)
                {
                    List<PerformanceRequest> performanceRequestList;
                    // A field that no performance request depends on has no entry and is skipped.
                    if (fields.TryGetValue(field, out performanceRequestList))
                    {
                        foreach (PerformanceRequest performanceRequest in performanceRequestList.Where(request => request.FullRecapped))
                        {
                            // The single-argument overload always yields a change when both inputs
                            // are valid; it returns null when either input lacks a valid value.
                            FieldCache.FieldCacheChange change = UpdateValue(performanceRequest);
                            if (change != null)
                            {
                                changes.Add(change);
                            }
                        }
                    }
                }
            }
            FieldCache.Add(changes, e);
        }

        /// <summary>
        /// Publishes the first value of a performance request once its recap arrives. The request
        /// must still be registered: Contains compares with PerformanceRequest.Equals, so a request
        /// that was removed in the meantime is ignored. The current cached value of the target
        /// field is passed in so that an unchanged result is not published again.
        /// </summary>
        void FieldServer_RecapsReceived(object sender, FieldServer.RecapsReceivedEventArgs e)
        {
            if (e.Consumer is PerformanceRequest)
            {
                PerformanceRequest recapedRequest = (PerformanceRequest)e.Consumer;
                lock (fieldsLock)
                {
                    if (fields.Any(p => p.Value.Contains(recapedRequest)))
                    {
                        Field field = FieldCache[recapedRequest.FieldRequest.Instrument, recapedRequest.FieldRequest.FieldId];
                        FieldCache.FieldCacheChange change = UpdateValue(recapedRequest, field);
                        if (change != null)
                        {
                            FieldCache.Add(change, FieldCache.FieldCacheChangeType.Update);
                        }
                        // Both flags are set together, so from now on FieldCache_Changing
                        // recalculates this request on every input change.
                        recapedRequest.SetFieldsRecapped();
                        // Clears the pending recap for the target field whether or not a new value
                        // was published.
                        RemovePendingRecap(recapedRequest.FieldRequest.Instrument, recapedRequest.FieldRequest.FieldId);
                    }
                }
            }
        }

        public override string Id
        {
            get { return ProviderId; }
        }

        #region Statische FieldMetaData

        /// <summary>
        /// Metadata for one of the fixed performance field ids; each static id is translated once
        /// into the equivalent dynamic field id, which carries the actual performance parameters.
        /// </summary>
        [Serializable]
        public class PerfStaticFieldMetaData : FieldMetaData
        {
            private readonly string dynamicFieldId;

            internal PerfStaticFieldMetaData(string providerId, string fieldId, string name, string description)
                : base(fieldId, providerId, name, "", description, FieldDataType.Int, true, false)
            {
                dynamicFieldId = GetNewDynamicFieldId(fieldId);
            }

            public string DynamicFieldId { get { return dynamicFieldId; } }

            /// <summary>
            /// Maps a static field id to a dynamic field id built from the prefix, a period, the
            /// current string and a trailing number. The ids come in groups of four per period
            /// (YTD, 3M, 6M, 9M, 12M), with the trailing numbers 6, 4, 7 and 5 in that order; for
            /// example "101006" becomes the prefix followed by " 3M ", the current string and " 4".
            /// Any other id, including one that is already dynamic, is returned unchanged, and a
            /// null id returns null because no case matches.
            /// </summary>
            public static string GetNewDynamicFieldId(string fieldId)
            {
                switch (fieldId)
                {
                    case "101001":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " YTD " +
                                      PerformanceFieldUtils.CurrentString + " 6";
                            break;
                        }
                    case "101002":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " YTD " +
                                      PerformanceFieldUtils.CurrentString + " 4";
                            break;
                        }
                    case "101003":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " YTD " +
                                      PerformanceFieldUtils.CurrentString + " 7";
                            break;
                        }
                    case "101004":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " YTD " +
                                      PerformanceFieldUtils.CurrentString + " 5";
                            break;
                        }
                    case "101005":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 3M " +
                                      PerformanceFieldUtils.CurrentString + " 6";
                            break;
                        }
                    case "101006":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 3M " +
                                      PerformanceFieldUtils.CurrentString + " 4";
                            break;
                        }
                    case "101007":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 3M " +
                                      PerformanceFieldUtils.CurrentString + " 7";
                            break;
                        }
                    case "101008":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 3M " +
                                      PerformanceFieldUtils.CurrentString + " 5";
                            break;
                        }
                    case "101009":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 6M " +
                                      PerformanceFieldUtils.CurrentString + " 6";
                            break;
                        }
                    case "101010":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 6M " +
                                      PerformanceFieldUtils.CurrentString + " 4";
                            break;
                        }
                    case "101011":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 6M " +
                                      PerformanceFieldUtils.CurrentString + " 7";
                            break;
                        }
                    case "101012":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 6M " +
                                      PerformanceFieldUtils.CurrentString + " 5";
                            break;
                        }
                    case "101013":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 9M " +
                                      PerformanceFieldUtils.CurrentString + " 6";
                            break;
                        }
                    case "101014":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 9M " +
                                      PerformanceFieldUtils.CurrentString + " 4";
                            break;
                        }
                    case "101015":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 9M " +
                                      PerformanceFieldUtils.CurrentString + " 7";
                            break;
                        }
                    case "101016":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 9M " +
                                      PerformanceFieldUtils.CurrentString + " 5";
                            break;
                        }
                    case "101017":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 12M " +
                                      PerformanceFieldUtils.CurrentString + " 6";
                            break;
                        }
                    case "101018":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 12M " +
                                      PerformanceFieldUtils.CurrentString + " 4";
                            break;
                        }
                    case "101019":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 12M " +
                                      PerformanceFieldUtils.CurrentString + " 7";
                            break;
                        }
                    case "101020":
                        {
                            fieldId = PerformanceFieldUtils.DynamicFieldIdPrefix + " 12M " +
                                      PerformanceFieldUtils.CurrentString + " 5";
                            break;
                        }
                }

                return fieldId;
            }

        }

        #endregion

        /// <summary>
        /// Registers the twenty static performance fields under this provider's id, with titles and
        /// descriptions taken from the translation table. The ids listed here must match the cases
        /// in GetNewDynamicFieldId, otherwise the dynamic id would equal the static id and
        /// GetPerformanceRequest would parse the wrong parameters.
        /// </summary>
        protected override void InitializeMetaData()
        {
            List<FieldMetaData> metaDataList = new List<FieldMetaData>();

            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101001", AppUtils.Translations["FS.PFP.YTDd_Title"],
                                                         AppUtils.Translations["FS.PFP.YTDd_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101002", AppUtils.Translations["FS.PFP.YTD_Title"],
                                                         AppUtils.Translations["FS.PFP.YTD_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101003", AppUtils.Translations["FS.PFP.YTDdp_Title"],
                                                         AppUtils.Translations["FS.PFP.YTDdp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101004", AppUtils.Translations["FS.PFP.YTDp_Title"],
                                                         AppUtils.Translations["FS.PFP.YTDp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101005", AppUtils.Translations["FS.PFP.3Md_Title"],
                                                         AppUtils.Translations["FS.PFP.3Md_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101006", AppUtils.Translations["FS.PFP.3M_Title"],
                                                         AppUtils.Translations["FS.PFP.3M_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101007", AppUtils.Translations["FS.PFP.3Mdp_Title"],
                                                         AppUtils.Translations["FS.PFP.3Mdp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101008", AppUtils.Translations["FS.PFP.3Mp_Title"],
                                                         AppUtils.Translations["FS.PFP.3Mp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101009", AppUtils.Translations["FS.PFP.6Md_Title"],
                                                         AppUtils.Translations["FS.PFP.6Md_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101010", AppUtils.Translations["FS.PFP.6M_Title"],
                                                         AppUtils.Translations["FS.PFP.6M_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101011", AppUtils.Translations["FS.PFP.6Mdp_Title"],
                                                         AppUtils.Translations["FS.PFP.6Mdp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101012", AppUtils.Translations["FS.PFP.6Mp_Title"],
                                                         AppUtils.Translations["FS.PFP.6Mp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101013", AppUtils.Translations["FS.PFP.9Md_Title"],
                                                         AppUtils.Translations["FS.PFP.9Md_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101014", AppUtils.Translations["FS.PFP.9M_Title"],
                                                         AppUtils.Translations["FS.PFP.9M_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101015", AppUtils.Translations["FS.PFP.9Mdp_Title"],
                                                         AppUtils.Translations["FS.PFP.9Mdp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101016", AppUtils.Translations["FS.PFP.9Mp_Title"],
                                                         AppUtils.Translations["FS.PFP.9Mp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101017", AppUtils.Translations["FS.PFP.12Md_Title"],
                                                         AppUtils.Translations["FS.PFP.12Md_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101018", AppUtils.Translations["FS.PFP.12M_Title"],
                                                         AppUtils.Translations["FS.PFP.12M_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101019", AppUtils.Translations["FS.PFP.12Mdp_Title"],
                                                         AppUtils.Translations["FS.PFP.12Mdp_Desc"]));
            metaDataList.Add(new PerfStaticFieldMetaData(Id, "101020", AppUtils.Translations["FS.PFP.12Mp_Title"],
                                                         AppUtils.Translations["FS.PFP.12Mp_Desc"]));

            FieldCache.MetaData.Add(Id, metaDataList);
        }

        /// <summary>
        /// Builds a performance request only to find its two input fields; the performance field
        /// depends on the API if either the start or the end field does.
        /// </summary>
        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            PerformanceRequest request = GetPerformanceRequest(new FieldRequest(instrument, fieldId, true));

            return fieldServer.IsMsApiDependent(request.StartField.Instrument, request.StartField.MetaData)
                || fieldServer.IsMsApiDependent(request.EndField.Instrument, request.EndField.MetaData);
        }

        #region Field-Management

        /// <summary>
        /// Resolves a field request into its start and end input fields. A static id is translated
        /// into a dynamic id and parsed into parameters; a dynamic id takes its parameters from the
        /// registered metadata, which must be a PerfFieldMetaData or the cast throws. Each call
        /// returns a new object, so callers that need to match a stored request rely on
        /// PerformanceRequest.Equals rather than on reference identity.
        /// </summary>
        private PerformanceRequest GetPerformanceRequest(FieldRequest request)
        {
            bool percentage = false;
            Field endField;
            PerformanceParameter perfParameter;

            if (!PerfFieldMetaData.IsDynamicFieldId(request.FieldId))
            {
                perfParameter = new PerformanceParameter(PerfStaticFieldMetaData.GetNewDynamicFieldId(request.FieldId));
            }
            else
            {
                perfParameter = ((PerfFieldMetaData)FieldCache.MetaData[request.FieldId]).PerfParameter;
            }

            // The percentage flag is read from a single bit of the mode, so other mode bits do not
            // affect it.
            percentage = (perfParameter.Mode & PerfMode.Percentage) == PerfMode.Percentage;
            // A current-day parameter takes its end value from the instrument's field "102001"
            // rather than from a historic field.
            if (perfParameter.IsCurrentDay)
            {
                endField = FieldCache[request.Instrument, "102001"];
            }
            else
            {
                endField = FieldCache[request.Instrument, HistFieldProvider.HistoricFieldMetaData.GetId(perfParameter, false)];
            }

            // The start field is always the historic field for the parameters, chosen by passing
            // true to HistoricFieldMetaData.GetId.
            return new PerformanceRequest(request,
                                          FieldCache[request.Instrument, HistFieldProvider.HistoricFieldMetaData.GetId(perfParameter, true)],
                                          endField,
                                          percentage);

        }

        /// <summary>
        /// Registers a new performance field under both of its input fields and requests those
        /// inputs from the FieldServer. Processing is suspended around both requests so they are
        /// handled together, and the finally block resumes processing even if a request throws,
        /// which would otherwise leave the FieldServer suspended.
        /// </summary>
        protected override void OnFieldAdded(FieldRequest request)
        {
            lock (cb)
            {
                PerformanceRequest fieldRequest = GetPerformanceRequest(request);
                try
                {
                    FieldServer.SuspendRequestProcessing();
                    // The same PerformanceRequest object goes into the lists of both input fields,
                    // so a change to either one reaches it in FieldCache_Changing.
                    AddRequest(fieldRequest.EndField, fieldRequest);
                    AddRequest(fieldRequest.StartField, fieldRequest);
                }
                finally
                {
                    // Wird in RequestProcessingResumed() abgearbeitet.
                    this.fieldServer.ResumeRequestProcessing();
                }
            }
        }

        /// <summary>
        /// Adds the request to the list for the given input field, creating the list on first use.
        /// Duplicates are not checked, so adding the same request twice stores it twice. The
        /// FieldServer request is made after the lock is released, so fieldsLock is not held during
        /// that call.
        /// </summary>
        private void AddRequest(Field field, PerformanceRequest performanceRequest)
        {
            List<PerformanceRequest> performanceRequestList;
            lock (fieldsLock)
            {
                if (!fields.TryGetValue(field, out performanceRequestList))
                {
                    performanceRequestList = new List<PerformanceRequest>();
                    fields.Add(field, performanceRequestList);
                }
                performanceRequestList.Add(performanceRequest);
            }

            FieldServer.Request(performanceRequest, performanceRequest.FieldRequest.Instrument, field.MetaData.Id, performanceRequest.FieldRequest.Update);
        }

        /// <summary>
        /// Rebuilds the request from the field request, which yields a new object equal to the
        /// stored one by PerformanceRequest.Equals, and releases both input fields.
        /// </summary>
        protected override void OnFieldRemoved(FieldRequest request)
        {
            lock (cb)
            {
                PerformanceRequest fieldRequest = GetPerformanceRequest(request);

                RemoveRequest(fieldRequest.StartField, fieldRequest);
                RemoveRequest(fieldRequest.EndField, fieldRequest);
            }
        }

        /// <summary>
        /// Removes one matching entry of the request from every list that holds it, because Where
        /// runs the lambda on each dictionary entry and List.Remove compares with Equals. Fields
        /// whose lists become empty are collected and dropped from the dictionary afterwards;
        /// removing them inside the query would change the dictionary while it is being enumerated.
        /// </summary>
        private void RemoveRequest(Field field, PerformanceRequest performanceRequest)
        {
            List<Field> removeFieldList;
            lock (fieldsLock)
            {
                // ToList forces the lazy query, and with it the list removals, to run while
                // fieldsLock is still held.
                removeFieldList =
                    fields.Where(
                        p =>
                            {
                                if (p.Value.Remove(performanceRequest))
                                    return !p.Value.Any();
                                return false;
                            })
                          .Select(p => p.Key)
                          .ToList();
            }
            // The consumer is released outside the lock, as in AddRequest, before the empty
            // entries are dropped.
            fieldServer.Release(performanceRequest, performanceRequest.FieldRequest.Instrument, field.MetaData.Id);
            lock (fieldsLock)
            {
                foreach (Field fieldToRemove in removeFieldList)
                {
                    fields.Remove(fieldToRemove);
                }
            }
        }

        private static FieldCache.FieldCacheChange UpdateValue(PerformanceRequest request)
        {
            return UpdateValue(request, null);
        }

        /// <summary>
        /// Returns a cache change for the request's target field, or null if either input has no
        /// valid value or the result equals fieldToCompare. The difference is end minus start; in
        /// percentage mode it is divided by one hundredth of the start value, for example start 50
        /// and end 55 give 5 / 0.5 = 10.00. Without percentage, a result above 1 in magnitude is
        /// rounded to two places (12.3456 becomes 12.35), one above 0.01 to four places (0.123456
        /// becomes 0.1235), and smaller ones are left as they are. Quality and mode are taken from
        /// the end field.
        /// </summary>
        private static FieldCache.FieldCacheChange UpdateValue(PerformanceRequest request, Field fieldToCompare)
        {
            Field startField = request.StartField;
            Field endField = request.EndField;
            FieldCache.FieldCacheChange change = null;

            if (startField.HasValidValue && endField.HasValidValue)
            {
                double startValue = startField.DoubleValue;
                double value = endField.DoubleValue - startValue;
                FieldRequest fieldRequest = request.FieldRequest;

                // A NaN difference skips all rounding but still reaches the comparison below and
                // can be published.
                if (!double.IsNaN(value))
                {
                    if (request.Percentage)
                    {
                        // Division by Zero => NaN
                        if (startValue == 0)
                            value = double.NaN;
                        else
                        {
                            value /= startValue / 100;
                            value = Math.Round(value, 2);
                        }
                    }
                    else
                    {
                        if (Math.Abs(value) > 1)
                        {
                            value = Math.Round(value, 2);
                        }
                        else if (Math.Abs(value) > 0.01)
                        {
                            value = Math.Round(value, 4);
                        }
                    }
                }

                // The object cast compares references and bypasses any overloaded operator on
                // Field; a null fieldToCompare always yields a change. Because NaN never equals
                // NaN, a NaN result always produces a change.
                if ((object)fieldToCompare == null || fieldToCompare.DoubleValue != value)
                {
                    change = new FieldCache.FieldCacheChange(
                        fieldRequest.Instrument,
                        fieldRequest.FieldId,
                        value,
                        endField.Quality,
                        endField.Mode);
                }
            }

            return change;
        }

        #endregion

        #region Perf-Requests

        /// <summary>
        /// Collects PerfRequest objects and sends them to the web interface in batches. Once
        /// Request has been called the collection is frozen, because the callbacks read requests by
        /// index and any change to the list would shift those indices.
        /// </summary>
        private class PerfRequests
        {
            private WebRequestServer webRequestServer;
            private bool requestStarted = false;
            private List<PerfRequest> requests = new List<PerfRequest>();

            public PerfRequests(WebRequestServer webRequestServer)
            {
                if (webRequestServer == null)
                    throw new ArgumentNullException("webRequestServer");
                this.webRequestServer = webRequestServer;
            }

            public void Add(PerfRequest request)
            {
                if (requestStarted)
                    throw new InvalidOperationException("Request already started.");
                requests.Add(request);
            }

            /// <summary>
            /// Removes only the first entry that equals the given request, using the PerfRequest
            /// equality operator, so two requests for the same instrument and metadata id count as
            /// the same.
            /// </summary>
            public void Remove(PerfRequest request)
            {
                if (requestStarted)
                    throw new InvalidOperationException("Request already started.");
                for (int i = 0; i < requests.Count; i++)
                {
                    if (requests[i] == request)
                    {
                        requests.RemoveAt(i);
                        break;
                    }
                }
            }

            /// <summary>
            /// Builds the parameter id that links a request's index to its response, for example
            /// "3|from" and "3|to" for the fourth request.
            /// </summary>
            private static string GetId(int index, string subId)
            {
                return index.ToString() + "|" + subId;
            }

            /// <summary>
            /// Stores the batch's first request index and its request count in the user data, then
            /// advances offset past the batch. For example, with five requests in the first batch,
            /// it gets offset 0 and count 5, and the next batch starts at 5.
            /// </summary>
            private void BeginReqest(XmlInterfaceRequest<int[]> xmlInterfaceRequest, ref int offset, int count)
            {
                xmlInterfaceRequest.UserData[0] = offset;
                xmlInterfaceRequest.UserData[1] = count;
                offset += count;

                webRequestServer.BeginRequest(xmlInterfaceRequest);
            }

            /// <summary>
            /// Packs the requests into as few web requests as the parameter limit allows. Each
            /// request adds a from and a to parameter block under ids that carry its index in the
            /// whole list, not in its batch, which is why each batch records its starting offset. A
            /// batch is sent as soon as the next request would not fit, and the last partial batch
            /// is sent after the loop; an empty collection sends nothing.
            /// </summary>
            public void Request()
            {
                requestStarted = true;

                XmlInterfaceRequest<int[]> xmlInterfaceRequest = null;
                int offset = 0;
                int count = 0;

                for (int requestIndex = 0; requestIndex < requests.Count; requestIndex++)
                {
                    if (xmlInterfaceRequest == null)
                    {
                        int[] userData = new int[2];
                        xmlInterfaceRequest = new XmlInterfaceRequest<int[]>(
                            LongtermSucceededCallback,
                            LongtermFailedCallback,
                            userData);
                        count = 0;
                    }

                    PerfRequest request = requests[requestIndex];

                    request.CreateFromParameters(xmlInterfaceRequest, GetId(requestIndex, PerfRequest.idFrom));
                    request.CreateToParameters(xmlInterfaceRequest, GetId(requestIndex, PerfRequest.idTo));
                    count++;

                    // Jeder Request benötigt zwei Parameter
                    if (xmlInterfaceRequest.ParametersBlockCount > xmlInterfaceRequest.Config.ParametersCountMax - 2)
                    {
                        BeginReqest(xmlInterfaceRequest, ref offset, count);
                        xmlInterfaceRequest = null;
                    }
                }

                if (xmlInterfaceRequest != null)
                {
                    BeginReqest(xmlInterfaceRequest, ref offset, count);
                }
            }

            /// <summary>
            /// Walks the range stored in the user data and hands each request its own from and to
            /// parameters, found by the same ids used when the batch was built.
            /// </summary>
            private void LongtermSucceededCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest)
            {
                int start = xmlInterfaceRequest.UserData[0];
                int count = xmlInterfaceRequest.UserData[1];

                for (int i = start; i < start + count; i++)
                {
                    LongtermParameters parametersFrom = (LongtermParameters)xmlInterfaceRequest[GetId(i, PerfRequest.idFrom)];
                    LongtermParameters parametersTo = (LongtermParameters)xmlInterfaceRequest[GetId(i, PerfRequest.idTo)];

                    requests[i].ProcessResponse(parametersFrom, parametersTo);
                }
            }

            /// <summary>
            /// On failure, every request in the batch's range clears its pending recap, so those
            /// fields are not left waiting for a value that will not arrive.
            /// </summary>
            private void LongtermFailedCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest, Exception ex)
            {
                int start = xmlInterfaceRequest.UserData[0];
                int count = xmlInterfaceRequest.UserData[1];

                for (int i = start; i < start + count; i++)
                {
                    requests[i].RemovePendingRecap();
                }
            }

        }

        /// <summary>
        /// One performance value for one instrument and one metadata entry fetched from the web
        /// interface, either as part of a batch or alone through Request.
        /// </summary>
        private class PerfRequest
        {
            internal const string idFrom = "from";
            internal const string idTo = "to";

            private PerfFieldProvider provider;
            private string instrument;
            private PerfFieldMetaData metaData;

            public PerfRequest(PerfFieldProvider provider, string instrument, PerfFieldMetaData metaData)
            {
                if (provider == null)
                    throw new ArgumentNullException("provider");
                if (string.IsNullOrEmpty(instrument))
                    throw new ArgumentNullException("instrument");
                if (metaData == null)
                    throw new ArgumentNullException("metaData");

                this.provider = provider;
                this.instrument = instrument;
                this.metaData = metaData;
            }

            /// <summary>
            /// The history window reaches 1000 days back from the requested date, as the AddDays
            /// call below shows.
            /// </summary>
            private const int maxCountDate = -1000;    // Daten die maximal abgerufen werden.

            /// <summary>
            /// Adds one history parameter block ending at the given timestamp and starting 1000
            /// days earlier, with a daily period. Dividend and factor adjustment are taken from the
            /// metadata's mode bits.
            /// </summary>
            private void CreateParameters(IXmlInterfaceRequestBase xmlInterfaceRequest, string id, DateTime timeStamp)
            {
                bool bDividendsAdjustede = (metaData.Mode & PerfMode.Dividends) == PerfMode.Dividends;
                bool bFactorsAdjusted = (metaData.Mode & PerfMode.Factors) == PerfMode.Factors;
                xmlInterfaceRequest.Add(new LongtermParameters(
                        id,                                             // id
                        instrument,                                     // instrument
                        SecType.None,                                   // secType
                        timeStamp.AddDays(maxCountDate),           // minimumDateTime
                        timeStamp,                                 // maximumDateTime
                        new Period(Common.TimeUnit.Day, 1),             // period
                        TimeSeriesValues.All,                           // timeSeriesValues
                        true,                                           // adjust
                        1,                                              // maxCount
                        new DataSeries(),                               // dataFilter
                        "",                                             // path
                        bDividendsAdjustede,
                        bFactorsAdjusted,
                        false
                        ));
            }

            internal void CreateFromParameters(IXmlInterfaceRequestBase xmlInterfaceRequest, string id)
            {
                CreateParameters(
                    xmlInterfaceRequest,
                    id,
                    metaData.GetFromDate());
            }

            internal void CreateToParameters(IXmlInterfaceRequestBase xmlInterfaceRequest, string id)
            {
                CreateParameters(
                    xmlInterfaceRequest,
                    id,
                    metaData.GetToDate());
            }

            /// <summary>
            /// Sends this request alone; the to parameter is added only when the metadata is not
            /// for the current day.
            /// </summary>
            public void Request()
            {
                XmlInterfaceRequest request = new XmlInterfaceRequest(
                    new XmlInterfaceRequestBase<object>.XmlInterfaceSucceededCallbackDelegate(LongtermSucceededCallback),
                    new XmlInterfaceRequestBase<object>.XmlInterfaceFailedCallbackDelegate(LongtermFailedCallback));

                CreateFromParameters(request, idFrom);
                if (!metaData.CurrentDay)
                {
                    CreateToParameters(request, idTo);
                }

                provider.webRequestServer.BeginRequest(request);
            }

            /// <summary>
            /// Reads one value from the last data point of the series, taking the first of the
            /// listed value kinds present in the series' mapping. An empty series or one with none
            /// of those kinds yields NaN.
            /// </summary>
            private double GetValue(IDataSeries dataSeries)
            {
                if (dataSeries.Count > 0)
                {
                    IDataPoint dataPoint = dataSeries[dataSeries.Count - 1];

                    foreach (DataValue dataValue in new DataValue[] { DataValue.Close, DataValue.Last, DataValue.Close })
                    {
                        int index;
                        if (dataSeries.InnerValueMapping.TryGetValue(dataValue, out index))
                        {
                            return dataPoint[index];
                        }
                    }
                }

                return double.NaN;
            }

            internal void RemovePendingRecap()
            {
                provider.RemovePendingRecap(instrument, metaData.Id);
            }

            /// <summary>
            /// Computes and publishes the performance value from the two responses with the same
            /// arithmetic and rounding as UpdateValue, but marks it as realtime and push rather
            /// than copying an input field's quality. If either response has no value, or the
            /// difference is NaN, only a log entry is written. The pending recap is cleared in
            /// every case at the end.
            /// </summary>
            internal void ProcessResponse(LongtermParameters parametersFrom, LongtermParameters parametersTo)
            {
                double valueFrom = GetValue(parametersFrom.DataSeries);
                double valueTo = GetValue(parametersTo.DataSeries);

                // Wurden Daten zurückgeliefert?
                if (double.IsNaN(valueFrom) || double.IsNaN(valueTo))
                {
                    AppUtils.Logger.Info("PerfRequest: Mindestens ein Wert ist NaN für '" + instrument + "' '" + metaData.Id + "'.");
                }
                else
                {
                    double value = valueTo - valueFrom;
                    if (!double.IsNaN(value))
                    {
                        if ((metaData.Mode & PerfMode.Percentage) == PerfMode.Percentage)
                        {
                            // Division by Zero => NaN
                            if (valueFrom == 0)
                                value = double.NaN;
                            else
                            {
                                value /= valueFrom / 100;
                                value = Math.Round(value, 2);
                            }
                        }
                        else
                        {
                            if (Math.Abs(value) > 1)
                            {
                                value = Math.Round(value, 2);
                            }
                            else if (Math.Abs(value) > 0.01)
                            {
                                value = Math.Round(value, 4);
                            }
                        }

                        FieldCache.FieldCacheChange change = new FieldCache.FieldCacheChange(
                            instrument,
                            metaData.Id,
                            value,
                            Field.DataQuality.Realtime,
                            Field.DataMode.Push);

                        provider.FieldCache.Add(change, FieldCache.FieldCacheChangeType.Update);
                    }
                    else
                    {
                        AppUtils.Logger.Info("PerfRequest: Differenz ist NaN für '" + instrument + "' '" + metaData.Id + "'.");
                    }
                }

                RemovePendingRecap();
            }

            /// <summary>
            /// Callback for the single request built in Request, whose parameter ids are the plain
            /// from and to ids without an index.
            /// </summary>
            private void LongtermSucceededCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
            {
                LongtermParameters parametersFrom = (LongtermParameters)xmlInterfaceRequest[idFrom];
                LongtermParameters parametersTo = (LongtermParameters)xmlInterfaceRequest[idTo];

                ProcessResponse(parametersFrom, parametersTo);
            }

            private void LongtermFailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
            {
                AppUtils.Logger.Info("PerfRequest: XmlInterface-Request fehlgeschlagen für '" + instrument + "' '" + metaData.Id + "'.");

                RemovePendingRecap();
            }

            /// <summary>
            /// Identity is the metadata id joined with the instrument; Equals and the operators
            /// compare these hash values, so requests for the same instrument and field match.
            /// </summary>
            public override int GetHashCode()
            {
                return (metaData.Id + "|" + instrument).GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is PerfRequest))
                    return false;
                return GetHashCode() == ((PerfRequest)obj).GetHashCode();
            }

            /// <summary>
            /// The object casts avoid calling this operator recursively; two nulls are equal and a
            /// null never equals a non-null request.
            /// </summary>
            public static bool operator ==(PerfRequest lhs, PerfRequest rhs)
            {
                if (((object)lhs) != null && ((object)rhs) != null)
                    return lhs.GetHashCode() == rhs.GetHashCode();
                if (((object)lhs) != null || ((object)rhs) != null)
                    return false;
                return true;
            }

            public static bool operator !=(PerfRequest lhs, PerfRequest rhs)
            {
                return !(lhs == rhs);
            }

        }

        #endregion

        #region PerfRequest

        /// <summary>
        /// One performance field together with its two input fields, stored in the fields
        /// dictionary under both of them. The two recap flags decide whether FieldCache_Changing
        /// may recalculate it.
        /// </summary>
        private class PerformanceRequest
        {
            public readonly FieldRequest FieldRequest;
            public readonly Field StartField;
            public readonly Field EndField;
            public readonly bool Percentage;

            private bool startFieldRecapped;
            public bool StartFieldRecapped { get { return startFieldRecapped; } }
            private bool endFieldRecapped;
            public bool EndFieldRecapped { get { return endFieldRecapped; } }

            /// <summary>
            /// Recalculation on input changes is allowed only after both flags are set, which
            /// happens only in SetFieldsRecapped.
            /// </summary>
            public bool FullRecapped { get { return endFieldRecapped && startFieldRecapped; } }

            public PerformanceRequest(FieldRequest fieldRequest, Field startField, Field endField, bool percentage)
            {
                FieldRequest = fieldRequest;
                StartField = startField;
                EndField = endField;
                Percentage = percentage;
            }

            public void SetFieldsRecapped()
            {
                startFieldRecapped = true;
                endFieldRecapped = true;
            }

            /// <summary>
            /// Two requests match when they have equal field requests, the same start and end field
            /// ids and the same percentage flag, so a request rebuilt by GetPerformanceRequest
            /// matches the stored one in List.Remove and Contains.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is PerformanceRequest)
                {
                    PerformanceRequest p = (PerformanceRequest)obj;
                    return p.FieldRequest == FieldRequest &&
                        p.StartField.MetaData.Id == StartField.MetaData.Id &&
                        p.EndField.MetaData.Id == EndField.MetaData.Id &&
                        p.Percentage == Percentage;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Both operators call Equals on the left operand.
            /// </summary>
            public static bool operator ==(PerformanceRequest lhs, PerformanceRequest rhs)
            {
                return lhs.Equals(rhs);
            }

            public static bool operator !=(PerformanceRequest lhs, PerformanceRequest rhs)
            {
                return !lhs.Equals(rhs);
            }
        }

        #endregion


        /// <summary>
        /// Sends the requests collected while processing was suspended and starts a new collection,
        /// since the sent one rejects further changes; the lock on cb keeps this from running at
        /// the same time as OnFieldAdded or OnFieldRemoved.
        /// </summary>
        protected override void OnRequestProcessingResumed()
        {
            lock (cb)
            {
                unprocessedRequests.Request();

                unprocessedRequests = new PerfRequests(webRequestServer);
            }
        }

        private PerfRequests unprocessedRequests;

        /// <summary>
        /// Maps each input field to the performance requests that depend on it; one request is
        /// stored under both its start and end field. Every access is guarded by fieldsLock.
        /// </summary>
        private Dictionary<Field, List<PerformanceRequest>> fields = new Dictionary<Field, List<PerformanceRequest>>();
        private object fieldsLock = new object();

        /// <summary>
        /// Unsubscribes both event handlers before the base class is disposed; a newly created
        /// delegate removes the earlier one because delegates compare by target and method.
        /// </summary>
        public override void Dispose()
        {
            if (FieldServer != null)
            {
                FieldServer.RecapsReceived -= new EventHandler<FieldServer.RecapsReceivedEventArgs>(FieldServer_RecapsReceived);
            }
            if (FieldCache != null)
            {
                FieldCache.Changing -= new EventHandler<FieldCache.FieldCacheChangedEventArgs>(FieldCache_Changing);
            }
            base.Dispose();
        }
    }
}
