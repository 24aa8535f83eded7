/*
 * Keeps an output series filled with the rolling correlation of two input series. The constructor
 * subscribes to Changed on both inputs and runs Calculate once, and every later change reruns
 * Calculate, which rebuilds the whole output. Calculate pairs each point of the first series with
 * the second series' point at the same time stamp. It then slides a window of historySize pairs
 * over them and writes one Pearson coefficient per window end. GetIndex decides which value of
 * each point is compared and calls missingDataValues when a series lacks it.
 */
using System;
using System.Collections.Generic;
using Raldator.Common.Data;

namespace Raldator.Analytics.Indicators
{
    /// <summary>
    /// Rolling correlation of two series: for each time stamp both series have, the Pearson
    /// correlation of their values over the last historySize common time stamps, written to the
    /// output series. It is computed again whenever an input series changes.
    /// </summary>
    public class Correlation : IIndicator
    {
        private readonly IDataSeries inputSeries;
        private readonly IDataSeries inputSeries2;
        private readonly IDataSeries outputSeries;
        private readonly MissingDataValuesDelegate missingDataValues;
        private readonly int historySize;
        /// <summary>
        /// Only the first entry is looked up; by default it is the close value.
        /// </summary>
        private DataValue[] dataValues = new DataValue[] { DataValue.Close };

        public Correlation(IDataSeries inputSeries, IDataSeries inputSeries2, IDataSeriesModifiers modifiers, IDataSeries outputSeries,
            MissingDataValuesDelegate missingDataValues, int historySize)
        {
            if (inputSeries == null)
                throw new ArgumentNullException("inputSeries");
            if (inputSeries2 == null)
                throw new ArgumentNullException("inputSeries2");
            if (outputSeries == null)
                throw new ArgumentNullException("outputSeries");
            this.inputSeries = inputSeries;
            this.inputSeries2 = inputSeries2;
            this.outputSeries = outputSeries;
            this.missingDataValues = missingDataValues;
            // A size of zero or below becomes 1, which gives every common time stamp the value
            // 1.0.
            this.historySize = Math.Max(1, historySize);

            inputSeries.Changed += InputSeries_Changed;
            inputSeries2.Changed += InputSeries_Changed;
            Calculate();
        }

        public IDataSeries InputSeries { get { return inputSeries; } }

        public IDataSeries OutputSeries { get { return outputSeries; } }

        public DataValue[] DataValues
        {
            get { return dataValues; }
            set { dataValues = value; }
        }

        private void InputSeries_Changed(object sender, DataChangedEventArgs<DataSeriesAction> e)
        {
            Calculate();
        }

        private int GetIndex(IDataSeries series)
        {
            int index;
            // A series without a value mapping is read at position 0.
            if (series.InnerValueMapping.Count == 0)
                return 0;
            if (!series.InnerValueMapping.TryGetValue(dataValues[0], out index) && missingDataValues != null)
            {
                // The callback is called with the wanted values, and the lookup is then repeated
                // once.
                missingDataValues(this, dataValues);
                series.InnerValueMapping.TryGetValue(dataValues[0], out index);
            }
            return index;
        }

        public void Calculate()
        {
            List<DateTime> timeStamps = new List<DateTime>();
            List<double> values1 = new List<double>();
            List<double> values2 = new List<double>();
            int index1 = GetIndex(inputSeries);
            int index2 = GetIndex(inputSeries2);
            lock (inputSeries.SyncRoot)
            {
                foreach (IDataPoint point in inputSeries)
                {
                    // Pairs are built only where the second series has a point at exactly the same
                    // time stamp and both points are long enough to hold the chosen values; all
                    // other points are skipped.
                    IDataPoint other = inputSeries2[point.TimeStamp, DataSeriesAccessMode.Raw];
                    if (other == null || index1 >= point.Count || index2 >= other.Count)
                        continue;
                    timeStamps.Add(point.TimeStamp);
                    values1.Add(point[index1]);
                    values2.Add(other[index2]);
                }
            }

            // BeginUpdate and EndUpdate bracket the clear and the adds, and the finally block ends
            // the update even if an add throws.
            outputSeries.BeginUpdate();
            try
            {
                outputSeries.Clear();
                // Each window covers pairs end-historySize+1 through end. With historySize 3 and 5
                // pairs, ends 2, 3 and 4 give three outputs, stamped with the 3rd, 4th and 5th
                // common time stamps.
                for (int end = historySize - 1; end < timeStamps.Count; end++)
                {
                    double value = Pearson(values1, values2, end - historySize + 1, end);
                    // A window in which either series is flat gives NaN and produces no output
                    // point, so the output can have gaps.
                    if (!double.IsNaN(value))
                        outputSeries.Add(timeStamps[end], new double[] { value }, 0);
                }
            }
            finally
            {
                outputSeries.EndUpdate();
            }
        }

        private static double Pearson(List<double> x, List<double> y, int from, int to)
        {
            int n = to - from + 1;
            double meanX = 0, meanY = 0;
            for (int i = from; i <= to; i++)
            {
                meanX += x[i];
                meanY += y[i];
            }
            meanX /= n;
            meanY /= n;
            double covariance = 0, varianceX = 0, varianceY = 0;
            for (int i = from; i <= to; i++)
            {
                covariance += (x[i] - meanX) * (y[i] - meanY);
                varianceX += (x[i] - meanX) * (x[i] - meanX);
                varianceY += (y[i] - meanY) * (y[i] - meanY);
            }
            if (n == 1)
                return 1.0;
            // For x = 1, 2, 3 and y = 2, 4, 6, the means are 2 and 4, the covariance sum is 4 and
            // the variance sums are 2 and 8, giving 4 / sqrt(16) = 1.
            return varianceX == 0 || varianceY == 0 ? double.NaN : covariance / Math.Sqrt(varianceX * varianceY);
        }
    }
}
