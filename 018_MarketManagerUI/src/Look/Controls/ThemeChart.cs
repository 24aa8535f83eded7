/*
 * Chart and Series subclasses. ThemeChart adds two border flags that default to true, and its
 * setters only store the value; ThemeChartSeries attaches a FieldChange value to each series.
 */
namespace MarketManager.Ui.Look.Controls
{
    using System.Windows.Forms.DataVisualization.Charting;

    using MarketManager.Data.Fields;

    public class ThemeChart : Chart
    {
        private bool showChartBorder = true;
        private bool showLegendBorder = true;

        public ThemeChart()
        {
        }

        public bool ShowChartBorder
        {
            get
            {
                return this.showChartBorder;
            }

            set
            {
                this.showChartBorder = value;
            }
        }

        public bool ShowLegendBorder
        {
            get
            {
                return this.showLegendBorder;
            }

            set
            {
                this.showLegendBorder = value;
            }
        }
    }

    public class ThemeChartSeries : Series
    {
        public FieldChange FieldChange
        {
            get
            {
                return this.fieldChange;
            }

            set
            {
                this.fieldChange = value;
            }
        }

        /// <summary>
        /// Starts as FieldChange.Undefined until a caller assigns a value.
        /// </summary>
        private FieldChange fieldChange = FieldChange.Undefined;
    }
}
