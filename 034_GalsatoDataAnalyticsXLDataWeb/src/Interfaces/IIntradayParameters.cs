using System;
using System.Linq;

using MarketManager.Data.Common;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    /// <summary>
    /// Interface needed for the intraday tickdata.
    /// </summary>
    /// <remarks>
    /// This interface must be implemented from all classes who want to use myTSDataWeb
    /// for the intraday tickdata service.
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IIntradayParameters : IParameterBase, IParameter
    {
        /// <summary>
        /// Begin date and time.
        /// </summary>
        /// <value>The begin.</value>
        DateTime DateTimeFrom { get; set; }

        /// <summary>
        /// End date and time.
        /// </summary>
        /// <value>The end.</value>
        DateTime DateTimeTo { get; set; }


        /// <summary>
        /// Gets or sets the time unit.
        /// </summary>
        /// <value>The time unit.</value>
        TimeUnit TimeUnit { get; set; }

        /// <summary>
        /// Gets or sets the value of the time unit as minutes.
        /// </summary>
        /// <value>The value of the time unit as minutes..</value>
        long TimeUnitValue { get; set; }

        ///<summary>
        ///Determines the time unit.
        ///</summary>
        ///<param name="minuteAggregation">The minute aggregation.</param>
        void DetermineTimeUnit(long minuteAggregation);

        /// <summary>
        /// Flag if trade data should be extracted or not.
        /// </summary>
        /// <value><c>true</c> if [with trade]; otherwise, <c>false</c>.</value>
        bool WithTrade { get; set; }

        /// <summary>
        /// Flag if bid data should be extracted or not.
        /// </summary>
        /// <value><c>true</c> if [with bid]; otherwise, <c>false</c>.</value>
        bool WithBid { get; set; }

        /// <summary>
        /// Flag if ask data should be extracted or not.
        /// </summary>
        /// <value><c>true</c> if [with ask]; otherwise, <c>false</c>.</value>
        bool WithAsk { get; set; }


        /// <summary>
        /// Gets or sets the output format of trade fields.
        /// </summary>
        /// <value>The output format trade.</value>
        string OutputFormatTrade { get; set; }

        /// <summary>
        /// Gets or sets the output format of bid fields.
        /// </summary>
        /// <value>The output format bid.</value>
        string OutputFormatBid { get; set; }

        /// <summary>
        /// Gets or sets the output format of ask fields.
        /// </summary>
        /// <value>The output format ask.</value>
        string OutputFormatAsk { get; set; }

        /// <summary>
        /// Read-only, unlike the trade, bid and ask flags beside it, so callers cannot select tick
        /// data directly. Implementers must supply its value themselves.
        /// </summary>
        bool IsTickData
        { get; }

        /// <summary>
        /// Free-form string with no format enforced by this interface. Implementers decide how it
        /// is parsed and what an empty or null value means.
        /// </summary>
        string AdvancedOptions
        { get; set; }
    }
}
