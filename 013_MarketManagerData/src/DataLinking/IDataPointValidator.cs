/*
 * Decides whether a single data point is valid.
 */
using Raldator.Common.Data;
using MarketManager.Data.Fields;
using System;

namespace MarketManager.Data.DataLinking
{
    public interface IDataPointValidator
    {
        Boolean Validate(IDataPoint dataPoint);
    }
}
