/*
 * Decides whether the sheet icon appears in a favorites row, and HasPdf gives the same answer.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Produktinformationsblatt (PIB) in den Kapitalmarktfavoriten: das Feld meldet es (1), oder
    // die Zeile trägt dessen Adresse (PibUrlKey), auch ohne verfügbares Instrument

    public class PibCellViewer_CapitalMarketFavorites : ImageCellViewerBase, IDzPdfCellViewer {
        /// <summary>
        /// Static and writable, so changing it changes the parameter that every viewer reads.
        /// </summary>
        public static string PibUrlKey = "PibUrl";

        public PibCellViewer_CapitalMarketFavorites( PainterBase painter )
            : base( painter, ImageId.IMAGE_SHEET_PIB ) {
        }

        protected override bool ShowImage( Cell cell ) {
            // Cells in any other kind of row never show the icon.
            QuotelistValueRow row = cell.ParentRow as QuotelistValueRow;
            if( row == null )
                return false;
            Field field = GetCellField( cell );
            // Field route: with an available instrument, a valid value of 1 shows the icon, while
            // 0 or 2 falls through to the parameter check.
            if( row.InstrumentAvailable && field != null && field.HasValidValue && field.IntegerValue == 1 )
                return true;
            return !string.IsNullOrEmpty( row.GetParameterValue( PibUrlKey ) );
        }

        public bool HasPdf( Cell cell ) {
            // Any cell that shows the icon counts as having a PDF.
            return ShowImage( cell );
        }

        public string Key {
            get { return "PIB"; }
        }
    }
}
