/*
 * Edits which data field a value cell's column shows, using a FieldListCombo drop-down of the
 * available fields. The combo's visible columns and sort column are read from application settings
 * when the editor opens and saved back under the same keys when it closes. Committing copies the
 * chosen field's ID and name into the column property.
 */
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Controls;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Data;
using System.Data;
namespace MarketManager.Ui.Matrix.CellEditors
{
    public class FieldIdCellEditor : CellEditor
    {
        /// <summary>
        /// Settings keys, read in ShowEditor and written in CloseControl for the combo layout.
        /// </summary>
        private static string FIELDMAP_COMBOBOX_COLUMNS = "FIELDMAP_COMBOBOX_COLUMNS";
        private static string FIELDMAP_COMBOBOX_SORT_COLUMN = "FIELDMAP_COMBOBOX_SORT_COLUMN";

        public FieldListCombo EditorControl
		{
			get { return Control as FieldListCombo; }
		}    
        
        private DataTable dataTable;
        public DataTable DataTable
		{
            get { return dataTable; }
            set { dataTable = value; }
		}    
        
        // Methods
        public FieldIdCellEditor()
        {
        }


        public override void ShowEditor(System.Windows.Forms.Control parentControl, MatrixCell cell)
        {
            FieldListCombo uiEditor = new FieldListCombo(true, true, AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_COLUMNS, "ID;FIELDNAME;DESCRIPTION"), AppUtils.Settings.GetString(FIELDMAP_COMBOBOX_SORT_COLUMN, ""));
            uiEditor.DataTable = uiEditor.GetTable(null);

            // Initial text is the cell's Instrument, else the row's Instrument for a ValueCell,
            // else empty.
            uiEditor.Text = string.IsNullOrEmpty(cell.Instrument) ? 
                (cell is ValueCell)? ((ValueCell)cell).Row.Instrument : "" : cell.Instrument;
            uiEditor.AutoSize = false;
            uiEditor.Size = new Size(0, 0);
            uiEditor.ApplyAppearance(cell.GetAppearance());
            ActivateControlCore(parentControl, uiEditor, cell);
            // The data source and fixed column widths (50, 150, 500) are set after the control is
            // activated; the final SelectField casts the cell to ValueCell, so any other cell type
            // throws here.
            uiEditor.SetDataSource();
            uiEditor.GridControl.SetColumnWidth("ID", 50);
            uiEditor.GridControl.SetColumnWidth("FIELDNAME", 150);
            uiEditor.GridControl.SetColumnWidth("DESCRIPTION", 500);
            uiEditor.ShowPopup();
            uiEditor.SelectField(((ValueCell)cell).Column.ColumnProperty.FieldID);
        }

        public override void CloseControl()
        {
            (Control as FieldListCombo).InitSettings(FIELDMAP_COMBOBOX_COLUMNS, FIELDMAP_COMBOBOX_SORT_COLUMN);
            base.CloseControl();
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
            string fieldID, fieldName;
            // Nothing changes unless the combo yields both an ID and a text; the field name then
            // serves as FieldName, ColumnName and cell text.
            if ((Control as FieldListCombo).TryValueAndText(out fieldID, out fieldName))
            {
                ((ValueCell)cell).Column.ColumnProperty.FieldID = fieldID;
                ((ValueCell)cell).Column.ColumnProperty.FieldName = fieldName;
                ((ValueCell)cell).Column.ColumnProperty.ColumnName = fieldName;
                cell.Text = fieldName;
            }
        }
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            string fieldID, fieldName;
            // Only the field ID is compared, so picking the field that is already set counts as no
            // change.
            if (EditorControl.TryValueAndText(out fieldID, out fieldName) && fieldID != ((ValueCell)cell).Column.ColumnProperty.FieldID)
            {
                return true;
            }
            return false;
        }

    }
}
