/*
 * Intraday time-series parameters that can fill their data series on the UI thread, add extra
 * request blocks for cross-rate and spread instruments, and serve candles from test data. The
 * constructor picks a helper from the instrument: CrossRateIntradayHelper, SpreadIntradayHelper,
 * or none. While the request is built, CreateAdditionalParameters adds the helper's blocks to the
 * same request, and CreateRequestedBlock skips the normal block when the helper covers the whole
 * request. RequestBlockCount counts blocks by the same rule, so these members must stay in step.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.CrossRates;
using MarketManager.Data.Web.Spread;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Common;
using GevaData = Raldator.Common.Data;

namespace MarketManager.Data.Web.XmlInterface
{
    public class IntradayParameters : IntradayParametersBase
    {
        /// <summary>
        /// Matches the base FillDataSeriesInternal signature, so the base method can be queued on
        /// the UI thread with BeginInvoke.
        /// </summary>
        private delegate void FillDataSeriesDelegate(GevaData.IDataSeries dataSeries, Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled);

        private bool fillDataSeriesSync;
        private FillDataSeriesDelegate fillDataSeriesDelegate;

        private IAdditionalParametersHelper additionalParametersHelper = null;

        public IntradayParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues,
            bool ignoreCount, bool ignoreTradeIdentifier, int aggregateCount, GevaData.IDataSeries dataSeries, TickType tickType, bool fillDataSeriesSync)
            : base(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, ignoreTradeIdentifier, aggregateCount, dataSeries, tickType)
        {
            this.fillDataSeriesSync = fillDataSeriesSync;
            // Binds the base implementation and not the override, so calling the delegate never
            // re-enters this class's FillDataSeriesInternal.
            this.fillDataSeriesDelegate = base.FillDataSeriesInternal;

            // Runs after base construction, so Instrument is already set when the helper is
            // chosen.
            SetAdditionParametersHelper();
        }

        /// <summary>
        /// Passes true for ignoreTradeIdentifier.
        /// </summary>
        public IntradayParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues,
            bool ignoreCount, int aggregateCount, GevaData.IDataSeries dataSeries, TickType tickType, bool fillDataSeriesSync)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, true, aggregateCount, dataSeries, tickType, fillDataSeriesSync)
        {
        }

        /// <summary>
        /// Passes 0 for aggregateCount and, through the overload above, true for
        /// ignoreTradeIdentifier.
        /// </summary>
        public IntradayParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues,
            bool ignoreCount, GevaData.IDataSeries dataSeries, TickType tickType, bool fillDataSeriesSync)
            : this(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, 0, dataSeries, tickType, fillDataSeriesSync)
        {
        }

        internal bool FillDataSeriesSync
        {
            get
            {
                return fillDataSeriesSync;
            }
        }

        public override int RequestBlockCount
        {
            get
            {
                // Example: a helper reporting 2 requests that is not complete adds the base count,
                // so a base count of 1 gives 3; a complete helper gives 2.
                if (additionalParametersHelper != null)
                    return additionalParametersHelper.RequestCount + (additionalParametersHelper.IsCompleteAdditionalRequest ? 0 : base.RequestBlockCount);
                else
                    return base.RequestBlockCount;
            }
        }

        internal void SetInsertedAndReceivedCount(int value)
        {
            // Sets the inherited inserted and received counters to the same value;
            // AdditionalParametersHelper.SetInsertedAndReceivedCount calls this.
            insertedCount = receivedCount = value;
        }

        protected override void FillDataSeriesInternal(GevaData.IDataSeries dataSeries,
            Timeseries timeSeries, bool ignoreCount, bool ignoreTradeIdentifier, bool callDataSeriesFilled)
        {
            // The fill is queued only when sync filling was requested and a UI helper exists; the
            // queued call returns before the series is filled. Otherwise the base fill runs
            // inline.
            if (fillDataSeriesSync && UiThreadHelper.HasInstance)
                UiThreadHelper.Instance.BeginInvoke(fillDataSeriesDelegate, new object[] { dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled });
            else
                fillDataSeriesDelegate.Invoke(dataSeries, timeSeries, ignoreCount, ignoreTradeIdentifier, callDataSeriesFilled);
        }

        protected override XmlInterfaceRequestBase<T> CreateSubRequest<T>(XmlInterfaceRequestBase<T>.XmlInterfaceSucceededCallbackDelegate succeededCallback,
            XmlInterfaceRequestBase<T>.XmlInterfaceFailedCallbackDelegate failedCallback, T userData)
        {
            // Sub-requests copy the authentication, its type and the locales from the parent
            // request, so extra blocks go out with the same credentials.
            return new XmlInterfaceRequest<T>(succeededCallback, failedCallback, userData) { Authentication = Request.Authentication, AuthenticationType = Request.AuthenticationType, Locales = Request.Locales };
        }

        protected override int CreateAdditionalParameters (IXmlInterfaceRequestBase request)
        {
            // Returns 0 when there is no helper or the helper returns null.
            int requestBlockCount = 0;

            if (additionalParametersHelper != null)
            {
                var parametersArray = additionalParametersHelper.GetParameters(request, Id);
                if (parametersArray != null)
                {
                    foreach (RequestParametersBase parameters in parametersArray)
                    {
                        // Each block is kept with these parameters and also added to the request,
                        // and its own RequestBlockCount adds to the total.
                        AddParameters(parameters);
                        request.Add(parameters);
                        requestBlockCount += parameters.RequestBlockCount;
                    }
                }
            }

            return requestBlockCount;
        }

        private void SetAdditionParametersHelper()
        {
            if (CrossRateUtils.IsCrossRateInstrument(Instrument))
            {
                additionalParametersHelper = new CrossRateIntradayHelper(this);
            }
            else if (SpreadUtils.IsSpreadInstrument(Instrument))
            {
                additionalParametersHelper = new SpreadIntradayHelper(this);
            }
            else
                additionalParametersHelper = null;
        }

        protected override void CreateRequestedBlock(string instrument, SecType secType)
        {
            // A complete additional request means the helper's blocks replace the normal one, so
            // only completion is registered here.
            if (additionalParametersHelper != null && additionalParametersHelper.IsCompleteAdditionalRequest)
            {
                Request.RegisterCreateRequestBlockCompleted(this);
            }
            else if (TestDataFieldProvider.IsTestDataInstrument(Instrument))
            {
                dataSeries.BeginUpdate();

                // Test candles are built backwards from endDateTime, one aggregation step each,
                // until startDateTime is reached or the provider has no more. Example with
                // one-hour steps from 10:00 to 12:00: candles at 12:00 and 11:00; 10:00 is left
                // out because the loop needs dateTime after startDateTime. The do-while adds one
                // candle even when the end is not after the start.
                DateTime dateTime = endDateTime;
                do
                {
                    double[] values;
                    ulong tradeIdentifier;
                    if (!TestDataFieldProvider.GetCandle(Instrument, dataSeries.InnerValueMapping, out values, out tradeIdentifier))
                        break;
                    dataSeries.Add(dateTime, values, tradeIdentifier);
                    dateTime = aggregation.SubtractFrom(dateTime);
                }
                while (dateTime > startDateTime);

                // EndUpdate and the completion registration run even when no candle was added.
                dataSeries.EndUpdate();
                Request.RegisterCreateRequestBlockCompleted(this);
            }
            else
                base.CreateRequestedBlock(instrument, secType);
        }

        /// <summary>
        /// The clone passes ignoreCount, ignoreTradeIdentifier and aggregateCount as they were given.
        /// </summary>
        public override IntradayParametersBase Clone()
        {
            // The clone gets the same dataSeries object, and its constructor picks the helper
            // again from the instrument.
            return new IntradayParameters(Id, Instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, ignoreTradeIdentifier, aggregateCount, dataSeries, tickType, fillDataSeriesSync);
        }
    }
}
