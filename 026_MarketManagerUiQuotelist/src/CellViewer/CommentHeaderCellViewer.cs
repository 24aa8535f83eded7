/*
 * Adds nothing to HeaderBaseCellViewer; it only hands the painter on, so comment headers look like
 * all other headers.
 */
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Spaltenkopf einer Kommentarspalte

    public class CommentHeaderCellViewer : HeaderBaseCellViewer {
        public CommentHeaderCellViewer( PainterBase painter )
            : base( painter ) {
        }
    }
}
