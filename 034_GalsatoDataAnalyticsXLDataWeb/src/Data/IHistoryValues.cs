/*
 * The COM contract HistoryValues implements: one dated record with bar fields, fund fields (issue,
 * redemption), a count, and LME-style evaluation, bid, ask, settlement and trade fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    [Guid("521D114C-D8C8-4042-BB30-C0E88807A3C9")]
    [ComVisible(true)]
    public interface IHistoryValues
    {
        DateTime time { get; set; }
        double open { get; set; }
        double high { get; set; }
        double low { get; set; }
        double close { get; set; }
        double volume { get; set; }

        double redemption { get; set; }
        double issue { get; set; }
        int count { get; set; }

        /// <summary>
        /// GetHistoryValue(LMEFieldId) reads these; its Final_Evaluation flag maps to
        /// interpoClosing.
        /// </summary>
        double provEvaluation { get; set; }
        double interpoClosing { get; set; }
        double unofficialBid { get; set; }
        double unofficialAsk { get; set; }
        double officialBid { get; set; }
        double officialAsk { get; set; }
        double settlement { get; set; }
        double trade { get; set; }
    }
}
