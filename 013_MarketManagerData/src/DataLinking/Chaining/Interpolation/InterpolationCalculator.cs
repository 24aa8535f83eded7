/*
 * Base for calculators that create data points between or beyond the base points of a data series.
 * GetCalculator picks the implementation, and the constructor keeps the base points sorted by time
 * stamp. TryInterpolate and TryExtend hand off to the subclass overrides, which use the shared
 * helpers to find neighbouring base points and to map time stamps to x-values. For category-value
 * series the x-axis counts category time stamps instead of ticks.
 */
using System;
using System.Linq;
using MarketManager.Core;
using Raldator.Common.Data;
using System.Collections.Generic;

namespace MarketManager.Data.DataLinking.Chaining.Interpolation
{
    internal abstract class InterpolationCalculator
    {
        protected IDataSeries dataSeries;
        /// <summary>
        /// Sorted ascending by time stamp; the binary search and the neighbour selection rely on
        /// that order.
        /// </summary>
        protected SortedDictionary<DateTime, IDataPoint> basePoints;

        protected abstract IDataPoint Interpolate(DateTime timeStamp);
        protected abstract IDataPoint Extend(DateTime timeStamp, bool extendAsLowerTimeStamp);

        #region Init

        protected InterpolationCalculator(IDataSeries series, IDictionary<DateTime, IDataPoint> basePoints)
        {
            this.dataSeries = series;
            this.basePoints = GetSortedBasePoints(basePoints);
        }

        #endregion Init

        #region Create calculator

        /// <summary>
        /// Spline yields the spline calculator; every other type falls back to linear.
        /// </summary>
        public static InterpolationCalculator GetCalculator(InterpolationType interpolationType, IDataSeries series, IDictionary<DateTime, IDataPoint> basePoints)

        {
            switch (interpolationType)
            {
                case InterpolationType.Spline:
                    return new SplineInterpolationCalculator(series, basePoints);

                default:
                    return new LinearInterpolationCalculator(series, basePoints);
            }
        }

        #endregion Create calculator

        #region Interpolate/extend methods

        /// <summary>
        /// Only time stamps from the first to the last base point are interpolated, and at least
        /// two base points are needed; otherwise, or when the subclass returns null, the result is
        /// false.
        /// </summary>
        internal bool TryInterpolate(DateTime timeStamp, out IDataPoint dataPoint)
        {
            dataPoint = null;
            if (!IsExtrapolation(timeStamp))
            {
                dataPoint = Interpolate(timeStamp);
            }
            return dataPoint != null;
        }

        /// <summary>
        /// Unlike TryInterpolate there is no range check here; the subclass decides whether the
        /// time stamp can be extended.
        /// </summary>
        internal bool TryExtend(DateTime timeStamp, bool extendAsLowerTimeStamp, out IDataPoint dataPoint)
        {
            dataPoint = null;
            dataPoint = Extend(timeStamp, extendAsLowerTimeStamp);
            return dataPoint != null;
        }

        private bool IsExtrapolation(DateTime timeStamp)
        {
            var dates = basePoints.Keys.ToList();
            dates.Sort();
            return basePoints.Count <= 1 || dates[0] > timeStamp || dates[basePoints.Count() - 1] < timeStamp;
        }

        #endregion Interpolate/extend methods

        protected IDataPoint CreateDataPoint(DateTime timeStamp, double[] initValues = null)
        {
            // Initial values are cloned so the caller's array is not changed; without them every
            // slot starts at zero.
            double[] values = initValues != null ? (double[])initValues.Clone() : new double[dataSeries.InnerValueMapping.Count];

            return new DataPoint(timeStamp, values, 0);
        }

        private static SortedDictionary<DateTime, IDataPoint> GetSortedBasePoints(IDictionary<DateTime, IDataPoint> basePoints)
        {
            // A passed SortedDictionary is used as is, without a copy; any other dictionary is
            // copied into a sorted one.
            SortedDictionary<DateTime, IDataPoint> sortedBasePoints = basePoints as SortedDictionary<DateTime, IDataPoint>;
            if (sortedBasePoints == null)
            {
                sortedBasePoints = new SortedDictionary<DateTime, IDataPoint>(basePoints);
            }
            return sortedBasePoints;
        }

