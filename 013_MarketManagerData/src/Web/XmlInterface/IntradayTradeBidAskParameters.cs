/*
 * Trade, bid and ask intraday parameters that can queue the series fill on the UI thread. Unlike
 * IntradayParameters, it has no additional-parameters helper, so block counting and block creation
 * stay with the base class. Sub-requests copy the authentication, its type and the locales from
 * the parent request.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.CrossRates;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Common;
using GevaData = Raldator.Common.Data;

namespace MarketManager.Data.Web.XmlInterface
{
    public class IntradayTradeBidAskParameters : IntradayTradeBidAskParametersBase
    {
        private delegate void FillDataSeriesDelegate(GevaData.IDataSeries dataSeries, Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled);

        private bool fillDataSeriesSync;
        private FillDataSeriesDelegate fillDataSeriesDelegate;

        public IntradayTradeBidAskParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, int aggregateCount, GevaData.IDataSeries tradeDataSeries, GevaData.IDataSeries bidDataSeries, GevaData.IDataSeries askDataSeries, bool fillDataSeriesSync)
            : base(id, instrument, secType, startDateTime, endDateTime, aggregateCount, tradeDataSeries, bidDataSeries, askDataSeries)
        {
            this.fillDataSeriesSync = fillDataSeriesSync;
            // Bound to the base method, so the delegate never calls back into the override below.
            this.fillDataSeriesDelegate = base.FillDataSeriesInternal;
        }

        internal bool FillDataSeriesSync
        {
            get
            {
                return fillDataSeriesSync;
            }
        }

        /// <summary>
        /// Sets the inherited inserted and received counters to the same value.
        /// </summary>
        internal void SetInsertedAndReceivedCount(int value)
        {
            insertedCount = receivedCount = value;
        }

        protected override void FillDataSeriesInternal(GevaData.IDataSeries dataSeries,
            Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled)
        {
            // With fillDataSeriesSync set and a UI helper present, the fill is queued and runs
            // later; otherwise it runs inline on the current thread.
            if (fillDataSeriesSync && UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(fillDataSeriesDelegate, new object[] { dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled });
            else
                fillDataSeriesDelegate.Invoke(dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled);
        }

        protected override XmlInterfaceRequestBase<T> CreateSubRequest<T>(XmlInterfaceRequestBase<T>.XmlInterfaceSucceededCallbackDelegate succeededCallback,
            XmlInterfaceRequestBase<T>.XmlInterfaceFailedCallbackDelegate failedCallback, T userData)
        {
            return new XmlInterfaceRequest<T>(succeededCallback, failedCallback, userData) { Authentication = Request.Authentication, AuthenticationType = Request.AuthenticationType, Locales = Request.Locales };
        }

        public override IntradayParametersBase Clone()
        {
            // The inherited dataSeries field is passed as the trade series, next to the bid and
            // ask series, so the clone fills the same three series objects.
            return new IntradayTradeBidAskParameters(Id, Instrument, secType, startDateTime, endDateTime, aggregateCount, dataSeries, BidDataSeries, AskDataSeries, fillDataSeriesSync);
        }
    }
}
