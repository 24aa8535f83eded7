/*
 * Drop-down editor whose choices are the rows of a DataTable, with one column shown as text and
 * one used as the stored value. ShowEditor builds a ThemeCombo, widens the visible columns to fit
 * their contents, selects the row matching the cell's value and limits the list height. Committing
 * writes the selected row's value and text to the cell, and GetText does the same lookup without a
 * control; both match rows through EqualsValue.
 */
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using System;
using System.Data;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;
using System.Linq;

namespace MarketManager.Ui.Matrix.CellEditors
{
	public class ListCellEditor : CellEditor
	{
        public ThemeCombo EditorControl
		{
			get	{ return Control as ThemeCombo; }
		}    
        
        private DataTable dataTable;
        public DataTable DataTable
		{
			get {return dataTable;}
			set {dataTable = value;}
		}    
        
        /// <summary>
        /// True lets the user type free text (DropDown); false restricts input to list rows
        /// (DropDownList).
        /// </summary>
        private bool withManualInput = false;

        /// <summary>
        /// Both default to column 0, so a table given without column names displays and stores its
        /// first column.
        /// </summary>
        private int displayColumnIndex = 0;
        private int valueColumnIndex = 0;
        private bool valueColumnIsVisible = true;

        public ListCellEditor(DataTable table) : this(table, "", "", false, true) { }
        public ListCellEditor(DataTable table, bool withManualInput) : this(table, "", "", withManualInput, true) { }
        public ListCellEditor(DataTable table, string displayColumn, string valueColumn, bool withManualInput)
            : this(table, displayColumn, valueColumn, withManualInput, true) { }
        /// <summary>
        /// Names are matched exactly; an empty or unmatched name leaves its index at 0, and if
        /// several columns share a name the last one wins.
        /// </summary>
        public ListCellEditor(DataTable table, string displayColumn, string valueColumn, bool withManualInput, bool valueColumnIsVisible)
        {
            dataTable = table;
            for (int index = 0; index < table.Columns.Count; index++)
            {
                if (!string.IsNullOrEmpty(displayColumn) && table.Columns[index].ColumnName == displayColumn)
                {
                    displayColumnIndex = index;
                }
                if (!string.IsNullOrEmpty(valueColumn) && table.Columns[index].ColumnName == valueColumn)
                {
                    valueColumnIndex = index;
                }
            }
            this.withManualInput = withManualInput;
            this.valueColumnIsVisible = valueColumnIsVisible;
        }

        public ListCellEditor(DataTable table, int displayColumnIndex, int valueColumnIndex, bool withManualInput) : this(table, displayColumnIndex, valueColumnIndex, withManualInput, true) { }
        public ListCellEditor(DataTable table, int displayColumnIndex, int valueColumnIndex, bool withManualInput, bool valueColumnIsVisible)
        {
            dataTable = table;
            this.displayColumnIndex = displayColumnIndex;
            this.valueColumnIndex = valueColumnIndex;
            this.withManualInput = withManualInput;
            this.valueColumnIsVisible = valueColumnIsVisible;
        }
		
