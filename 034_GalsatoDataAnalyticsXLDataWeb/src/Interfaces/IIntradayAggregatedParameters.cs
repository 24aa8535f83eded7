/*
 * Hidden from COM; it joins the intraday and base parameter contracts and adds a string Key.
 */
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    [ComVisible(false)]
    public interface IIntradayAggregatedParameters : IIntradayParameters, IParameterBase
    {
        string Key { get; set; }
    }
}
