/*
 * Requests intraday price series for one instrument from a web request server and turns the
 * replies into events. GetIntradayData builds one request with up to three parameter sets keyed
 * "Trade", "Bid" and "Ask" and sends it. SucceededCallback reads each side into rows, merges them
 * into one sorted list, computes a volume-weighted trade price and raises IntradayCompleted;
 * FailedCallback raises IntradayFailed. GetIntradayAggregatedDataRequests builds one request per
 * aggregated parameter set but does not send it, splitting the time range into partial-hour minute
 * parts and a whole-hour part keyed "key~Side-n". On success SucceededAggregatedCallback groups
 * the parts by key, and FillIntradayAggregatedData folds them into open, high, low, last and
 * volume per side before IntradayAggregatedCompleted fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Common;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Raldator.Common.Data;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;

namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
    /// <summary>
    /// Class to get intraday data
    /// </summary>
    public class IntradayHelper
    {
        /// <summary>
        /// Event that is raised when request has been completed successfully
        /// </summary>
        public event EventHandler<IntradayCompletedEventArgs> IntradayCompleted;

        /// <summary>
        /// Event that is raised when request has failed
        /// </summary>
        public event EventHandler<IntradayFailedEventArgs> IntradayFailed;

        /// <summary>
        /// Event that is raised when request has been completed successfully
        /// </summary>
        public event EventHandler<IntradayAggregatedCompletedEventArgs> IntradayAggregatedCompleted;

        /// <summary>
        /// Event that is raised when request has failed
        /// </summary>
        public event EventHandler<IntradayAggregatedFailedEventArgs> IntradayAggregatedFailed;

        /// <summary>
        /// Request ids of the aggregated requests
        /// </summary>
        private static String[] aggregatedTradeRequestIds = new String[] { "Trade-0", "Trade-1", "Trade-2" };
        /// <summary>
        /// The suffixes carry a part's role: index 0 is the partial starting hour in minute bars, 1
        /// the whole hours in hour bars, and 2 the partial ending hour in minute bars.
        /// MergeAllValues reads them back in this order, so merged rows come out in time order.
        /// </summary>
        private static String[] aggregatedBidRequestIds = new String[] { "Bid-0", "Bid-1", "Bid-2" };
        private static String[] aggregatedAskRequestIds = new String[] { "Ask-0", "Ask-1", "Ask-2" };
        /// <summary>
        /// Holds the same nine suffixes as the three side arrays: trade first, then bid, then ask.
        /// </summary>
        private static String[] aggregatedRequestIds = new String[] { "Trade-0", "Trade-1", "Trade-2", "Bid-0", "Bid-1", "Bid-2", "Ask-0", "Ask-1", "Ask-2" };

        /// <summary>
        /// Creates a request for intraday data and submit it to the web request server
        /// </summary>
        /// <param name="webRequestServer">Representation of the web request server</param>
        /// <param name="appId">Application id</param>
        /// <param name="user">User name</param>
        /// <param name="authType">Authentication type</param>
        /// <param name="instrument">Instrument symbol</param>
        /// <param name="dateTimeFrom">Begin of time range</param>
        /// <param name="dateTimeTo">End of time range</param>
        /// <param name="timeUnit">Unit of aggregation</param>
        /// <param name="timeUnitValue">Count of aggregation units for one complete tick</param>
        /// <param name="withTrade">Request trade data</param>
        /// <param name="withBid">Request bid data</param>
        /// <param name="withAsk">Request ask data</param>
        public void GetIntradayData(WebRequestServer webRequestServer, string appId, string user, string authType, string instrument, DateTime dateTimeFrom,
                                    DateTime dateTimeTo, TimeUnit timeUnit, int timeUnitValue, bool withTrade, bool withBid, bool withAsk, IIntradayParameters userObject)
        {
            // With a null or empty instrument nothing is built or sent, and neither
            // IntradayCompleted nor IntradayFailed is raised.
            if (!string.IsNullOrEmpty(instrument))
            {
                // A single request carries every requested side, so one success callback sees all
                // of them together. userObject is handed to the request and comes back as UserData
                // in both the completed and the failed event.
                XmlInterfaceRequest<IIntradayParameters> xmlInterfaceRequest = new XmlInterfaceRequest<IIntradayParameters>(SucceededCallback, FailedCallback, userObject);

                // The keys "Trade", "Bid" and "Ask" must match the names SucceededCallback checks
                // with Contains. A side that is not requested is absent and ends up as an empty
                // series.
                if (withTrade)
                {
                    CreateXmlInterfaceRequest("Trade", TickType.Trade, webRequestServer, instrument, dateTimeFrom, dateTimeTo, timeUnit, timeUnitValue, xmlInterfaceRequest);
                }
                if (withBid)
                {
                    CreateXmlInterfaceRequest("Bid", TickType.Bid, webRequestServer, instrument, dateTimeFrom, dateTimeTo, timeUnit, timeUnitValue, xmlInterfaceRequest);
                }
                if (withAsk)
                {
                    CreateXmlInterfaceRequest("Ask", TickType.Ask, webRequestServer, instrument, dateTimeFrom, dateTimeTo, timeUnit, timeUnitValue, xmlInterfaceRequest);
                }
                // With a null server the helper added no parameter sets either, so nothing is sent
                // and no event fires.
                if (webRequestServer != null)
                {
                    webRequestServer.BeginRequest(xmlInterfaceRequest);
                }
            }
        }

        /// <summary>
        /// Adds one plain parameter set under key to the shared request, with a period built from
        /// timeUnit and timeUnitValue and default series values. Nothing is added when the server
        /// is null.
        /// </summary>
        private void CreateXmlInterfaceRequest(string key, TickType tickType, WebRequestServer webRequestServer, string instrument, DateTime dateTimeFrom, DateTime dateTimeTo,
                                               TimeUnit timeUnit, int timeUnitValue, XmlInterfaceRequest<IIntradayParameters> xmlInterfaceRequest)
        {
            if (webRequestServer != null)
            {
                xmlInterfaceRequest.Add(new IntradayParameters(key, instrument, SecType.UNDEFINED, dateTimeFrom, dateTimeTo,
                                                               new Period(timeUnit, timeUnitValue), TimeSeriesValues.Default, true, new DataSeries(), tickType, false));
            }
        }

        /// <summary>
        /// Aggregated counterpart: it asks for OHLCV values and also passes the requested field
        /// string and the originating set as viewparams. The key given here becomes the Id that
        /// SucceededAggregatedCallback later splits at "~".
        /// </summary>
        private void CreateXmlInterfaceRequest(string key, TickType tickType, WebRequestServer webRequestServer, string instrument, DateTime dateTimeFrom, DateTime dateTimeTo,
                                               TimeUnit timeUnit, int timeUnitValue, string requestedFieldIds, IntradayParameterAggregatedSet viewparams, XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest)
        {
            if (webRequestServer != null)
            {
                xmlInterfaceRequest.Add(new IntradayAggregatedParameters(key, instrument, SecType.UNDEFINED, dateTimeFrom, dateTimeTo,
                                                               new Period(timeUnit, timeUnitValue), TimeSeriesValues.OHLCV, true, new DataSeries(), tickType, false,
                                                               requestedFieldIds, viewparams));
            }
        }

        /// <summary>
        /// Splits the field list at ';' and ORs together every part that converts to a flag. For
        /// example, two convertible names plus one unknown name give the OR of the two flags. The
        /// result is None when no part converts, and a null string throws from Split.
        /// </summary>
        public static AggregatedFieldId GetRequestedFields(String fields)
        {
            String[] requestedFields = fields.Split(new Char[] { ';' });
            AggregatedFieldId requested = AggregatedFieldId.None;
            foreach (String f in requestedFields)
            {
                try
                {
                    // A part that raises ArgumentException here is skipped by the empty catch, so
                    // one unknown name does not discard the others.
                    AggregatedFieldId requestedField = f.GetValueFromDescription<AggregatedFieldId>();
                    requested |= requestedField;
                }
                catch (ArgumentException)
                {
                    
                }

            }
            return requested;
        }

        /// <summary>
        /// True when the start falls inside an hour and the range reaches a later hour, which calls
        /// for a minute-bar part for the rest of the starting hour. Same day: 09:15 to 11:30 gives
        /// true, 09:15 to 09:50 gives false (same hour), and 09:00 to 11:30 gives false (start on
        /// the hour). Across days only the start minute counts, so 23:40 to 00:10 gives true.
        /// </summary>
        private Boolean MinutesBeforeNeeded(DateTime from, DateTime to)
        {
            if (from.Date.Equals(to.Date))
            {
                return ((to.Hour - from.Hour) > 0) && (from.Minute != 0);
            }
            else
            {
                return from.Minute != 0;
            }
        }

        /// <summary>
        /// Mirror of MinutesBeforeNeeded for the end. It is true when the end falls inside a later
        /// hour, so a minute-bar part must cover the top of that hour up to the end. Same day:
        /// 09:15 to 11:30 gives true, 09:15 to 11:00 gives false.
        /// </summary>
        private Boolean MinutesAfterNeeded(DateTime from, DateTime to)
        {
            if (from.Date.Equals(to.Date))
            {
                return ((to.Hour - from.Hour) > 0) && (to.Minute != 0);
            }
            else
            {
                return to.Minute != 0;
            }
        }

        /// <summary>
        /// Builds one request per parameter set and returns them without sending. sync chooses
        /// between callback-driven requests and SyncXmlInterfaceRequest objects. Each set whose
        /// field string converts to no flag is left out.
        /// </summary>
        public List<XmlInterfaceRequestBase<IIntradayAggregatedParameters>> GetIntradayAggregatedDataRequests(WebRequestServer webRequestServer, List<IIntradayAggregatedParameters> parameters, bool sync = false)
        {
            List<XmlInterfaceRequestBase<IIntradayAggregatedParameters>> collectedRequests = new List<XmlInterfaceRequestBase<IIntradayAggregatedParameters>>();
            try
            {
                if (parameters != null && parameters.Count > 0)
                {
                    XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest = new XmlInterfaceRequest<IIntradayAggregatedParameters>(SucceededAggregatedCallback, IntradayAggregatedFailedCallback, null);
                    // A fresh request is created for each set, so one request holds only that
                    // set's parts and the success callback normally sees a single key prefix.
                    foreach (IIntradayAggregatedParameters p in parameters)
                    {
                        
                        // The asynchronous form reports through this class's callbacks with p as
                        // its user object. The sync form is built from p alone, with no callbacks
                        // attached here.
                        if (!sync)
                        {
                            xmlInterfaceRequest = new XmlInterfaceRequest<IIntradayAggregatedParameters>(SucceededAggregatedCallback, IntradayAggregatedFailedCallback, p);
                        }
                        else
                        {
                            xmlInterfaceRequest = new SyncXmlInterfaceRequest<IIntradayAggregatedParameters>(p);
                        }
                        // Every element is cast to IntradayParameterAggregatedSet. An element of
                        // another type throws InvalidCastException, which the outer catch
                        // swallows, ending the loop with the requests built so far.
                        String requestedFieldIds = ((IntradayParameterAggregatedSet)p).RequestedFields;
                        AggregatedFieldId requested = GetRequestedFields(requestedFieldIds);
                        if (requested != AggregatedFieldId.None)
                        {
                            
                            Int32 requestCount = 0;
                            Boolean minuteBeforeNeeded = MinutesBeforeNeeded(p.DateTimeFrom, p.DateTimeTo);
                            requestCount += (minuteBeforeNeeded?1:requestCount);
                            Boolean minuteAfterNeeded = MinutesAfterNeeded(p.DateTimeFrom, p.DateTimeTo);
                            requestCount += (minuteAfterNeeded ? 1 : requestCount);
                            // True whenever start and end carry different dates or different clock
                            // hours. For example, 09:15 to 09:45 gives false, so no hourly part is
                            // built.
                            Boolean minutesNeeded = (!p.DateTimeFrom.Date.Equals(p.DateTimeTo.Date)) || (p.DateTimeFrom.Hour != p.DateTimeTo.Hour);
                            requestCount += (minutesNeeded ? 1 : requestCount);
                            // Example for 09:15 to 11:30 on one day: 09:15 to 09:59:59 in minute
                            // bars, 10:00 to 11:00:01 in hour bars, and 11:00 to 11:30 in minute
                            // bars. A range inside one clock hour goes to the else branch.
                            if (minuteBeforeNeeded || minuteAfterNeeded || minutesNeeded)
                            {
                                DateTime fromMinutesBefore = DateTime.MinValue, toMinutesBefore = DateTime.MinValue;
                                if (minuteBeforeNeeded)
                                {
                                    fromMinutesBefore = p.DateTimeFrom;
                                    // The before part ends at the last second of the starting
                                    // hour, e.g. a 09:15 start gives 09:59:59.
                                    toMinutesBefore = new DateTime(fromMinutesBefore.Year, fromMinutesBefore.Month, fromMinutesBefore.Day, fromMinutesBefore.Hour, 59, 59);
                                }
                                DateTime fromMinutes = DateTime.MinValue, toMinutes = DateTime.MinValue;
                                if (minutesNeeded)
                                {
                                    // When the before part already covers the partial starting
                                    // hour, the hourly part starts at the next full hour (09:15
                                    // gives 10:00). Otherwise it starts at the top of the starting
                                    // hour (09:00 stays 09:00).
                                    if (minuteBeforeNeeded)
                                    {
                                        fromMinutes = new DateTime(p.DateTimeFrom.Year, p.DateTimeFrom.Month, p.DateTimeFrom.Day, p.DateTimeFrom.Hour, 0, 0).AddHours(1);
                                    }
                                    else
                                    {
                                        fromMinutes = new DateTime(p.DateTimeFrom.Year, p.DateTimeFrom.Month, p.DateTimeFrom.Day, p.DateTimeFrom.Hour, 0, 0);
                                    }
                                    // The hourly part ends one second past the top of the ending
                                    // hour, e.g. an 11:30 end gives 11:00:01.
                                    toMinutes = new DateTime(p.DateTimeTo.Year, p.DateTimeTo.Month, p.DateTimeTo.Day, p.DateTimeTo.Hour, 0, 1);
                                }
                                DateTime fromMinutesAfter = DateTime.MinValue, toMinutesAfter = DateTime.MinValue;
                                if (minuteAfterNeeded)
                                {
                                    fromMinutesAfter = new DateTime(p.DateTimeTo.Year, p.DateTimeTo.Month, p.DateTimeTo.Day, p.DateTimeTo.Hour, 0, 0);
                                    // The after part runs from the top of the ending hour to the
                                    // end minute with its seconds dropped, e.g. 11:30:45 gives
                                    // 11:00:00 to 11:30:00.
                                    toMinutesAfter = new DateTime(p.DateTimeTo.Year, p.DateTimeTo.Month, p.DateTimeTo.Day, p.DateTimeTo.Hour, p.DateTimeTo.Minute, 0);
                                }
                                // A side gets parts only when at least one flag of its field group
                                // was requested. Each part's key is p.Key, "~" and the side
                                // suffix, which lets the success callback regroup the parts by
                                // p.Key.
                                if ((requested & AggregatedFieldId.TradeFields) != 0)
                                {
                                    if (minuteBeforeNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedTradeRequestIds[0], TickType.Trade, webRequestServer, p.Instrument, fromMinutesBefore, toMinutesBefore, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minutesNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedTradeRequestIds[1], TickType.Trade, webRequestServer, p.Instrument, fromMinutes, toMinutes, TimeUnit.Hour, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minuteAfterNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedTradeRequestIds[2], TickType.Trade, webRequestServer, p.Instrument, fromMinutesAfter, toMinutesAfter, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                }
                                if ((requested & AggregatedFieldId.BidFields) != 0)
                                {
                                    if (minuteBeforeNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedBidRequestIds[0], TickType.Bid, webRequestServer, p.Instrument, fromMinutesBefore, toMinutesBefore, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minutesNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedBidRequestIds[1], TickType.Bid, webRequestServer, p.Instrument, fromMinutes, toMinutes, TimeUnit.Hour, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minuteAfterNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedBidRequestIds[2], TickType.Bid, webRequestServer, p.Instrument, fromMinutesAfter, toMinutesAfter, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                }
                                if ((requested & AggregatedFieldId.AskFields) != 0)
                                {
                                    if (minuteBeforeNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedAskRequestIds[0], TickType.Ask, webRequestServer, p.Instrument, fromMinutesBefore, toMinutesBefore, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minutesNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedAskRequestIds[1], TickType.Ask, webRequestServer, p.Instrument, fromMinutes, toMinutes, TimeUnit.Hour, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                    if (minuteAfterNeeded)
                                    {
                                        CreateXmlInterfaceRequest(p.Key + "~" + aggregatedAskRequestIds[2], TickType.Ask, webRequestServer, p.Instrument, fromMinutesAfter, toMinutesAfter, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                    }
                                }
                            }
                            else
                            {
                                // A range inside one clock hour gets one minute-bar part per side
                                // over the whole range, all under suffix index 0. All three sides
                                // are added here whatever field flags were requested.
                                CreateXmlInterfaceRequest(p.Key + "~" + aggregatedTradeRequestIds[0], TickType.Trade, webRequestServer, p.Instrument, p.DateTimeFrom, p.DateTimeTo, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                CreateXmlInterfaceRequest(p.Key + "~" + aggregatedBidRequestIds[0], TickType.Bid, webRequestServer, p.Instrument, p.DateTimeFrom, p.DateTimeTo, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                                CreateXmlInterfaceRequest(p.Key + "~" + aggregatedAskRequestIds[0], TickType.Ask, webRequestServer, p.Instrument, p.DateTimeFrom, p.DateTimeTo, TimeUnit.Minute, 1, requestedFieldIds, (IntradayParameterAggregatedSet)p, xmlInterfaceRequest);
                            }
                            // The request is collected only after all its parts are added. With a
                            // null server no parts are added, but the empty request is still
                            // collected.
                            collectedRequests.Add(xmlInterfaceRequest);
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
            // If any exception stopped the loop, the requests built before it are still returned,
            // and the caller gets no error.
            return collectedRequests;
        }

        /// <summary>
        /// Groups the returned parts by the text before the first "~" in their Id, which is the
        /// originating set's key, and builds one IntradayAggregatedData per key.
        /// </summary>
        private void SucceededAggregatedCallback(XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest)
        {
            // Any exception in here is swallowed, and then neither IntradayAggregatedCompleted nor
            // IntradayAggregatedFailed is raised for this request.
            try
            {
                IEnumerator<RequestParametersBase> iE = xmlInterfaceRequest.GetEnumerator();
                List<IntradayAggregatedData> allIntradayAggregatedData = new List<IntradayAggregatedData>();
                Dictionary<string, IntradayAggregatedData> dictIntradayAggregatedData = new Dictionary<String, IntradayAggregatedData>();
                while (iE.MoveNext())
                {
                    IntradayAggregatedParameters IAP = iE.Current as IntradayAggregatedParameters;
                    // An Id without "~" makes IndexOf return -1 and Substring throw, so the whole
                    // callback ends in the catch with no event.
                    if (!dictIntradayAggregatedData.ContainsKey(IAP.Id.Substring(0, IAP.Id.IndexOf("~"))))
                    {
                        IntradayAggregatedData intradayAggregatedData = new IntradayAggregatedData();
                        intradayAggregatedData.IntradayParameterAggregatedSet = IAP.Viewparams;
                        // FillIntradayAggregatedData merges every part for that key at once. Later
                        // parts with the same prefix are then skipped by the ContainsKey check.
                        FillIntradayAggregatedData(IAP.Id.Substring(0, IAP.Id.IndexOf("~")), intradayAggregatedData, xmlInterfaceRequest);
                        dictIntradayAggregatedData.Add(IAP.Id.Substring(0, IAP.Id.IndexOf("~")), intradayAggregatedData);
                    }
                }
                allIntradayAggregatedData.AddRange(dictIntradayAggregatedData.Values);
                if (IntradayAggregatedCompleted != null)
                {
                    // The event carries one entry per distinct key, which is one entry for
                    // requests built by GetIntradayAggregatedDataRequests, together with the
                    // request's user data.
                    IntradayAggregatedCompleted(this, new IntradayAggregatedCompletedEventArgs(allIntradayAggregatedData, xmlInterfaceRequest.UserData));
                }
            }
            catch (Exception)
            {
                
            }
        }

		/// <summary>
		/// Looks up key~suffix for each suffix in array order and appends that part's rows. Parts
		/// that were never requested are skipped, so the rows stay in time order: before, hours,
		/// after.
		/// </summary>
		private void MergeAllValues(String key, String[] requestIds, List<AggregatedTradeValue> values, XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest)
        {
            foreach (String requestId in requestIds)
            {
                if (xmlInterfaceRequest.Contains(key + "~" + requestId))
                {
                    values.AddRange(GetTradeData((IntradayAggregatedParameters)xmlInterfaceRequest[key + "~" + requestId]));
                }
            }
        }

        /// <summary>
        /// Folds one side's merged rows into summary values. Example with rows (O 10, H 12, L 9, C
        /// 11, V 100) and (O 11, H 13, L 10, C 12, V 50): open 10, high 13, low 9, last 12, volume
        /// 150. An empty list leaves all five null.
        /// </summary>
        private void SetValues(List<AggregatedTradeValue> allValues, out Nullable<Double> openValue, out Nullable<Double> highValue, out Nullable<Double> lowValue, out Nullable<Double> lastValue, out Nullable<UInt64> volume)
        {
            Boolean first = true;
            openValue = null;
            highValue = null;
            lowValue = null;
            lastValue = null;
            volume = null;
            foreach (AggregatedTradeValue atv in allValues)
            {
                // Low, High, Open and Close are taken as nullable values, so a part without those
                // columns leaves the matching result unset.
                if ((!lowValue.HasValue || (atv.Low.HasValue && lowValue > atv.Low.Value)))
                {
                    // While lowValue is still unset it takes whatever the row holds, even null, so
                    // the first row that has a Low starts the minimum.
                    lowValue = atv.Low;
                }
                if ((!highValue.HasValue || (atv.High.HasValue && highValue < atv.High.Value)))
                {
                    highValue = atv.High;
                }
                // openValue is always unset on the first row, so this takes the first row's Open
                // only. If that row has no Open, open stays null even when later rows have one.
                if (first && !openValue.HasValue)
                {
                    openValue = atv.Open;
                }
                // The first row starts the volume total and each later row adds to it.
                if (!volume.HasValue)
                {
                    volume = atv.volume;
                }
                else
                {
                    volume += atv.volume;
                }

                first = false;
            }
            if (allValues.Count > 0)
            {
                // Last is the Close of the final row, which relies on MergeAllValues keeping the
                // rows in time order. A final row without Close leaves last null.
                lastValue = allValues[allValues.Count - 1].Close;
            }
        }

        /// <summary>
        /// Merges the trade, bid and ask parts stored under key, in part order, then copies each
        /// side's summary into the matching fields of data. Exceptions are swallowed, so fields set
        /// before a failure keep their values.
        /// </summary>
        public void FillIntradayAggregatedData(String key, IntradayAggregatedData data, XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest)
        {
            try
            {
                List<AggregatedTradeValue> allTradeValues = new List<AggregatedTradeValue>();
                List<AggregatedTradeValue> allBidValues = new List<AggregatedTradeValue>();
                List<AggregatedTradeValue> allAskValues = new List<AggregatedTradeValue>();
                Nullable<Double> openValue = null, highValue = null, lowValue = null, lastValue = null;
                Nullable<UInt64> volume = null;
                MergeAllValues(key, aggregatedTradeRequestIds, allTradeValues, xmlInterfaceRequest);
                MergeAllValues(key, aggregatedBidRequestIds, allBidValues, xmlInterfaceRequest);
                MergeAllValues(key, aggregatedAskRequestIds, allAskValues, xmlInterfaceRequest);
                // The same out variables are reused for each side, so each side's values must be
                // copied into data before the next SetValues call overwrites them.
                SetValues(allTradeValues, out openValue, out highValue, out lowValue, out lastValue, out volume);
                data.OpenTrade = openValue;
                data.HighTrade = highValue;
                data.LowTrade = lowValue;
                data.LastTrade = lastValue;
                data.VolumeTrade = volume;
                SetValues(allBidValues, out openValue, out highValue, out lowValue, out lastValue, out volume);
                data.OpenBid = openValue;
                data.HighBid = highValue;
                data.LowBid = lowValue;
                data.LastBid = lastValue;
                data.VolumeBid = volume;
                SetValues(allAskValues, out openValue, out highValue, out lowValue, out lastValue, out volume);
                data.OpenAsk = openValue;
                data.HighAsk = highValue;
                data.LowAsk = lowValue;
                data.LastAsk = lastValue;
                data.VolumeAsk = volume;
                // This runs after all price fields are set and replaces the set assigned by the
                // caller. A failing cast ends in the catch with the price fields already filled
                // and the caller's set left in place.
                data.IntradayParameterAggregatedSet = (IntradayParameterAggregatedSet) xmlInterfaceRequest.UserData;
                
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Reads each side present in the request into rows, merges them for display and computes a
        /// volume-weighted trade price. It then raises IntradayCompleted with the merged list, the
        /// three separate series, the price, the volume total and the user data.
        /// </summary>
        private void SucceededCallback(XmlInterfaceRequestBase<IIntradayParameters> xmlInterfaceRequest)
        {
            List<AggregatedTradeValue> theTradeSeries = new List<AggregatedTradeValue>();
            //get trade data
            if (xmlInterfaceRequest.Contains("Trade"))
            {
                // The parts under these keys were added as IntradayParameters by GetIntradayData,
                // which the cast relies on.
                IntradayParameters intradayParametersTrade = (IntradayParameters) xmlInterfaceRequest["Trade"];
                theTradeSeries = GetTradeData(intradayParametersTrade);
            }
            //get ask data
            List<AggregatedTradeValue> theAskSeries = new List<AggregatedTradeValue>();
            if (xmlInterfaceRequest.Contains("Ask"))
            {
                IntradayParameters intradayParametersAsk = (IntradayParameters)xmlInterfaceRequest["Ask"];
                theAskSeries = GetTradeData(intradayParametersAsk);
            }
            //get bid data
            List<AggregatedTradeValue> theBidSeries = new List<AggregatedTradeValue>();
            if (xmlInterfaceRequest.Contains("Bid"))
            {
                IntradayParameters intradayParametersBid = (IntradayParameters)xmlInterfaceRequest["Bid"];
                theBidSeries = GetTradeData(intradayParametersBid);
            }

            // With extendedMode false, CombineValues builds plain AllValue rows and ignores the
            // side label.
            Boolean extendedMode = false; // currently no support of extendedMode

            // Trade, ask and bid series are passed in the order CombineAllData declares them.
            List<object> allData = CombineAllData(theTradeSeries, theAskSeries, theBidSeries, extendedMode);

            Double sumOfPricesMultipliedByVolumes = 0;

            Double sumOfVolumes = 0;

            // Only trade rows feed the weighted price. Example: last 10 with volume 100 and last
            // 12 with volume 300 give (1000 + 3600) / 400 = 11.5.
            foreach (var tradeValue in theTradeSeries)
            {
                sumOfVolumes = sumOfVolumes + tradeValue.volume;

                sumOfPricesMultipliedByVolumes = sumOfPricesMultipliedByVolumes + (tradeValue.volume * tradeValue.last);
            }

            Double weightedPrice = 0;

            try
            {
                // When the trade series is empty or its volumes sum to zero this is 0/0, which in
                // double arithmetic yields NaN rather than an exception.
                weightedPrice = sumOfPricesMultipliedByVolumes / sumOfVolumes;
            }
            catch (Exception)
            {
                     
            }
            

            if (IntradayCompleted != null)
            {
                // The volume total is truncated to int when it is passed to the event.
                IntradayCompleted(this, new IntradayCompletedEventArgs(allData, theTradeSeries, theBidSeries, theAskSeries, weightedPrice, (int) sumOfVolumes, xmlInterfaceRequest.UserData)); 
            }
            
        }

        /// <summary>
        /// Only the user data is forwarded. The exception is not passed to IntradayFailed handlers.
        /// </summary>
        private void FailedCallback(XmlInterfaceRequestBase<IIntradayParameters> xmlInterfaceRequest, Exception ex)
        {
            if (IntradayFailed != null)
            {
                IntradayFailed(this, new IntradayFailedEventArgs(xmlInterfaceRequest.UserData));
            }
        }

        /// <summary>
        /// Aggregated counterpart of FailedCallback: it forwards only the request's user data, not
        /// the exception.
        /// </summary>
        private void IntradayAggregatedFailedCallback(XmlInterfaceRequestBase<IIntradayAggregatedParameters> xmlInterfaceRequest, Exception ex)
        {
            if (IntradayAggregatedFailed != null)
            {
                IntradayAggregatedFailed(this, new IntradayAggregatedFailedEventArgs(xmlInterfaceRequest.UserData));
            }
        }

        /// <summary>
        /// Turns one returned series into AggregatedTradeValue rows with time, price, volume and
        /// whichever OHLC columns the mapping contains. It also marks each row that sets a new
        /// running maximum or minimum of the price with "High" or "Low".
        /// </summary>
        public List<AggregatedTradeValue> GetTradeData(IntradayParameters intradayParametersTrade)
        {
            int indexLast = -1;
            int indexOpen = -1;
            int indexHigh = -1;
            int indexLow = -1;
            int indexClose = -1;
            // A series of single trades (017's tick fill) holds each trade's price as its Close.
            DataValue lastColumn = intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Last) ? DataValue.Last : DataValue.Close;
            // If neither Last nor Close is mapped, indexLast stays -1 and the price is never read
            // below.
            if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(lastColumn))
            {
                indexLast = intradayParametersTrade.DataSeries.InnerValueMapping[lastColumn];
            }
            if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Close))
            {
                indexClose = intradayParametersTrade.DataSeries.InnerValueMapping[DataValue.Close];
            }
            if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Open))
            {
                indexOpen = intradayParametersTrade.DataSeries.InnerValueMapping[DataValue.Open];
            }
            if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.High))
            {
                indexHigh = intradayParametersTrade.DataSeries.InnerValueMapping[DataValue.High];
            }
            if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Low))
            {
                indexLow = intradayParametersTrade.DataSeries.InnerValueMapping[DataValue.Low];
            }
            List<AggregatedTradeValue> tradeSeries = new List<AggregatedTradeValue>();
            // maxLast starts at 0 and minLast at Double.MaxValue, so the first row sets both
            // extremes. The i > 0 checks keep that first row unmarked.
            Double maxLast = 0, minLast = Double.MaxValue;
            for (int i = 0; i < intradayParametersTrade.DataSeries.Count; i++)
            {
                try
                {
                    AggregatedTradeValue aggregatedTradeValue = new AggregatedTradeValue();
                    aggregatedTradeValue.time = intradayParametersTrade.DataSeries[i].TimeStamp;
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(lastColumn))
                    {
                        aggregatedTradeValue.last = intradayParametersTrade.DataSeries[i].Values[indexLast];
                        // Example with prices 10, 12, 9, 11: row 0 has no mark, row 1 gets "High",
                        // row 2 gets "Low" and row 3 has no mark. The marks show new extremes
                        // reached so far, not the series' final high and low.
                        if (aggregatedTradeValue.last > maxLast)
                        {
                            if (i > 0)
                            {
                                aggregatedTradeValue.highLow = "High";
                            }
                            maxLast = aggregatedTradeValue.last;
                        }
                        if (aggregatedTradeValue.last < minLast)
                        {
                            if (i > 0)
                            {
                                aggregatedTradeValue.highLow = "Low";
                            }
                            minLast = aggregatedTradeValue.last;
                        }
                    }
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Close))
                    {
                        aggregatedTradeValue.Close = intradayParametersTrade.DataSeries[i].Values[indexClose];
                        // Close is checked against the same running extremes. When Close is also
                        // the price column it equals last, so nothing changes. When both are
                        // mapped, a Close beyond the price can set or replace the mark.
                        if (aggregatedTradeValue.Close > maxLast)
                        {
                            if (i > 0)
                            {
                                aggregatedTradeValue.highLow = "High";
                            }
                            maxLast = aggregatedTradeValue.Close.Value;
                        }
                        if (aggregatedTradeValue.Close < minLast)
                        {
                            if (i > 0)
                            {
                                aggregatedTradeValue.highLow = "Low";
                            }
                            minLast = aggregatedTradeValue.Close.Value;
                        }
                    }
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Volume))
                    {
                        // Volume comes from the row's Volume property rather than from Values, and
                        // only when the mapping lists a Volume column.
                        aggregatedTradeValue.volume = intradayParametersTrade.DataSeries[i].Volume;
                    }
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Open))
                    {
                        aggregatedTradeValue.Open = intradayParametersTrade.DataSeries[i].Values[indexOpen];
                    }
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.High))
                    {
                        aggregatedTradeValue.High = intradayParametersTrade.DataSeries[i].Values[indexHigh];
                    }
                    if (intradayParametersTrade.DataSeries.InnerValueMapping.Contains(DataValue.Low))
                    {
                        aggregatedTradeValue.Low = intradayParametersTrade.DataSeries[i].Values[indexLow];
                    }
                    // A row is added only if all its reads succeed. A row that throws is dropped
                    // silently and the loop goes on.
                    tradeSeries.Add(aggregatedTradeValue);
                }
                catch (Exception)
                {
                    
                }
            }
            return tradeSeries;
        }

        /// <summary>
        /// Puts trade, bid and ask rows into one list and sorts it with TradeValuesComparer, so the
        /// three sides are mixed in that comparer's order.
        /// </summary>
        private List<object> CombineAllData(List<AggregatedTradeValue> tradeValues, List<AggregatedTradeValue> askValues, List<AggregatedTradeValue> bidValues, Boolean extendedMode)
        {
            List<object> allValues = new List<object>();
            CombineValues(ref allValues,tradeValues,"Bezahlt",extendedMode);
            CombineValues(ref allValues, bidValues, "Geld", extendedMode);
            CombineValues(ref allValues, askValues, "Brief", extendedMode);

            allValues.Sort(new TradeValuesComparer<Object>());
            return allValues;
        }

        /// <summary>
        /// In extended mode the label decides which columns get the price and volume: "Geld" fills
        /// bid, "Brief" fills ask and any other label fills last. In plain mode the label is
        /// ignored and each row keeps only time, price and volume, so a row no longer shows its
        /// side.
        /// </summary>
        private void CombineValues(ref List<Object> allValues, List<AggregatedTradeValue> tradeValues, String type, Boolean extendedMode)
        {
            if (extendedMode)
            {
                // Each AggregatedTradeValue is read through the TradeValue type, so only time,
                // highLow, last and volume are carried over.
                foreach(TradeValue tv in tradeValues){
                    AllValueExtended aveTrade = new AllValueExtended();
                    aveTrade.time = tv.time;
                    aveTrade.highLow = tv.highLow;
                    if (type.Equals("Geld"))
                    {
                        aveTrade.bid = tv.last;
                        aveTrade.bidVolume = tv.volume;
                    }
                    else if (type.Equals("Brief"))
                    {
                        aveTrade.ask = tv.last;
                        aveTrade.askVolume = tv.volume;
                    }
                    else
                    {
                        aveTrade.last = tv.last;
                        aveTrade.lastVolume = tv.volume;
                    }
                    allValues.Add(aveTrade);
                }
            }
            else
            {
                // The plain rows drop the highLow marks and the OHLC columns.
                foreach (TradeValue tv in tradeValues)
                {
                    AllValue av = new AllValue();
                    av.time = tv.time;
                    av.last = tv.last;
                    av.volume = tv.volume;
                    allValues.Add(av);
                }
            }

        }
        
    }
}
