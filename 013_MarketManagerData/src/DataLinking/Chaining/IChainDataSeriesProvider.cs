/*
 * Supplies the data series for a chain: extrapolation and interpolation modes, a write-only filter
 * returning a DataPointFilterAction per Field, series requested by field id, lookup of a field by
 * instrument and id, and a recap event.
 */
using Raldator.Common.Data;
using MarketManager.Data.DataLinking.Chaining.Interpolation;
using MarketManager.Data.Fields;
using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    public interface IChainDataSeriesProvider : IDisposable
    {
        IDataSeries ManagedDataSeries { get; }

        ExtrapolationType ExtrapolationType { get; set; }

        InterpolationType InterpolationType { get; set; }

        Func<Field, DataPointFilterAction> FilterFunction { set; }

        event EventHandler RecapReceived;

        IDataSeries Request(String fieldId);

        Boolean TryGetField(String instrument,
            String fieldId,
            out Field field);
    }
}
