/*
 * Derived header viewers inherit one text rule and one color rule.
 */
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Basis der Spaltenkopf-CellViewer: zeigt den Spaltentitel in den Farben des Spaltenkopfs

    public class HeaderBaseCellViewer : BaseCellViewer {
        public HeaderBaseCellViewer( PainterBase painter )
            : base( painter ) {
        }

        public override string GetCellText( Cell cell ) {
            // A null value shows as empty text; any other value is shown through ToString.
            return cell.Value != null ? cell.Value.ToString() : "";
        }

        protected override PainterColors GetPainterColors( Cell cell ) {
            // The cell is not consulted: every header cell gets the Columnmanager colors.
            return PainterColors.Columnmanager;
        }
    }
}
