/*
 * Holds the per-request data that HistFieldProvider keeps alongside each parameter block, so its
 * callbacks can map results back to an instrument and field.
 */
using System;
namespace MarketManager.Data.Fields
{
    internal class HistoricFieldProvider
    {
        public struct HistoricRequest
        {
            public readonly string FieldId;
            public readonly DateTime Date;
            public readonly string Instrument;
            public readonly bool WithDividens;
            public readonly bool WithFactors;

            public HistoricRequest(string fieldId, DateTime date, string instrument)
            {
                FieldId = fieldId;
                Date = date;
                Instrument = instrument;
                // The field id is parsed once here; the two flags record whether its mode has the
                // Dividends and Factors bits set.
                PerformanceParameter performanceParameter = new PerformanceParameter(fieldId);
                WithDividens = ((performanceParameter.Mode & PerfMode.Dividends) == PerfMode.Dividends);
                WithFactors = ((performanceParameter.Mode & PerfMode.Factors) == PerfMode.Factors);
            }
        }
    }
}
