/*
 * Displays header text, turning literal "\n" sequences into real line breaks.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    public class BasisPreislaufzeitHeaderCellViewer : HeaderBaseCellViewer {
        public BasisPreislaufzeitHeaderCellViewer( PainterBase painter ) :
            base( painter ) {
        }

        public override string GetCellText( Cell cell ) {
            if( cell.Value != null ) {
                string s = cell.Value.ToString();
                // The verbatim string is the two characters backslash and n, so "Basis\nPreis"
                // shows on two lines.
                return s.Replace( @"\n", "\n" );
            }
            else return "";
        }
    }
}
