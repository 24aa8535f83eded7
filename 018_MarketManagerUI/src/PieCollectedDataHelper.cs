using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui
{
    using Charting = System.Windows.Forms.DataVisualization.Charting;

    /// <summary>
    /// Moves the small slices of a pie series into a second, supplemental pie beside it. In the
    /// main pie they are shown as one collected slice, and lines connect that slice to the
    /// supplemental pie.
    /// </summary>
    public class PieCollectedDataHelper : IDisposable
    {
        /// <summary>
        /// Lets the caller adjust the supplemental series once it has been filled.
        /// </summary>
        public delegate void CustomizeSupplementalChartDelegate(Charting.Series supplementalSeries);

        private const string supplementalName = "Supplemental";

        private Charting.Chart chart;
        private readonly CustomizeSupplementalChartDelegate customize;
        private Charting.DataPoint collectedPoint;

        public PieCollectedDataHelper(Charting.Chart chart, CustomizeSupplementalChartDelegate customize)
        {
            if (chart == null) throw new ArgumentNullException("chart");

            this.chart = chart;
            this.customize = customize;
            chart.PostPaint += chart_PostPaint;
        }

        public Charting.Chart Chart
        {
            get { return chart; }
        }

        /// <summary>
        /// Slices below this share of the total, in percent, are collected.
        /// </summary>
        public double CollectedPercentage { get; set; }

        public bool ShowCollectedDataAsOneSlice { get; set; }

        /// <summary>
        /// Size of the supplemental pie relative to the main pie.
        /// </summary>
        public float SupplementedAreaSizeRatio { get; set; }

        /// <summary>
        /// Position of both pies together, in percent of the chart.
        /// </summary>
        public RectangleF ChartAreaPosition { get; set; }

        public Color ConnectionLinesColor { get; set; }

        public void ShowSmallSegmentsAsSupplementalPie(string seriesName)
        {
            Charting.Series series = chart.Series[seriesName];
            double total = 0;
            foreach (Charting.DataPoint point in series.Points)
                total += point.YValues[0];

            List<Charting.DataPoint> smallPoints = new List<Charting.DataPoint>();
            foreach (Charting.DataPoint point in series.Points)
            {
                if (total > 0 && point.YValues[0] * 100.0 / total < CollectedPercentage)
                    smallPoints.Add(point);
            }
            // Fewer than two small slices leave nothing worth a second pie.
            if (smallPoints.Count < 2)
                return;

            Charting.ChartArea mainArea = chart.ChartAreas[series.ChartArea];
            Charting.ChartArea supplementalArea = chart.ChartAreas.Add(supplementalName);
            Charting.Series supplementalSeries = chart.Series.Add(supplementalName);
            supplementalSeries.ChartArea = supplementalName;
            supplementalSeries.ChartType = series.ChartType;
            supplementalSeries.CustomProperties = series.CustomProperties;

            double collected = 0;
            foreach (Charting.DataPoint point in smallPoints)
            {
                series.Points.Remove(point);
                supplementalSeries.Points.Add(point);
                collected += point.YValues[0];
            }
            if (ShowCollectedDataAsOneSlice)
            {
                collectedPoint = new Charting.DataPoint(0, collected);
                collectedPoint.AxisLabel = series.GetCustomProperty("CollectedLabel") ?? string.Empty;
                series.Points.Add(collectedPoint);
            }

            // The main pie takes the left part of the position, the supplemental pie the rest.
            RectangleF position = ChartAreaPosition;
            float ratio = SupplementedAreaSizeRatio > 0 ? SupplementedAreaSizeRatio : 1f;
            float mainWidth = position.Width / (1f + ratio);
            mainArea.Position = new Charting.ElementPosition(position.X, position.Y, mainWidth, position.Height);
            float supplementalHeight = position.Height * ratio;
            supplementalArea.Position = new Charting.ElementPosition(
                position.X + mainWidth, position.Y + (position.Height - supplementalHeight) / 2, position.Width - mainWidth, supplementalHeight);
            supplementalArea.BackColor = mainArea.BackColor;

            if (customize != null)
                customize(supplementalSeries);
        }

        public void Dispose()
        {
            if (chart != null)
            {
                chart.PostPaint -= chart_PostPaint;
                chart = null;
            }
        }

        /// <summary>
        /// Draws two lines from the middle of the main pie's right edge to the top and bottom of
        /// the supplemental pie.
        /// </summary>
        private void chart_PostPaint(object sender, Charting.ChartPaintEventArgs e)
        {
            if (collectedPoint == null || !(e.ChartElement is Charting.Chart) || chart.ChartAreas.IndexOf(supplementalName) < 0)
                return;

            RectangleF main = e.ChartGraphics.GetAbsoluteRectangle(chart.ChartAreas[0].Position.ToRectangleF());
            RectangleF supplemental = e.ChartGraphics.GetAbsoluteRectangle(chart.ChartAreas[supplementalName].Position.ToRectangleF());
            PointF from = new PointF(main.Right, main.Top + main.Height / 2);
            using (Pen pen = new Pen(ConnectionLinesColor))
            {
                e.ChartGraphics.Graphics.DrawLine(pen, from, new PointF(supplemental.Left + supplemental.Width / 2, supplemental.Top));
                e.ChartGraphics.Graphics.DrawLine(pen, from, new PointF(supplemental.Left + supplemental.Width / 2, supplemental.Bottom));
            }
        }
    }
}