		public override void ShowEditor(Control parentControl, MatrixCell cell)
		{
            ThemeCombo editor = new ThemeCombo(true);
            editor.Textbox.KeyDown += new KeyEventHandler(Textbox_KeyDown);
			editor.Text = cell.Text;
			editor.AutoSize = false;
			AppearanceUtil.ApplyAppearance(editor, cell.GetAppearance());
            
            if (dataTable != null)
			{
				editor.DataSource = dataTable;
				if (!valueColumnIsVisible && valueColumnIndex >= 0)
					editor.DisplayLayout.Bands[0].Columns[valueColumnIndex].Hidden = true;
				int width = 0;
				using (GdiGraphics dc = new GdiGraphics(System.Drawing.Graphics.FromHwnd(parentControl.Handle), true))
				{
					dc.Font = new GdiFont(editor.Font);
					// Each visible column starts from the cell's width and grows to its widest
					// value measured in the editor font, plus 5 pixels: cell width 80 and a widest
					// text of 120 give 125. Grid column i is measured against table column i, and
					// the cast to ValueCell throws for other cell types.
					for (int iBandCount = 0 ; iBandCount<editor.DisplayLayout.Bands[0].Columns.Count ; iBandCount++)
					{
						if(!editor.DisplayLayout.Bands[0].Columns[iBandCount].Hidden)
						{
                            width = ((ValueCell)cell).Width;
							foreach (DataRow row in dataTable.Rows)
							{ 
								object objVal = row[dataTable.Columns[iBandCount]];
								if (objVal != null)
								{
									width = Math.Max(width, dc.MeasureString(objVal.ToString()).Width);
								}
							}    
							editor.DisplayLayout.Bands[0].Columns[iBandCount].Width= width+5;
						}
					}
					dc.Font = null;
				}
				
				editor.DisplayMember = dataTable.Columns[displayColumnIndex].ColumnName;
				editor.ValueMember = dataTable.Columns[valueColumnIndex].ColumnName;
				editor.DropDownStyle = withManualInput ? UltraComboStyle.DropDown : UltraComboStyle.DropDownList;
				
				// To set the selected row we can iterate through the list looking for a match
				// and initializing everything appropriately in the case that there is one.
                for (int j = 0; j < dataTable.Rows.Count; j++)
				{
					if (EqualsValue(dataTable.Rows[j], cell.Value))
					{
						editor.SelectedRow = editor.Rows[j];
						editor.Text = editor.Rows[j].Cells[displayColumnIndex].Value.ToString();
						break;
					}
				}
				
				// Lists of more than 25 rows show 20 at a time, and shorter lists show every row:
				// 30 rows give 20, 25 give 25.
				int dropDownItems = dataTable.Rows.Count;
				dropDownItems = dropDownItems > 25 ? 20 : dropDownItems;
				editor.MaxDropDownItems = dropDownItems;
				editor.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;

                // Headers are hidden when there is only one column or the value column is hidden;
                // in the second case the display column is also made at least as wide as the cell.
                if (dataTable.Columns.Count == 1 || !valueColumnIsVisible)
					editor.DisplayLayout.Bands[0].ColHeadersVisible = false;
                if (!valueColumnIsVisible)
                    editor.DisplayLayout.Bands[0].Columns[displayColumnIndex].Width = Math.Max(cell.Width, editor.DisplayLayout.Bands[0].Columns[displayColumnIndex].Width);
			}
            ActivateControlCore(parentControl, editor, cell);
        }

        private void Textbox_KeyDown(object sender, KeyEventArgs e)
        {
        }


		/// <summary>
		/// To set the value of our view back to the cell we need to
		/// override SetValue for all cases.
		/// </summary>
        /// <param name="control"></param>
        /// <param name="cell"></param>
		protected override void SetValueToCell(Control control, MatrixCell cell)
		{
            // Without a selected row nothing is written, so text typed in manual-input mode that
            // matches no row is not committed.
            ThemeCombo uiEditor = control as ThemeCombo;
            if (uiEditor != null && uiEditor.SelectedRow != null)
                cell.SetValueAndText(uiEditor.SelectedRow.Cells[valueColumnIndex].Value, uiEditor.SelectedRow.Cells[displayColumnIndex].Value.ToString());
		}

        /// <summary>
        /// Returns an empty string for a null value or when no row matches.
        /// </summary>
        public string GetText(object value)
        {
            if (value != null)
            {
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (EqualsValue(dr, value))
                    { return dr[displayColumnIndex].ToString(); }
                }
            }
            return "";
        }
        /// <summary>
        /// No selection counts as no change; otherwise Equals on the boxed values decides, so a
        /// stored int 1 and a long 1 count as different.
        /// </summary>
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            if (EditorControl.SelectedRow == null)
                return false;
            return !EditorControl.SelectedRow.Cells[valueColumnIndex].Value.Equals(cell.Value);
        }

        /// <summary>
        /// A match is the same object, or two non-null values with equal GetHashCode results: a
        /// row's boxed int 5 and a separately boxed int 5 are different objects but match through
        /// their hash codes.
        /// </summary>
        private bool EqualsValue(DataRow row, object value)
        {
            return row[valueColumnIndex] == value ||
                    (value != null && row[valueColumnIndex] != null && row[valueColumnIndex].GetHashCode() == value.GetHashCode());
        }
	}
}
