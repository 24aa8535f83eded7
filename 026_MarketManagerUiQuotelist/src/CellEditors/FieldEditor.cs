/*
 * Edits which field a quote list column shows, through a FieldListCombo drop-down placed over the
 * column's header cell. ActivateControl adds the combo to the grid, sizes it to the cell, opens
 * its popup and preselects the column's current field. Leaving the combo or pressing Return calls
 * CloseEditor. CloseEditor applies a changed selection through ChangeFieldId and removes the combo
 * from the grid. The combo's column layout and sort column are read from application settings
 * under the two keys below.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Xceed.Grid.Editors;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Reporting;
using MarketManager.Core;

namespace MarketManager.Ui.Quotelist.CellEditors
{
    using Look = MarketManager.Ui.Look; // the sibling namespace Quotelist.Look hides it
    public class FieldEditor : CellEditorManager, IQuotelistCellEditor
    {
        /// <summary>
        /// These are settings keys, not values. The column list defaults to
        /// "ID;FIELDNAME;DESCRIPTION" and the sort column defaults to empty.
        /// </summary>
        private static string FIELDMAP_COMBOBOX_COLUMNS = "FIELDMAP_COMBOBOX_COLUMNS";
        private static string FIELDMAP_COMBOBOX_SORT_COLUMN = "FIELDMAP_COMBOBOX_SORT_COLUMN";
        /// <summary>
        /// Set by ActivateControlCore and read by CloseEditor and SetNewAppearance.
        /// </summary>
        protected Cell editingCell = null;
        /// <summary>
        /// The grid that hosts the combo, set in ActivateControl; CloseEditor removes the combo
        /// from it.
        /// </summary>
        protected Control parentControl = null;
        
        public FieldEditor()
            : base(new FieldListCombo(true, true, AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_COLUMNS, "ID;FIELDNAME;DESCRIPTION"),
                AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_SORT_COLUMN, "")), true, false)
        {            
            // The combo is filled with a null field list, then given fixed widths for the three
            // default columns. The KeyUp and Leave handlers attached here are detached in Dispose.
            FieldListCombo control = Combo;
            control.SetFieldList(null);
            control.SetDataSource();

            control.GridControl.SetColumnWidth("ID", 50);
            control.GridControl.SetColumnWidth("FIELDNAME", 150);
            control.GridControl.SetColumnWidth("DESCRIPTION", 500);

            this.Combo.KeyUp += control_KeyUp;
            this.Combo.Leave += control_Leave;
        }

        void control_Leave(object sender, EventArgs e)
        {
            this.CloseEditor();
        }

        void control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.CloseEditor();
            }
        }
        /// <summary>
        /// Returns true only when the combo yields an id and a text and that id differs from the
        /// column's current FieldID. The cell's column must be a QuoteListColumn, or the as-cast
        /// yields null and reading FieldID throws.
        /// </summary>
        internal bool HasValueChange(FieldListCombo combo, Cell cell)
        {
            string id;
            string text;
            if (combo.TryValueAndText(out id, out text) && id != (cell.ParentColumn as QuoteListColumn).FieldID)
                return true;
            return false;
        }

        /// <summary>
        /// Re-reads the settings first. A change is applied only if a non-empty value is selected,
        /// and editingCell must then be a ColumnManagerCell. In every case the combo is removed
        /// from the grid and hidden.
        /// </summary>
        public void CloseEditor()
        {
            FieldListCombo control = TemplateControl as FieldListCombo;

            control.InitSettings(FIELDMAP_COMBOBOX_COLUMNS, FIELDMAP_COMBOBOX_SORT_COLUMN);

            if (HasValueChange(control, editingCell))
            {
                if (!string.IsNullOrEmpty(control.GridControl.SelectedValue))
                {
                    QuoteListColumn column = (editingCell as ColumnManagerCell).ParentColumn as QuoteListColumn;
                    column.ChangeFieldId(control.GridControl.SelectedValue, control.GridControl.SelectedText);
                }
            }
            if (parentControl != null)
            {
                parentControl.Controls.Remove(TemplateControl);
            }
            TemplateControl.Visible = false;
        }
        private FieldListCombo Combo
        {
            get
            {
                return TemplateControl as FieldListCombo;
            }
        }

        /// <summary>
        /// The combo is shrunk to zero size before ActivateControlCore, which resizes it through
        /// SetNewAppearance. Column infos and the data source are reloaded from settings on each
        /// activation, so the combo reflects the current settings.
        /// </summary>
        internal void ActivateControl(QuoteGrid grid, Cell cell)
        {
            parentControl = grid;

            FieldListCombo control = TemplateControl as FieldListCombo;
            control.AutoSize = false;
            control.Size = new System.Drawing.Size(0, 0);

            ActivateControlCore(this.TemplateControl, cell);
            
            control.SetColumnInfos(AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_COLUMNS, "ID;FIELDNAME;DESCRIPTION"),
                    AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_SORT_COLUMN, ""));
            control.SetDataSource();

            TemplateControl.Location = ((VisualGridElement)cell).Bounds.Location;
            parentControl.Controls.Add(TemplateControl);
            control.Text = "";
            // immer den Popup anzeigen...
            control.ShowPopup();
            // Preselection happens after the popup is shown and the text is cleared, so the
            // column's current field is highlighted in the open list.
            control.SelectField((cell.ParentColumn as QuoteListColumn).FieldID);
        }

        /// <summary>
        /// Does nothing until a cell is being edited. The width comes from the column, but the
        /// height is read back from the combo only after the appearance is applied, because the
        /// font can change it. Setting MinimumSize and MaximumSize to the same size pins the combo.
        /// </summary>
        private void SetNewAppearance(Look.IAppearance appearance)
        {
            if (editingCell != null)
            {
                FieldListCombo control = TemplateControl as FieldListCombo;

                int width = editingCell.ParentColumn.Width;

                control.Width = width;

                ReportGridCell reportCell = new ReportGridCell();
                control.ApplyAppearance(appearance);
                //update height and width due to changes in fonts
                int height = control.GetSourceControlHeight();
                System.Drawing.Size size = new System.Drawing.Size(width, height);
                control.MaximumSize = control.MinimumSize = size;
                control.Size = size;
            }
        }
        /// <summary>
        /// Assumes the cell's viewer is a BaseCellViewer whose ValuePainter is a ContentPainter;
        /// otherwise the casts throw.
        /// </summary>
        protected override void ActivateControlCore(System.Windows.Forms.Control control, Xceed.Grid.Cell cell)
        {
            base.ActivateControlCore(control, cell);
            editingCell = cell;
            SetNewAppearance(((Look.ContentPainter)((BaseCellViewer)cell.CellViewerManager).ValuePainter).Appearance);
        }
        #region IQuotelistCellEditor Members

        /// <summary>
        /// The getter returns the selected field id rather than the typed text, and returns an
        /// empty string when nothing is selected. The setter writes the combo's visible text.
        /// </summary>
        public string Text
        {
            get 
            {
                FieldListCombo control = TemplateControl as FieldListCombo;
                if (!string.IsNullOrEmpty(control.GridControl.SelectedValue))
                {
                    return control.GridControl.SelectedValue;
                }
                else
                {
                    return string.Empty;
                }
            }
            set 
            {
                (TemplateControl as FieldListCombo).Text = value;
            }
        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            FieldListCombo combobox = TemplateControl as FieldListCombo;
            combobox.KeyUp -= control_KeyUp;
            combobox.Leave -= control_Leave;
            base.Dispose(disposing);
        }
    }
}
