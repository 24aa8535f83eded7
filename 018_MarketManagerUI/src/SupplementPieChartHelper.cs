/*
 * Builds a pie chart from parallel label and value arrays and hands it to a
 * PieCollectedDataHelper, which groups small slices into one slice drawn as a supplemental pie.
 * Only one helper is kept at a time. Each CreateChart call disposes the previous helper before
 * building a new chart, and Dispose releases the current one. The Chart property returns the
 * current helper's chart, or null before the first CreateChart and after Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace MarketManager.Ui
{
    public class SupplementPieChartHelper : IDisposable
    {
        /// <summary>
        /// Owns the most recently built chart's grouping logic; replaced on every CreateChart.
        /// </summary>
        private PieCollectedDataHelper pieHelper;

        public SupplementPieChartHelper()
        {
        }

        public System.Windows.Forms.DataVisualization.Charting.Chart Chart
        {
            get
            {
                if (pieHelper != null)
                {
                    return pieHelper.Chart;
                }

                return null;
            }
        }

        public System.Windows.Forms.DataVisualization.Charting.Chart CreateChart(string[] labels, double[] values, double collectedPercentage, Look.IContentAppearance contentAppearance)
        {
            // Passes false and null, so there is no 3D customisation and no customise delegate.
            return CreateChart(labels, values, collectedPercentage, false, null, contentAppearance);
        }

        public System.Windows.Forms.DataVisualization.Charting.Chart CreateChart(string[] labels, double[] values, double collectedPercentage, bool customizeChart, PieCollectedDataHelper.CustomizeSupplementalChartDelegate customizeSupplementalChartDelegate, Look.IContentAppearance contentAppearance)
        {
            if (pieHelper != null)
            {
                pieHelper.Dispose();
                pieHelper = null;
            }

            System.Windows.Forms.DataVisualization.Charting.Chart chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            chart.Palette = ChartColorPalette.Excel;

            chart.Legends.Clear();
            chart.Series.Clear();
            chart.ChartAreas.Clear();

            ChartArea chartArea = new ChartArea();
            chartArea.Name = "Default";
            chart.ChartAreas.Add(chartArea);

            chart.BackColor = Color.White;

            Series series = chart.Series.Add("DATA");
            series.ChartArea = "Default";
            series.ChartType = SeriesChartType.Pie;
            // Default pie look: outside labels joined by plain lines, and the grouped slice
            // labelled with the CollectedLabel text.
            series.CustomProperties = "DoughnutRadius=30, PieLabelStyle=Outside, DrawingStyle=Cylinder, PieDrawingStyle=Concave, PieLineColor=Black, CollectedLabel=Weitere..., MinimumRelativePieSize=60, PieLineArrowType=Lines";

            if (customizeChart)
            {
                // Replaces the whole custom property string, dropping the doughnut, cylinder and
                // collected-label settings set above, and switches to triangle arrows. It also
                // turns on a flat 3D area with no depth or tilt.
                chart.Series[0].CustomProperties = "PieLabelStyle=Outside, PieLineArrowSize=1, PieLineArrowType=Triangle";

                chart.ChartAreas[0].Area3DStyle.Enable3D = true;
                chart.ChartAreas[0].Area3DStyle.PointDepth = 0;
                chart.ChartAreas[0].Area3DStyle.Inclination = 0;
            }

            series.BorderWidth = 0;
            series.Name = "DATA";
            series.ShadowOffset = 0;
            series.XValueType = ChartValueType.String;
            series.YValueType = ChartValueType.Double;

            // Rewrites the caller's labels array in place, and values must have at least as many
            // entries as labels. For example, label "A" with value 12.5 becomes "A\r\n12.5 %".
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] = labels[i] + "\r\n" + values[i] + " %";
            }

            chart.Series["DATA"].Points.DataBindXY(labels, values);

            chart.DataBind();
            Ui.Look.AppearanceUtil.ApplyAppearance(chart, contentAppearance);

            pieHelper = new PieCollectedDataHelper(chart, customizeSupplementalChartDelegate);
            // The percentage threshold below which slices are grouped is handed to the helper.
            pieHelper.CollectedPercentage = collectedPercentage;
            pieHelper.ShowCollectedDataAsOneSlice = true;
            pieHelper.SupplementedAreaSizeRatio = 0.9f;
            pieHelper.ChartAreaPosition = new RectangleF(3f, 3f, 95f, 75f);
            // contentAppearance is cast to IChartBasicAppearance here, and its ChartBorder colours
            // the lines joining the main and supplemental pies.
            pieHelper.ConnectionLinesColor = (contentAppearance as MarketManager.Ui.Look.IChartBasicAppearance).ChartBorder;
            // Must name the series created above, "DATA".
            pieHelper.ShowSmallSegmentsAsSupplementalPie("DATA");

            return chart;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (pieHelper != null)
            {
                pieHelper.Dispose();
                pieHelper = null;
            }
        }

        #endregion
    }
}
