// ChartControl: the chart window's control as the main window (022) and the chart settings page
// (031) name it. The charting window itself is not in the first commit; this plain control holds
// only the members those callers use: its window type and the default export image size.
using System.Windows.Forms;

namespace MarketManager.Ui
{
    public class ChartControl : UserControl, IControlType
    {
        /// <summary>
        /// Size of an exported chart image when the settings name none (CHART_STANDARDEXPORTIMAGEHEIGHT/WIDTH).
        /// </summary>
        public const int StandardExportImageHeightDefault = 400;
        public const int StandardExportImageWidthDefault = 600;

        public ControlType ControlType { get; set; }
    }
}
