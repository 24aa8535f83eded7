/*
 * Extends the intraday request parameters with a requested-field-ids string and the aggregated
 * view settings. Both are fixed at construction and exposed read-only.
 */
using System;
using Raldator.Common.Data;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Logging;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    public class IntradayAggregatedParameters : IntradayParameters
    {
        private string requestedFieldIds;
        private IntradayParameterAggregatedSet viewparams;

        /// <summary>
        /// Passes every argument through to the base constructor except the two extras, and
        /// supplies a fixed 0 for the base parameter that follows ignoreCount.
        /// </summary>
        public IntradayAggregatedParameters(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, Period aggregation, TimeSeriesValues timeSeriesValues, bool ignoreCount, IDataSeries dataSeries, TickType tickType, bool fillDataSeriesSync, string requestedFieldIds, IntradayParameterAggregatedSet viewparams)
            : base(id, instrument, secType, startDateTime, endDateTime, aggregation, timeSeriesValues, ignoreCount, 0, dataSeries, tickType, fillDataSeriesSync)
        {
            this.requestedFieldIds = requestedFieldIds;
            this.viewparams = viewparams;
        }

        public IntradayParameterAggregatedSet Viewparams 
        {    
            get 
            { 
                return this.viewparams; 
            } 
        }

        public string RequestedFieldIds
        {
            get
            {
                return this.requestedFieldIds;
            }
        }

        public const string ID_DELIMITER = "~";
    }
}
