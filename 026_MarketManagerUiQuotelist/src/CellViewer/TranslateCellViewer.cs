/*
 * Subclasses change only Prefix to translate from their own group of keys.
 */
using MarketManager.Core;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zeigt den Zellwert übersetzt an (Schlüssel: Prefix + Wert)

    public class TranslateCellViewer : BaseCellViewer {
        public TranslateCellViewer( PainterBase painter )
            : base( painter ) {
        }

        protected virtual string Prefix {
            get { return "TranslateCellViewer."; }
        }

        public override string GetCellText( Cell cell ) {
            string text = base.GetCellText( cell );
            // Empty text is returned as it is. A value of "Buy" becomes a lookup of
            // "TranslateCellViewer.Buy".
            return text.Length == 0 ? text : AppUtils.Translations[Prefix + text];
        }
    }
}
