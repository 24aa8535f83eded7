/*
 * Extends a cell with header data: a field id, a deletable flag that defaults to true, text
 * options that default to centred, and a cell viewer that the header owns and releases in Dispose.
 */
using Raldator.Gdi;
using MarketManager.Ui.Matrix.TimeAndSales.CellViewers;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class HeaderCell : Cell
    {
        public string FieldId
        {
            get { return fieldId; }
            set { fieldId = value; }
        }

        public bool CanDelete
        {
            get { return canDelete; }
            set { canDelete = value; }
        }

        public TextOptions TextOptions
        {
            get { return textOptions; }
            set { textOptions = value; }
        }

        public CellViewer CellViewer
        {
            get { return cellViewer; }
            set { cellViewer = value; }
        }

        private string fieldId = string.Empty;
        private bool canDelete = true;
        private TextOptions textOptions;
        private CellViewer cellViewer;

        public HeaderCell()
        {
            textOptions = TextOptions.CenterCenter;
        }

        public HeaderCell(bool canDelete)
            : this()
        {
            this.canDelete = canDelete;
        }

        public override void Dispose()
        {
            // The viewer is disposed and the field nulled, so a repeated Dispose skips it. The
            // base cell is disposed last.
            if (cellViewer != null)
            {
                cellViewer.Dispose();
                cellViewer = null;
            }

            textOptions = null;

            base.Dispose();
        }
    }
}
