using System;

namespace MarketManager.Ui.Chart.Service
{
    /// <summary>
    /// Stand-in: the chart service of the larger program's charting, which no file of the first
    /// commit holds. It gives the main window the plain ChartControl (018) for every chart type:
    /// an empty chart window of the asked type, with no effective-instrument rule of its own.
    /// </summary>
    public class ChartControlService
    {
        private static readonly ChartControlService instance = new ChartControlService();

        public static ChartControlService Instance
        {
            get { return instance; }
        }

        public Type GetChartControlType(ControlType controlType)
        {
            return typeof(ChartControl);
        }

        public ControlType GetEffectiveInstrumentControlType(string instrument, ControlType controlType)
        {
            return controlType;
        }

        public ChartControl CreateChartControl(ControlType controlType, DataObject dataObject)
        {
            ChartControl chart = new ChartControl();
            chart.ControlType = controlType;
            return chart;
        }
    }
}
