/*
 * Fits a natural cubic spline through the base points and uses it to produce values at other time
 * stamps. The constructor runs Init, which computes the spline's second-derivative factors for
 * each base point and stores them in splineBaseValues. Interpolate and Extend later read those
 * factors. The end points keep factors of zero. The forward pass and the back substitution solve
 * the tridiagonal system one value slot at a time, skipping volume. Interpolated points get a
 * volume of zero.
 */
using Raldator.Common.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.DataLinking.Chaining.Interpolation
{
  internal class SplineInterpolationCalculator : InterpolationCalculator
  {
    /// <summary>
    /// Maps each base point's time stamp to one factor per value slot; it is filled completely
    /// before any Interpolate or Extend call.
    /// </summary>
    private Dictionary<DateTime, double[]> splineBaseValues;

    protected internal SplineInterpolationCalculator(IDataSeries series, IDictionary<DateTime, IDataPoint> basePoints)
      : base(series, basePoints)
    {
      splineBaseValues = new Dictionary<DateTime, double[]>();
      Init();
    }

    private void Init()
    {
      // With no base points, the dictionary stays empty, and Interpolate and Extend return null
      // because the lookups fail.
      if (basePoints.Count > 0)
      {
        // Init list of calculation values.
        int lastIndex = basePoints.Count - 1;
        var basePointArray = basePoints.ToArray();
        var calculationValues = new List<double[]>(basePoints.Count);

        var firstPoint = basePointArray[0];
        // A zero at both ends gives the natural spline boundary; calculationValues starts with a
        // zero row so that index - 1 is valid for the first interior point.
        splineBaseValues[firstPoint.Key] = GetDataPointValues(firstPoint.Value, 0);
        calculationValues.Add(GetDataPointValues(firstPoint.Value, 0));

        var lastPoint = basePointArray[lastIndex];
        splineBaseValues[lastPoint.Key] = GetDataPointValues(lastPoint.Value, 0);

        // Calculate spline values excluding first and last points.
        for (int index = 1; index < lastIndex; index++)
        {
          SplineCalculationFirstRun(basePointArray, calculationValues, index);
        }

        // Back substitution runs from the last interior point down to index 0. The factor of the
        // first point is recomputed as 0 * next + 0 and stays zero.
        for (int index = lastIndex - 1; index >= 0; index--)
        {
          SplineCalculationSecondRun(basePointArray, calculationValues, index);
        }
      }
    }

    private void SplineCalculationFirstRun(KeyValuePair<DateTime, IDataPoint>[] basePointArray, List<double[]> calculationValues, int index)
    {
      var prevPoint = basePointArray[index - 1];
      var currentPoint = basePointArray[index];
      var nextPoint = basePointArray[index + 1];

      long x_current, x_prev, x_next;
      GetXValues(currentPoint.Key, prevPoint.Key, nextPoint.Key, out x_current, out x_prev, out x_next);

      // sigma is the relative position of the current point between its neighbours; for example, x
      // values 0, 4 and 10 give 0.4.
      double sigma = ((double)x_current - (double)x_prev) / ((double)x_next - (double)x_prev);
      // Both arrays start as copies of the point's values. The volume slots keep those copies,
      // because the loop skips them.
      double[] v = GetDataPointValues(currentPoint.Value, null);
      double[] splineValues = GetDataPointValues(currentPoint.Value, null);
      double[] u = calculationValues[index - 1];
      double[] prevSplineValues = splineBaseValues[prevPoint.Key];

      foreach (var item in dataSeries.InnerValueMapping)
      {
        if (item.Key == DataValue.Volume)
        {
          continue;
        }

        int valueIndex = item.Value;

        // Pivot of the tridiagonal elimination; prevSplineValues holds the previous point's factor.
        double cDividend = sigma * prevSplineValues[valueIndex] + 2;
        splineValues[valueIndex] = (sigma - 1.0) / cDividend;

        double d1dy2 = DeltaYDivideByDeltaX(x_current, currentPoint.Value.Values[valueIndex], x_next, nextPoint.Value.Values[valueIndex]) -
          DeltaYDivideByDeltaX(x_prev, prevPoint.Value.Values[valueIndex], x_current, currentPoint.Value.Values[valueIndex]);
        // The forward elimination term: six times the change in slope over the width of both
        // intervals, minus sigma times the previous term, scaled by the pivot.
        d1dy2 = (6 * d1dy2 / ((double)x_next - (double)x_prev) - sigma * u[valueIndex]) / cDividend;
        v[valueIndex] = d1dy2;
      }

      splineBaseValues[currentPoint.Key] = splineValues;
      calculationValues.Add(v);
    }

    private double DeltaYDivideByDeltaX(long x1, double y1, long x2, double y2)
    {
      return (y2 - y1) / ((double)x2 - (double)x1);
    }

    private void SplineCalculationSecondRun(KeyValuePair<DateTime, IDataPoint>[] basePointArray, List<double[]> calculationValues, int index)
    {
      var currentPoint = basePointArray[index];
      var nextPoint = basePointArray[index + 1];
      double[] v = calculationValues[index];
      double[] splineValues1 = splineBaseValues[currentPoint.Key];
      double[] splineValues2 = splineBaseValues[nextPoint.Key];

      foreach (var item in dataSeries.InnerValueMapping)
      {
        if (item.Key == DataValue.Volume)
        {
          continue;
        }

        int valueIndex = item.Value;

        splineValues1[valueIndex] = splineValues1[valueIndex] * splineValues2[valueIndex] + v[valueIndex];
      }

      splineBaseValues[currentPoint.Key] = splineValues1;
    }

    protected override IDataPoint Interpolate(DateTime timeStamp)
    {
      IDataPoint result = null;

      double[] splineValues1;
      double[] splineValues2;
      IDataPoint prevPoint;
      IDataPoint nextPoint;

      if (FindFramePoints(timeStamp, out prevPoint, out nextPoint) &&
        splineBaseValues.TryGetValue(prevPoint.TimeStamp, out splineValues1) &&
        splineBaseValues.TryGetValue(nextPoint.TimeStamp, out splineValues2))
      {
        long x_current, x_prev, x_next;
        // Compared with the call in SplineCalculationFirstRun, the last two outs are swapped, so
        // x_next takes prevPoint's position and x_prev takes nextPoint's. This makes denominator
        // the interval width.
        GetXValues(timeStamp, prevPoint.TimeStamp, nextPoint.TimeStamp, out x_current, out x_next, out x_prev);
        double denominator = x_prev - x_next;
        if (denominator != 0)
        {
          // p weights the previous point and 1 - p weights the next one. For example, prev 0, next
          // 10, target 4: p = 0.6, p2 = 0.4, a1 = 100, a2 = -6.4, b2 = -5.6.
          double p = ((double)x_prev - (double)x_current) / denominator;
          if (p <= 1 && p >= 0)
          {
            result = CreateDataPoint(timeStamp, null);
            double a1 = Math.Pow(denominator, 2);
            var p2 = 1-p;
            double a2 = (Math.Pow(p, 3) - p) * a1 / 6;
            double b2 = (Math.Pow(p2, 3) - p2) * a1 / 6;
            CalculateDataPointSplineValues(result, prevPoint, nextPoint, splineValues1, splineValues2, p, p2, a2, b2);
          }
          else
          {
            // When the target lies outside the frame, the raw values of a base point are copied
            // instead of evaluating the spline.
            result = CreateDataPoint(timeStamp, p > 1 ? GetDataPointValues(basePoints.First().Value) : GetDataPointValues(basePoints.Last().Value));
          }
        }
      }

      return result;
    }

    protected override IDataPoint Extend(DateTime timeStamp, bool extendAsLowerTimeStamp)
    {
      IDataPoint result = null;

      double[] splineValues1;
      double[] splineValues2;
      IDataPoint givenPoint1;
      IDataPoint givenPoint2;

      if (FindDataPointsToExtend(timeStamp, extendAsLowerTimeStamp, out givenPoint1, out givenPoint2) &&
        splineBaseValues.TryGetValue(givenPoint1.TimeStamp, out splineValues1) &&
        splineBaseValues.TryGetValue(givenPoint2.TimeStamp, out splineValues2))
      {
        long x_current, x_prev, x_next;
        bool validRange;
        double denominator;
        // The x binding differs by direction, but in both branches denominator is the second given
        // point's x minus the target's. The target must lie strictly before or after givenPoint1.
        if (extendAsLowerTimeStamp)
        {
          GetXValues(givenPoint1.TimeStamp, timeStamp, givenPoint2.TimeStamp, out x_current, out x_next, out x_prev);
          denominator = x_prev - x_next;
          validRange = denominator != 0 && x_next < x_current;
        }
        else
        {
          GetXValues(givenPoint1.TimeStamp, givenPoint2.TimeStamp, timeStamp, out x_current, out x_prev, out x_next);
          denominator = x_prev - x_next;
          validRange = denominator != 0 && x_next > x_current;
        }

        if (validRange)
        {
          double p = (x_current - x_next) / denominator;
          // p of zero, or p outside [0, 1], yields null, so the target is left unextended.
          if (p != 0 && p <= 1 && p >= 0)
          {
            result = CreateDataPoint(timeStamp, null);
            double a1 = Math.Pow(denominator, 2);
            var p2 = 1-p;
            double a2 = (Math.Pow(p, 3) - p) * a1 / 6;
            double b2 = (Math.Pow(p2, 3) - p2) * a1 / 6;
            CalculateDataPointSplineValues(result, givenPoint1, givenPoint2, splineValues1, splineValues2, p, p2, a2, b2);
          }
        }
      }

      return result;
    }

    private void CalculateDataPointSplineValues(IDataPoint dataPoint, IDataPoint givenDataPoint1, IDataPoint givenDataPoint2, double[] splineValues1,
      double[] splineValues2, double p1, double p2, double p3, double p4)
    {
      foreach (var item in dataSeries.InnerValueMapping)
      {
        int valueIndex = item.Value;
        DataValue dataValue = item.Key;

        switch (dataValue)
        {
          case DataValue.Open:
          case DataValue.High:
          case DataValue.Low:
          case DataValue.Close:
            double y1 = givenDataPoint1[valueIndex];
            double d2y = splineValues1[valueIndex];
            double y2 = givenDataPoint2[valueIndex];
            double d1y = splineValues2[valueIndex];
            // Cubic spline evaluation: the weighted end values plus the weighted second-derivative
            // factors, where p3 goes with the first point and p4 with the second.
            dataPoint.Values[valueIndex] = p1 * y1 + p2 * y2 + p3 * d2y + p4 * d1y;
            break;
          case DataValue.Volume:
            // Volume isn't interpolated; it is set to zero.
            dataPoint.Values[valueIndex] = 0d;
            break;
        }
      }
    }

    private double[] GetDataPointValues(IDataPoint dataPoint, double? initValues = null)
    {
      // Cloning keeps the base point's own array unchanged; with initValues set, every slot,
      // volume included, is overwritten with that value.
      var values = dataPoint.Values.Clone() as double[];
      if (initValues.HasValue)
      {
        for (int index = 0; index < values.Length; index++)
        {
          values[index] = initValues.Value;
        }
      }

      return values;
    }
  }
}