        /// <summary>
        /// Sucht die Punkte, die den gewünschten Zeitpunkt aufspannen
        /// </summary>
        protected bool FindFramePoints(DateTime timeStamp, out IDataPoint dataPointBefore, out IDataPoint dataPointAfter)
        {
            dataPointBefore = dataPointAfter = null;

            DateTime[] timeStampArray = basePoints.Keys.ToArray();

            int rightIndex = timeStampArray.Length - 1;
            int leftIndex = 0;
            int middleIndex = 0;

            // Binary search down to adjacent keys enclosing the time stamp. For keys t0<t1<t2<t3
            // and a time between t1 and t2: middle 1 is not greater, so left becomes 1; middle 2
            // is greater, so right becomes 2. It needs at least two keys.
            while (((rightIndex - leftIndex) > 1))
            {
                middleIndex = (rightIndex + leftIndex) / 2;
                if (timeStampArray[middleIndex] > timeStamp)
                {
                    rightIndex = middleIndex;
                }
                else
                {
                    leftIndex = middleIndex;
                }
            }

            dataPointBefore = basePoints[timeStampArray[leftIndex]];
            dataPointAfter = basePoints[timeStampArray[rightIndex]];
            return (dataPointBefore != null) && (dataPointAfter != null);
        }

        /// <summary>
        /// Sucht die zwei nächsten Punkte zu dem Zeitpunkt, an dem extrapoliert werden soll
        /// </summary>
        protected bool FindDataPointsToExtend(DateTime timeStamp, bool extendAsLowerTimeStamp, out IDataPoint dataPointNear, out IDataPoint dataPointFar)
        {
            var result = false;
            dataPointNear = dataPointFar = null;
            // Lower extension takes the keys after the time stamp in ascending order, and upper
            // extension the keys before it in descending order, so index 0 is the nearest point.
            // Fewer than two candidates give false.
            DateTime[] timeStampArray =
                extendAsLowerTimeStamp ?
                basePoints.Keys.Where(t => t > timeStamp).ToArray() :
                basePoints.Keys.Where(t => t < timeStamp).Reverse().ToArray();

            if (timeStampArray.Length >= 2)
            {
                dataPointNear = basePoints[timeStampArray[0]];
                dataPointFar = basePoints[timeStampArray[1]];
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Bestimmt die x-Koordinaten der Daten- und Interpolationspunkte
        /// </summary>
        protected void GetXValues(DateTime timeStampMiddle, DateTime timeStampBefore, DateTime timeStampAfter, out long xValMiddle, out long xValBefore, out long xValAfter)
        {
            xValBefore = 0;
            // For category-value series, before is 0, middle counts category stamps in (before,
            // middle], and after adds those in (middle, after]. For example, stamps c1..c5 with
            // before c1, middle c3 and after c5 give 0, 2 and 4.
            if (dataSeries.DataSeriesBaseType == DataSeriesBaseType.CategoryValues)
            {
                xValMiddle = GetXValuesAfterForCategoryValues(timeStampBefore, xValBefore, timeStampMiddle);
                xValAfter = GetXValuesAfterForCategoryValues(timeStampMiddle, xValMiddle, timeStampAfter);
            }
            else
            {
                xValBefore = timeStampBefore.Ticks;
                xValMiddle = timeStampMiddle.Ticks;
                xValAfter = timeStampAfter.Ticks;
            }
        }

        protected long GetXValuesAfterForCategoryValues(DateTime timeStamp, long startIndex, DateTime timeStampAfter)
        {
            long calcXVal = startIndex;
            // Sorting lets the loop stop at the first stamp at or past timeStampAfter.
            foreach (DateTime catValTimeStamp in dataSeries.CategoryValues.DateTimeValues.OrderBy(x => x))
            {
                if (catValTimeStamp > timeStamp && (catValTimeStamp <= timeStampAfter))
                {
                    calcXVal++;
                }
                if (catValTimeStamp >= timeStampAfter)
                {
                    break;
                }
            }
            return calcXVal;
        }
    }
}
