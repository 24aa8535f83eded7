using System.Drawing.Printing;

namespace MarketManager.Ui
{
    /// <summary>
    /// die Seite ist entweder Protraitseite(false) oder Landscapeseite(true)
    /// </summary>
    public interface IReportOwner
    {
        /// <summary>
        /// True for landscape, false for portrait; FitX fits the width to the page.
        /// </summary>
        bool Landscape { get; }
        PaperKind ReportPaperKind { get; }
        bool FitX { get; }
    }
}
