/*
 * Edits a grid cell as plain text with an UltraTextEditor. On activation it copies the cell value
 * into the editor and sizes and styles the editor to match the cell. When the editor loses focus,
 * its text is written back into the cell. Subclasses can override the leave handler and the
 * activation step.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Xceed.Grid;
using Xceed.Grid.Editors;
using MarketManager.Ui.Quotelist.CellViewer;

namespace MarketManager.Ui.Quotelist.CellEditors
{
    using Look = MarketManager.Ui.Look; // the sibling namespace Quotelist.Look hides it
    public class TextCellEditor : CellEditorManager, IQuotelistCellEditor
    {
         /// <summary>
         /// Lets Dispose run its body only once.
         /// </summary>
         bool disposed = false;
        protected Cell editingCell = null;
        /// <summary>
        /// One appearance is added to the editor. The Leave handler attached here is detached in
        /// Dispose.
        /// </summary>
        public TextCellEditor() : base(new UltraTextEditor(), true, false)
        {            
            (TemplateControl as UltraTextEditor).Appearances.Add();
            (TemplateControl as UltraTextEditor).Leave += TextCellEditor_Leave;
        }

        /// <summary>
        /// Writes the text into the cell and forgets it, so a second Leave without a new activation
        /// does nothing.
        /// </summary>
        protected virtual void TextCellEditor_Leave(object sender, EventArgs e)
        {
            if (this.editingCell == null)
                return;
            // The cell always receives a string, whatever type its value had before.
            this.editingCell.Value = (TemplateControl as UltraTextEditor).Text;
            this.editingCell = null;
        }



        protected override void ActivateControlCore(System.Windows.Forms.Control control, Xceed.Grid.Cell cell)
        {
            base.ActivateControlCore(control, cell);
            editingCell = cell;
            // A null cell value starts the editor with an empty string.
            Text = cell.Value != null? cell.Value.ToString() : string.Empty;

            SetNewAppearance(((Look.ContentPainter)((BaseCellViewer)cell.CellViewerManager).ValuePainter).Appearance);
        }

        /// <summary>
        /// Does nothing unless a cell is being edited. Setting width to the column width and height
        /// to the row height, as minimum, maximum and current size, keeps the editor exactly
        /// covering the cell.
        /// </summary>
        internal void SetNewAppearance(Look.IAppearance appearance)
        {
            if (editingCell != null)
            {
                UltraTextEditor control = TemplateControl as UltraTextEditor;

                control.Width = editingCell.ParentColumn.Width;
                control.MinimumSize = new System.Drawing.Size(editingCell.ParentColumn.Width, ((Row)editingCell.ParentRow).Height);
                control.MaximumSize = new System.Drawing.Size(editingCell.ParentColumn.Width, ((Row)editingCell.ParentRow).Height);
                control.Size = new System.Drawing.Size(editingCell.ParentColumn.Width, ((Row)editingCell.ParentRow).Height);

                Reporting.ReportGridCell reportCell = new Reporting.ReportGridCell();
                Look.AppearanceUtil.ApplyAppearance(control, appearance);

            }
        }
        /// <summary>
        /// The appearance is reapplied after the base sets it, and only when the control is an
        /// UltraTextEditor.
        /// </summary>
        protected override void SetControlAppearanceCore(Control control, Cell cell)
        {
            base.SetControlAppearanceCore(control, cell);
            if (control is UltraTextEditor)
            {
                SetNewAppearance(((Look.ContentPainter)((BaseCellViewer)cell.CellViewerManager).ValuePainter).Appearance);
            }
        }
        /// <summary>
        /// A second call skips both the handler removal and the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                (TemplateControl as UltraTextEditor).Leave -= TextCellEditor_Leave;
                base.Dispose(disposing);
                disposed = true;
            }
        }

        #region IQuotelistCellEditor Members

        /// <summary>
        /// Reads and writes the UltraTextEditor's text directly.
        /// </summary>
        public string Text
        {
            get 
            {
                string text = (TemplateControl as UltraTextEditor).Text;
                return text;
            }
            set 
            {
                (TemplateControl as UltraTextEditor).Text = value;
            }
        }

        #endregion
    }
}
