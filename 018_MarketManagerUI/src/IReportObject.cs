using System.Drawing;

namespace MarketManager.Ui
{
    /// <summary>
    /// druckbares Objekt eines Controls mit Versatz (OffsetX/OffsetY), expliziter Position
    /// und Zielbereich im Report.
    /// </summary>
    public interface IReportObject
    {
        /// <summary>
        /// Offsets shift the object relative to its position in the report.
        /// </summary>
        int OffsetX { get; set; }
        int OffsetY { get; set; }
        Point ExplicitLocation { get; set; }
        ReportSection TargetReportSection { get; set; }
    }
}
