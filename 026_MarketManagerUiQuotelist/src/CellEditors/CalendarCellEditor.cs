/*
 * A grid cell editor that edits dates through a calendar drop-down used as its template control.
 * When editing starts it stores the cell, its row and the cell's current date. When the drop-down
 * closes it raises LeaveEdit with that row, the stored date and the newly picked date. The
 * AfterCloseUp handler detaches itself while it runs and reattaches at the end, and Dispose
 * detaches it once. Typed characters and keys never start this editor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Xceed.Grid;
using Xceed.Grid.Editors;

using Infragistics.Win.UltraWinSchedule;

using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Rows;

namespace MarketManager.Ui.Quotelist.CellEditors
{
    public class CalendarCellEditor : CellEditorManager, IQuotelistCellEditor
    {
        private bool disposed = false;
        /// <summary>
        /// Stays at default(DateTime), i.e. DateTime.MinValue, unless the edited cell held a
        /// DateTime when editing began.
        /// </summary>
        private DateTime oldDate = new DateTime();
        private QuotelistValueCell editingCell;
        private QuotelistValueRow editingRow;

        /// <summary>
        /// Every "TemplateControl as UltraCalendarCombo" cast in this class depends on the combo
        /// created here.
        /// </summary>
        public CalendarCellEditor() : base(new UltraCalendarCombo(), true, false)
        {
            (TemplateControl as UltraCalendarCombo).Appearances.Add();

            (TemplateControl as UltraCalendarCombo).Appearance.BackColor = Color.DarkBlue;
            (TemplateControl as UltraCalendarCombo).Appearance.ForeColor = Color.Black;
            
            // Subscribed once at construction; the close-up handler and Dispose are the only
            // places that change this subscription.
            SubscribeEvents();
        }

        protected override void ActivateControlCore(Control control, Cell cell)
        {
            editingCell = cell as QuotelistValueCell;
            editingRow = cell.ParentRow as QuotelistValueRow;
            // Any non-DateTime value, such as null or DBNull, is stored as DateTime.MinValue and
            // is passed on as the old value.
            oldDate = (cell.Value is DateTime) ? (DateTime)cell.Value : new DateTime();
            base.ActivateControlCore(control, cell);
        }


        private void CalendarCellEditor_AfterCloseUp(object sender, EventArgs e)
        {
            // Detaching first means an AfterCloseUp raised while this handler runs does not
            // re-enter it.
            UnsubscribeEvents();

            // The row is null if the cell's row is not a QuotelistValueRow, or if a close-up
            // already ran since the last activation; the handler is reattached before leaving.
            if (editingRow == null)
            {
                SubscribeEvents();
                return;
            }

            if (LeaveEdit != null)
            {
                // A cleared date (DBNull) raises no LeaveEdit; oldDate holds the cell's date
                // taken when the edit began.
                if ((TemplateControl as UltraCalendarCombo).Value != DBNull.Value)
                    LeaveEdit(editingRow, oldDate, (DateTime)(TemplateControl as UltraCalendarCombo).Value);
                

            }

            // Clearing the row makes a later close-up with no new activation exit early.
            editingRow = null;
            SubscribeEvents();

        }

        private void SubscribeEvents()
        {
            (TemplateControl as UltraCalendarCombo).AfterCloseUp += new EventHandler(CalendarCellEditor_AfterCloseUp);
        }
        
        private void UnsubscribeEvents()
        {
            (TemplateControl as UltraCalendarCombo).AfterCloseUp -= new EventHandler(CalendarCellEditor_AfterCloseUp);
        }


         protected override void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops, so the handler is removed and the
            // base disposed only once.
            if( !disposed )
            {
                UnsubscribeEvents();
                base.Dispose(disposing);
                disposed = true;
            }

        }
  
        /// <summary>
        /// Returning false here and in IsActivationKeyCore means no typed character or key opens
        /// the editor.
        /// </summary>
        protected override bool IsActivationCharCore(Cell cell, char charCode)
        {
            return false;
        }

        protected override bool IsActivationKeyCore(Cell cell, Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// Tritt beim Beenden des Editierens auf.
        /// </summary>
        public event LeaveEditHandler LeaveEdit;

        /// <summary>
        /// Receives the row being edited, the date stored at activation, and the date picked in the
        /// drop-down.
        /// </summary>
        public delegate void LeaveEditHandler(QuotelistValueRow row, DateTime oldValue, DateTime newValue);

        public string Text
        {
            // Returns the combo value as a string; a cleared value (DBNull) gives an empty string.
            get { string buf = (TemplateControl as UltraCalendarCombo).Value.ToString(); return buf; }
        }
    }
}
