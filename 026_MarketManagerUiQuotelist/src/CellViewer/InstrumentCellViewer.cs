using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zellen der Instrumentenspalte: das Instrumentenkürzel der Zeile

    public class InstrumentCellViewer : BaseCellViewer {
        public InstrumentCellViewer( PainterBase painter )
            : base( painter ) {
        }
    }
}
