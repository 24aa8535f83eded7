/*
 * Calculator on the shared interpolation base whose interpolate and extend overrides both throw
 * NotSupportedException, so calling TryInterpolate within range, or TryExtend, on it raises that
 * exception instead of returning false.
 */
using System;
using System.Collections.Generic;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Chaining.Interpolation
{
    /// <summary>
    ///  Interpolating with Lagrange calculator
    /// </summary>
    internal class LagrangeInterpolationCalculator : InterpolationCalculator
    {
        #region Init

        internal protected LagrangeInterpolationCalculator(IDataSeries series, IDictionary<DateTime, IDataPoint> basePoints) :
            base(series, basePoints)
        { }

        #endregion Init

        protected override IDataPoint Interpolate(DateTime timeStamp)
        {
            throw new NotSupportedException();
        }

        protected override IDataPoint Extend(DateTime timeStamp, bool extendAsLowerTimeStamp)
        {
            throw new NotSupportedException();
        }
    }
}
