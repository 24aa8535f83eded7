/*
 * Groups one timestamp's LME-style price fields into a value struct that mirrors the matching
 * HistoryValues properties, but without settlement.
 */
using System;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
    public struct HistoryValuesLMEComposite
    {
        public DateTime time;
        public double provEvaluation;
        public double interpoClosing;
        public double unofficialBid;
        public double unofficialAsk;
        public double officialBid;
        public double officialAsk;
        public double trade;
    }
}
