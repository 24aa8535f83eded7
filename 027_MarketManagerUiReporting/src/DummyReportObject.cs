/*
 * A logic-free IReportObject whose location, offsets and target section are plain settable
 * auto-properties.
 */
using System.Drawing;

namespace MarketManager.Ui.Reporting
{
    public class DummyReportObject: IReportObject
    {
        public Point ExplicitLocation { get; set; }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        public ReportSection TargetReportSection { get; set; }
    }
}
