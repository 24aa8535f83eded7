/*
 * A read-only COM contract for one instrument's history between DateFrom and DateTo, returned as
 * an array of IHistoryValues records.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [Guid("527219B4-AF7E-4A25-A20B-E6AC880EA37B")]
    [ComVisible(true)]
    public interface IHistoricData
    {
        bool HasData { get; }
        bool FundsRequested { get; }
        IHistoryValues[] HistoricCandle { get; }
        DateTime DateFrom { get; }
        DateTime DateTo { get; }
        string Instrument { get; }
    }
}
