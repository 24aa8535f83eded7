/*
 * Extends the intraday parameter set with two unvalidated auto-properties, the requested fields
 * text and a key.
 */
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using MarketManager.Data;
using MarketManager.Data.Common;
using Galsato.DataAnalyticsXL.Logging;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    [ComVisible(false)]
    public class IntradayParameterAggregatedSet : IntradayParameterSet, IIntradayAggregatedParameters
    {
        #region Constants

        public static string DefaultOutputFormat = "";

        #endregion Constants

        /// <summary>
        /// Default field selection that combines close bid, close ask and close trade with a
        /// bitwise OR. As a public static field, it can be reassigned process-wide.
        /// </summary>
        public static AggregatedFieldId defaultFieldIds = AggregatedFieldId.CloseBid | AggregatedFieldId.CloseAsk | AggregatedFieldId.CloseTrade;

        public string RequestedFields {
            get;
            set;
        }

        public string Key {
            get;
            set;
        }
    }
}
