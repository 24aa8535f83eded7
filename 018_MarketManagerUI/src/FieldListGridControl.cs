using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui
{
    /// <summary>
    /// The field list of FieldListCombo: a grid of the fields (id, name, description) with one
    /// selected row, whose ValueColumnKey cell is the chosen value and DisplayColumnKey cell its
    /// text. FieldListControlHelper moves the selection from the text control's keys; a click
    /// selects the row under the mouse.
    /// </summary>
    public class FieldListGridControl : UserControl, IPopupControl
    {
        private readonly ThemeGrid grid = new ThemeGrid();
        private int selectedRowIndex = -1;

        /// <summary>
        /// Raised when the grid takes the focus, so the text control can take it back.
        /// </summary>
        public event EventHandler OnFocusChange;

        public FieldListGridControl()
        {
            grid.DisplayLayout.Bands.Add(new UltraGridBand("Band 0", -1));
            // A click selects the field's row (the themes colour the grid by its click action).
            grid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            grid.Dock = DockStyle.Fill;
            grid.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            grid.MouseDown += delegate(object sender, MouseEventArgs e)
            {
                HandleClick(e);
                OnMouseDown(e);
            };
            grid.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
            grid.MouseMove += delegate(object sender, MouseEventArgs e) { OnMouseMove(e); };
            grid.MouseLeave += delegate { OnMouseLeave(EventArgs.Empty); };
            grid.Enter += delegate
            {
                if (OnFocusChange != null)
                {
                    OnFocusChange(this, EventArgs.Empty);
                }
            };
            Controls.Add(grid);
        }

        public ThemeGrid Grid
        {
            get { return grid; }
        }

        public string ValueColumnKey { get; set; }

        public string DisplayColumnKey { get; set; }

        public AutoFitStyle AutoFitStyle
        {
            get { return grid.DisplayLayout.AutoFitStyle; }
            set { grid.DisplayLayout.AutoFitStyle = value; }
        }

        public ColumnsCollection Columns
        {
            get { return grid.DisplayLayout.Bands[0].Columns; }
        }

        public RowsCollection Rows
        {
            get { return grid.Rows; }
        }

        /// <summary>
        /// A new source leaves no row selected.
        /// </summary>
        public object DataSource
        {
            get { return grid.DataSource; }
            set
            {
                grid.DataSource = value;
                selectedRowIndex = -1;
            }
        }

        /// <summary>
        /// -1 is no selection; a value past either end stops at the first row or the last.
        /// </summary>
        public int SelectedRowIndex
        {
            get { return selectedRowIndex; }
            set
            {
                selectedRowIndex = Math.Max(-1, Math.Min(value, grid.Rows.Count - 1));
                foreach (UltraGridRow row in grid.Rows)
                {
                    row.Selected = row.Index == selectedRowIndex;
                }
                grid.ActiveRow = selectedRowIndex < 0 ? null : grid.Rows[selectedRowIndex];
            }
        }

        public IEnumerable<int> SelectedRowIds
        {
            get
            {
                List<int> ids = new List<int>();
                if (selectedRowIndex >= 0)
                {
                    ids.Add(selectedRowIndex);
                }
                return ids;
            }
        }

        /// <summary>
        /// The selected row's value cell as text; null with no row selected.
        /// </summary>
        public string SelectedValue
        {
            get { return GetSelectedText(ValueColumnKey); }
        }

        public string SelectedText
        {
            get { return GetSelectedText(DisplayColumnKey); }
        }

        private string GetSelectedText(string columnKey)
        {
            if (selectedRowIndex < 0 || selectedRowIndex >= grid.Rows.Count || !Columns.Exists(columnKey))
            {
                return null;
            }
            object value = grid.Rows[selectedRowIndex].Cells[columnKey].Value;
            return value == null ? null : value.ToString();
        }

        public void SetColumnWidth(string columnKey, int width)
        {
            if (Columns.Exists(columnKey))
            {
                Columns[columnKey].Width = width;
            }
        }

        public void SetToolTippedColumns(params UltraGridColumn[] columns)
        {
            grid.SetToolTippedColumns(columns);
        }

        /// <summary>
        /// The cell under a point of this control; null off the cells.
        /// </summary>
        public UltraGridCell GetCellFromPoint(Point point)
        {
            UIElement element = grid.DisplayLayout.UIElement.ElementFromPoint(point);
            return element == null ? null : element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
        }

        /// <summary>
        /// Makes the row the active one (the grid stand-in does not scroll).
        /// </summary>
        public void SetRowAsFirstVisibleRow(int index)
        {
            if (index >= 0 && index < grid.Rows.Count)
            {
                grid.ActiveRow = grid.Rows[index];
            }
        }

        #region IPopupControl

        public bool HandleKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Down:
                    SelectedRowIndex++;
                    return true;
                case Keys.Up:
                    SelectedRowIndex--;
                    return true;
            }
            return false;
        }

        public bool HandleClick(MouseEventArgs e)
        {
            UltraGridCell cell = GetCellFromPoint(e.Location);
            if (cell == null)
            {
                return false;
            }
            SelectedRowIndex = cell.Row.Index;
            return true;
        }

        /// <summary>
        /// A wheel turn moves the selection one row, up for a turn away from the user.
        /// </summary>
        public bool HandleMouseWheel(MouseEventArgs e)
        {
            if (e.Delta == 0)
            {
                return false;
            }
            SelectedRowIndex += e.Delta > 0 ? -1 : 1;
            return true;
        }

        #endregion
    }
}
