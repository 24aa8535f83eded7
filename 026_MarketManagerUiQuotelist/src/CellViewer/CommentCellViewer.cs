using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zellen einer Kommentarspalte: der vom Benutzer eingegebene Text

    public class CommentCellViewer : BaseCellViewer {
        public CommentCellViewer( PainterBase painter )
            : base( painter ) {
        }
    }
}
