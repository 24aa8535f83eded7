using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Spaltenkopf der Quotelist; SingleLine/EndEllipsis setzt das QuotePanel

    public class ColumnHeaderCellViewer : HeaderBaseCellViewer {
        public ColumnHeaderCellViewer( PainterBase painter )
            : base( painter ) {
        }
    }
}
