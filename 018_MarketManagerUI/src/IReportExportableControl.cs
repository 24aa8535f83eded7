using System.Collections.Generic;
using System.Drawing.Imaging;

namespace MarketManager.Ui
{
    // Schnittstelle für exportierbare Controls
    public interface IReportExportableControl
    {
        // Export als Listenelement von Metafiles. Parameter: gewünschte Breite/Höhe, Scaling innerhalb des gewünschten Breite/Höhe
        List<Metafile> ExportControlAsImage(int width, int height, out float appliedScaleFactor);

        // Standard-Breite ohne weiteres Scaling
        int StandardExportImageWidth { get; }


        // Standard-Höhe ohne weiteres Scaling
        int StandardExportImageHeight { get; }
   }
}
