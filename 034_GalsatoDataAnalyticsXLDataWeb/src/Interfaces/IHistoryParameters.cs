/*
 * Extends IParameterBase with history request settings: the date range, a TimeUnit with a numeric
 * value, fill and sort flags, output formats for funds and non-funds, and dividend and
 * corporate-action flags.
 */
using System;
using Com = MarketManager.Data.Common;

namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    public interface IHistoryParameters : IParameterBase
    {
        DateTime DateFrom { get; set; }
        DateTime DateTo { get; set; }
        Com.TimeUnit TimeUnit { get; set; }
        long TimeUnitValue { get; set; }
        bool FillData { get; set; }
        bool SortDescending { get; set; }
        string OutputFormatNonFonds { get; set; }
        string OutputFormatFonds { get; set; }
        bool WithDividens { get; set; }
        bool WithCorporateActions { get; set; }
        string AdvancedOptions { get; set; }
    }
}
