using System;
using System.Linq;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    /// <summary>
    /// Interface needed for the YieldStructure Service.
    /// </summary>
    /// <remarks>
    /// This interface must be implemented from all classes who want to use myTSDataWeb
    /// for the YieldStructure service.
    /// </remarks>
    public interface IYieldStructureParameter : IParameterBase, IParameter
    {
        /// <summary>
        /// The single date for which the yield curve is requested. It is not a range, unlike the
        /// intraday time window.
        /// </summary>
        DateTime Date { get; set; }

        /// <summary>
        /// Country code that selects which yield curve is requested.
        /// </summary>
        string CountryISO { get; set; }
    }
}
