// ChartControlService: the chart module's service as the main window (022) calls it. The chart
// module is not in the first commit; this plain service hands out the plain ChartControl for every
// chart window type and leaves the asked type as it is.
using System;

namespace MarketManager.Ui.Chart.Service
{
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
            return new ChartControl { ControlType = controlType };
        }
    }
}
