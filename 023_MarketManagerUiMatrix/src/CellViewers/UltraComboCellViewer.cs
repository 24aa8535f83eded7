/*
 * Hosts an Infragistics UltraCombo as an in-cell editor bound to a DataTable, with one column
 * supplying the shown text and another the stored value. The constructor binds and lays out the
 * combo and selects the row that matches the cell's value. Paint repeats that selection and places
 * the control over the cell. A selection change, the Return key and leaving the control each write
 * the selected row's value and display text back to the cell through SetValueAndText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Raldator.Gdi;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for UltraComboCellViewer.
	/// </summary>
	public class UltraComboCellViewer:ControlCellViewer
	{
		/// <summary>
		/// The setter only replaces the field. The combo's DataSource stays bound to the table
		/// given to the constructor, while SetEditorValue searches the new table.
		/// </summary>
		public DataTable DataTable
		{
			get { return dataTable;}
			set { dataTable=value;}
		}

		public UltraCombo ComboBox
		{
			get { return editorControl;}
		}

		/// <summary>
		/// When a table is given, both column indexes index its columns directly, so they must be
		/// in range.
		/// </summary>
		public UltraComboCellViewer(Painters painters, Control parentControl, MatrixCell cell, DataTable table, int displayColumnIndex, int valueColumnIndex, bool withManualInput, bool valueColumnIsVisible):base(painters, parentControl, cell)
		{
			dataTable = table;
			this.displayColumnIndex = displayColumnIndex;
			this.valueColumnIndex = valueColumnIndex;
			this.withManualInput = withManualInput;
			this.valueColumnIsVisible = valueColumnIsVisible;
			this.editorControl = new UltraCombo();
			editorControl.NullText = "(none)";
			editorControl.Appearance.BackColor = System.Drawing.Color.White;
			editorControl.ValueChanged += new EventHandler(this.editorControl_ValueChanged);
			this.Control = this.editorControl;
			if (dataTable != null)
			{
				editorControl.DataSource = dataTable;
				// Hides the value column in the dropdown when it is not meant to be visible. A
				// negative index skips this step.
				if (!this.valueColumnIsVisible && this.valueColumnIndex >= 0)
				{
					editorControl.DisplayLayout.Bands[0].Columns[this.valueColumnIndex].Hidden = true;
				}
				editorControl.DisplayMember = dataTable.Columns[this.displayColumnIndex].ColumnName;
				editorControl.ValueMember = dataTable.Columns[this.valueColumnIndex].ColumnName;
				// With manual input the user may type free text (DropDown). Otherwise only list
				// entries can be chosen (DropDownList).
				editorControl.DropDownStyle = withManualInput ? UltraComboStyle.DropDown : UltraComboStyle.DropDownList;
				SetEditorValue();
				int items=dataTable.Rows.Count;
				// Up to 25 rows show as they are, and larger lists are capped at 20 visible items.
				// For example, 25 rows gives 25 and 30 rows gives 20.
				items = items > 25 ? 20 : items;
				editorControl.MaxDropDownItems = items;
				// Column headers are hidden when the table has a single column or when the value
				// column is hidden.
				if (dataTable.Columns.Count ==1 || !this.valueColumnIsVisible)
				{
					editorControl.DisplayLayout.Bands[0].ColHeadersVisible=false;
				}
				if (!valueColumnIsVisible)
				{
					// Widens the display column to at least the cell width and never narrows it.
					editorControl.DisplayLayout.Bands[0].Columns[this.displayColumnIndex].Width = Math.Max(cell.Width, editorControl.DisplayLayout.Bands[0].Columns[this.displayColumnIndex].Width);
				}
			}
		}

		/// <summary>
		/// Writes back only when a row is selected, so typed text that matches no row does not
		/// change the cell.
		/// </summary>
		private void editorControl_ValueChanged(object sender, EventArgs e)
		{
			UltraCombo eControl = editorControl;
			if (eControl != null && eControl.SelectedRow != null)
			{
				Cell.SetValueAndText(eControl.SelectedRow.Cells[valueColumnIndex].Value, eControl.SelectedRow.Cells[displayColumnIndex].Value.ToString());
			}
		}

		protected override void control_KeyUp(object sender, KeyEventArgs e)
		{
			// Return commits the selected row in the same way as a value change does.
			if (e.KeyCode == Keys.Return)
			{
				UltraCombo eControl = editorControl;
				if (eControl != null && eControl.SelectedRow != null)
				{
					Cell.SetValueAndText(eControl.SelectedRow.Cells[valueColumnIndex].Value, eControl.SelectedRow.Cells[displayColumnIndex].Value.ToString());
				}
			}
		}

		protected override void control_Leave(object sender, EventArgs e)
		{
			UltraCombo eControl = editorControl;
			if (eControl != null && eControl.SelectedRow != null)
			{
				Cell.SetValueAndText(eControl.SelectedRow.Cells[valueColumnIndex].Value, eControl.SelectedRow.Cells[displayColumnIndex].Value.ToString());
			}
		}

		/// <summary>
		/// Re-syncs the selection from the cell's current value before showing the control, and
		/// then sizes and moves it over the cell.
		/// </summary>
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics)
		{
			SetEditorValue();
			this.editorControl.Bounds = cell.RelativeRectangle;
			this.editorControl.Location = cell.RelativeLocation;
			this.editorControl.Visible = true;
		}

		public override void Dispose()
		{
			// Removes the handler that the constructor attached before the base disposes the
			// viewer.
			this.editorControl.ValueChanged -= new EventHandler(this.editorControl_ValueChanged);
			base.Dispose();
		}

		private void SetEditorValue()
		{
			// A null value clears the combo and turns it red. A value that matches no row leaves
			// the current selection and colour as they are.
			if (Cell.Value != null)
			{
				for (int i=0;dataTable != null && i<dataTable.Rows.Count;i++)
				{
					if (EqualsValue(dataTable.Rows[i], Cell.Value))
					{
						// Row i of the combo is taken as the match for table row i.
						this.editorControl.SelectedRow = this.editorControl.Rows[i];
						this.editorControl.Text = this.editorControl.Rows[i].Cells[displayColumnIndex].Value.ToString();
						this.editorControl.Appearance.BackColor = System.Drawing.Color.White;
						break;
					}
				}
			}
			else
			{
				this.editorControl.Value = null;
				this.editorControl.Appearance.BackColor = System.Drawing.Color.Red;
			}
		}

		/// <summary>
		/// Compares by reference first, then falls back to equal hash codes. For example, a boxed
		/// int 5 and a boxed long 5 are different objects, but both hash to 5, so they count as
		/// equal.
		/// </summary>
		private bool EqualsValue(DataRow row, object value)
		{
			// CAUTION: the row Value can but does not has to be null or DBNull.Value;

			bool bEqual = (row[valueColumnIndex] == value);

			if (bEqual == false)
			{
				if (value != null && row[valueColumnIndex] != null)
				{
					//if variants are stored - use their int values for comparison
					//that way, the variant is also recounized if the stored types differ - int != Int32 != Int64 but int values are equal
					if (row[valueColumnIndex].GetHashCode() == value.GetHashCode())
						bEqual = true;
				}
			}
			return bEqual;
		}

		private DataTable dataTable;

		private UltraCombo editorControl = null;

		private bool withManualInput = false;

		/// <summary>
		/// Index of the column that supplies the text shown in the combo and written to the cell.
		/// </summary>
		private int displayColumnIndex = 0;

		/// <summary>
		/// Index of the column whose value is written to the cell and compared by EqualsValue.
		/// </summary>
		private int valueColumnIndex = 0;

		private bool valueColumnIsVisible = true;
	}
}
