using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Cells;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Standard-CellViewer der Quotelist: Werte mit ihrer letzten Änderung (hoch/runter) gefärbt

    public class StandardCellViewer : BaseCellViewer {
        public StandardCellViewer( PainterBase painter )
            : base( painter ) {
        }

        /// <summary>
        /// A field with a known change is painted in the change colours, unless the BLINK style
        /// switches that off; everything else is painted by the base viewer.
        /// </summary>
        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {
            QuotelistValueCell valCell = cell as QuotelistValueCell;
            FieldChange change = GetFieldChange( cell );
            if( valCell != null && change != FieldChange.Undefined && CanPaintCellChange( valCell, cellColumn ) ) {
                ValuePainter.PaintFieldChange( graphics, GetCellText( cell ), change, bounds, this.HorizontalMargin,
                    this.VerticalMargin, GetTextOptions( cell ), GetPainterOptions( cell ) );
                if( paintBorder )
                    PaintBorder( cellColumn, graphics, bounds );
            }
            else {
                base.PaintCellInternal( cell, cellColumn, graphics, bounds, paintBorder );
            }
        }
    }
}
