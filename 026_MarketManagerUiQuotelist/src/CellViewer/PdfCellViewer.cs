using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zeigt das PDF-Symbol, wenn das Feld einen Wert hat; sein Popup listet die Dokumente

    public class PdfCellViewer : ImageCellViewerBase {
        public PdfCellViewer( PainterBase painter )
            : base( painter, ImageId.Command_PdfViewer ) {
        }

        protected override bool ShowImage( Cell cell ) {
            Field field = GetCellField( cell );
            return field != null && field.HasValidValue;
        }
    }
}
