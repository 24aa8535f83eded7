/*
 * Edits the instrument symbol of a quote list row and upper-cases the input. On leave it does not
 * write the cell. Instead it raises LeaveEdit with the row and the typed text, so subscribers
 * decide what to do with the new instrument.
 */
using System.Windows.Forms;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Quotelist.CellEditors
{
    using Look = MarketManager.Ui.Look; // the sibling namespace Quotelist.Look hides it
    public class InstrumentCellEditor : TextCellEditor
    {
        /// <summary>
        /// Subscribers receive the row being edited and the typed instrument text.
        /// </summary>
        public delegate void LeaveEditHandler(QuotelistValueRow row, string instrument);
        public event LeaveEditHandler LeaveEdit;
		/// <summary>
		/// Set only when activation hit an instrument column on a QuotelistValueRow, and cleared on
		/// leave.
		/// </summary>
		QuotelistValueRow editingRow = null;
        public InstrumentCellEditor()
            : base()
        {
            (TemplateControl as UltraTextEditor).CharacterCasing = CharacterCasing.Upper;
        }

        /// <summary>
        /// Replaces the base behaviour of writing the cell value. LeaveEdit fires even when no row
        /// was captured, in which case the row argument is null. Both references are then cleared.
        /// </summary>
        protected override void TextCellEditor_Leave(object sender, System.EventArgs e)
        {
            if (LeaveEdit != null)
            {
                LeaveEdit(editingRow, this.Text);
            }
            editingRow = null;
            editingCell = null;
        }

        /// <summary>
        /// Does not call the base implementation. Only cells of an instrument-type QuoteListColumn
        /// on a QuotelistValueRow load the row's instrument and the cell's appearance; for any
        /// other cell the editor keeps its previous text.
        /// </summary>
        protected override void ActivateControlCore(System.Windows.Forms.Control control, Xceed.Grid.Cell cell)
        {
            string instrument = "";
			editingCell = cell;
			if (cell.ParentColumn is QuoteListColumn)
			{
				if ((cell.ParentColumn as QuoteListColumn).ColumnType == HeadingsManager.QuotelistColumnType.Instrument)
				{
					QuotelistValueRow row = cell.ParentRow as QuotelistValueRow;
					if (row != null)
					{
						instrument = row.Instrument;
						Text = instrument;

						SetNewAppearance(((Look.ContentPainter)((BaseCellViewer)cell.CellViewerManager).ValuePainter).Appearance);

						editingRow = row;
					}
				}
			}
        }

        /// <summary>
        /// No typed character and no key starts editing, so this editor is opened only by other
        /// activation paths.
        /// </summary>
        protected override bool IsActivationCharCore(Cell cell, char charCode)
        {
            return false;
        }
        protected override bool IsActivationKeyCore(Cell cell, System.Windows.Forms.Keys keyData)
        {
            return false;
        }
    }
}
