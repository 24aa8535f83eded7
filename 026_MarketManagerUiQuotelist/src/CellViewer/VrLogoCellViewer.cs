/*
 * Shows the logo image only when the cell's field passes FieldHasDzAny.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zeigt das VR-Logo, wenn es zum Instrument DZ-Derivate gibt

    public class VrLogoCellViewer : ImageCellViewerBase {
        public VrLogoCellViewer( PainterBase painter )
            : base( painter, ImageId.IMAGE_SHEET_DZ_VR_LOGO ) {
        }

        protected override bool ShowImage( Cell cell ) {
            return FieldHasDzAny( GetCellField( cell ) );
        }

        public static bool FieldHasDzAny( Field field ) {
            // The static check forwards to the matrix viewer of the same name, so the quote list
            // and the matrix keep one rule.
            return MarketManager.Ui.Matrix.CellViewers.VrLogoCellViewer.FieldHasDzAny( field );
        }
    }
}
