/*
 * Linear implementation of the interpolation calculator. Interpolate draws a line between the two
 * base points that enclose the time stamp, while Extend continues the line through the two nearest
 * base points on one side. Both map time stamps to x-values with GetXValues, then fill open, high,
 * low and close for each mapped column and set indicator columns to zero.
 */
using System;
using Raldator.Common.Data;
using System.Collections.Generic;

namespace MarketManager.Data.DataLinking.Chaining.Interpolation
{
    /// <summary>
    /// Interpoltor for linear interpolation
    /// </summary>
    internal class LinearInterpolationCalculator : InterpolationCalculator
    {

        #region Init

        internal protected LinearInterpolationCalculator(IDataSeries series, IDictionary<DateTime, IDataPoint> basePoints) :
            base(series, basePoints)
        { }

        #endregion Init

        /// <summary>
        /// Interpoliert einen Punkt nach dem linearen Verfahren
        /// </summary>
        protected override IDataPoint Interpolate(DateTime timeStamp)
        {
            IDataPoint interpolatedPoint = null;
            IDataPoint dataPoint1;
            IDataPoint dataPoint2;
            if (FindFramePoints(timeStamp, out dataPoint1, out dataPoint2))
            {
                long xValGiven1, xValCurrent, xValGiven2;
                GetXValues(timeStamp, dataPoint1.TimeStamp, dataPoint2.TimeStamp, out xValCurrent, out xValGiven1, out xValGiven2);
                // A target whose x-value equals the after point's gets no point. This happens for
                // a time stamp on the last base point, or in a category series when no category
                // stamp follows it up to the after point; the result is then null.
                if(xValCurrent < xValGiven2)
                {
                    interpolatedPoint = CreateDataPoint(timeStamp);
                    CalculateDataPointValues(interpolatedPoint, dataPoint1, dataPoint2, xValGiven1, xValGiven2, xValCurrent);
                }
            }
            return interpolatedPoint;
        }

        protected override IDataPoint Extend(DateTime timeStamp, bool extendAsLowerTimeStamp)
        {
            IDataPoint interpolatedPoint = null;
            IDataPoint dataPoint1;
            IDataPoint dataPoint2;
            if (FindDataPointsToExtend(timeStamp, extendAsLowerTimeStamp, out dataPoint1, out dataPoint2))
            {
                long xValGiven1, xValGiven2, xValCurrent;
                bool ok;
                // For lower extension the target takes the before slot (x 0 in category series)
                // and must lie left of the near point. For upper extension the far point takes
                // that slot, and the target must lie right of the near point.
                if (extendAsLowerTimeStamp)
                {
                    GetXValues(dataPoint1.TimeStamp, timeStamp, dataPoint2.TimeStamp, out xValGiven1, out xValCurrent, out xValGiven2);
                    ok = xValCurrent < xValGiven1;
                }
                else
                {
                    GetXValues(dataPoint1.TimeStamp, dataPoint2.TimeStamp, timeStamp, out xValGiven1, out xValGiven2, out xValCurrent);
                    ok = xValCurrent > xValGiven1;
                }

                if (ok)
                {
                    interpolatedPoint = CreateDataPoint(timeStamp);
                    CalculateDataPointValues(interpolatedPoint, dataPoint1, dataPoint2, xValGiven1, xValGiven2, xValCurrent);
                }
            }
            return interpolatedPoint;
        }

        protected void CalculateDataPointValues(IDataPoint dataPoint, IDataPoint givenDataPoint1, IDataPoint givenDataPoint2,
                                long xValGiven1, long xValGiven2, long xValCurrent)
        {
            // Indicator columns are zeroed, and value kinds other than open, high, low and close
            // keep the value from CreateDataPoint.
            foreach (var item in dataSeries.InnerValueMapping)
            {
                switch (item.Key)
                {
                    case DataValue.Open:
                    case DataValue.High:
                    case DataValue.Low:
                    case DataValue.Close:
                        var y1 = givenDataPoint1[item.Value];
                        var y2 = givenDataPoint2[item.Value];
                        var v = LinearValue(xValCurrent, xValGiven1, y1, xValGiven2, y2);
                        // A null result leaves the slot at its initial zero.
                        if (v.HasValue)
                        {
                            dataPoint.Values[item.Value] = v.Value;
                        }
                        break;

                    case DataValue.Indicator:
                        dataPoint.Values[item.Value] = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the endpoint value when x hits x1 or x2, and null when x1 equals x2 or an
        /// endpoint is NaN. Otherwise it evaluates the line, also outside the range from x1 to x2.
        /// For example, with x1 0, y1 10, x2 4 and y2 30 the slope is 5, so x 1 gives 15 and x 6
        /// gives 40.
        /// </summary>
        protected double? LinearValue(long x, long x1, double y1, long x2, double y2)
        {
            double? result = null;
            if (x == x1)
            {
                result = y1;
            }
            else if (x == x2)
            {
                result = y2;
            }
            else if (x1 != x2 && !double.IsNaN(y1) && !double.IsNaN(y2))
            {
                var m = (y2 - y1) / ((double)(x2 - x1));
                result = ((x - x1) * m) + y1;
            }
            return result;
        }
    }
}
