// Stand-in for Xceed Grid's cell viewer and cell editor managers and the grid's editor controls:
// the paint, measure and activation methods that the project's viewers and editors override.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid.Viewers
{
    /// <summary>Paints the cells of a column; subclasses override the paint and measure methods.</summary>
    public class CellViewerManager : IDisposable
    {
        protected virtual void PaintCellBackground(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
        }

        protected virtual void PaintCellForeground(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
        }

        protected virtual int GetFittedWidthCore(Cell cell, AutoWidthMode mode, Graphics graphics, bool printing)
        {
            return (int)Math.Ceiling(graphics.MeasureString(cell.GetDisplayText(), cell.Font).Width) + 6;
        }

        protected virtual int GetFittedHeightCore(Cell cell, AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing)
        {
            return (int)Math.Ceiling(cell.Font.GetHeight(graphics)) + 4;
        }

        internal void PaintCellBackgroundInternal(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
            PaintCellBackground(cell, e, ref handled);
        }

        internal void PaintCellForegroundInternal(Cell cell, GridPaintEventArgs e, ref bool handled)
        {
            PaintCellForeground(cell, e, ref handled);
        }

        internal int GetFittedWidthInternal(Cell cell, AutoWidthMode mode, Graphics graphics)
        {
            return GetFittedWidthCore(cell, mode, graphics, false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Xceed.Grid.Editors
{
    public class QueryEditorInputKeyEventArgs : EventArgs
    {
        public QueryEditorInputKeyEventArgs(Keys keyData)
        {
            KeyData = keyData;
        }

        public Keys KeyData { get; private set; }
        public bool IsInputKey { get; set; }
    }

    public delegate void QueryEditorInputKeyEventHandler(object sender, QueryEditorInputKeyEventArgs e);

    /// <summary>
    /// Edits cells with a control that it places over the cell being edited; subclasses override the
    /// activation and appearance methods.
    /// </summary>
    public class CellEditorManager : IDisposable
    {
        private readonly Control templateControl;
        private Cell editingCell;

        public CellEditorManager(Control templateControl, bool inPlace, bool handleActivationClick)
        {
            this.templateControl = templateControl;
            templateControl.Visible = false;
            templateControl.KeyDown += TemplateControl_KeyDown;
            templateControl.Leave += TemplateControl_Leave;
        }

        public Control TemplateControl
        {
            get { return templateControl; }
        }

        /// <summary>The control while it edits a cell, else null.</summary>
        public Control Control
        {
            get { return editingCell == null ? null : templateControl; }
        }

        public event QueryEditorInputKeyEventHandler QueryInputKey;

        internal void ActivateControl(GridControl grid, Cell cell)
        {
            editingCell = cell;
            if (templateControl.Parent != grid)
            {
                grid.Controls.Add(templateControl);
            }
            ActivateControlCore(templateControl, cell);
            SetControlAppearanceCore(templateControl, cell);
            templateControl.Bounds = cell.Bounds;
            templateControl.Visible = true;
            templateControl.BringToFront();
            templateControl.Focus();
        }

        /// <summary>
        /// Hides the control and gives the focus back to the grid; the control's Leave is where the
        /// editors write the cell (the manager does not).
        /// </summary>
        internal void DeactivateControl()
        {
            editingCell = null;
            if (templateControl.ContainsFocus && templateControl.Parent != null)
            {
                templateControl.Parent.Focus();
            }
            templateControl.Visible = false;
        }

        internal bool IsActivationKey(Cell cell, Keys keyData)
        {
            return IsActivationKeyCore(cell, keyData);
        }

        private void TemplateControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (QueryInputKey != null)
            {
                QueryInputKey(this, new QueryEditorInputKeyEventArgs(e.KeyData));
            }
            if (editingCell == null) return;
            if (e.KeyCode == Keys.Enter)
            {
                editingCell.LeaveEdit(true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                editingCell.LeaveEdit(false);
                e.Handled = true;
            }
        }

        private void TemplateControl_Leave(object sender, EventArgs e)
        {
            if (editingCell != null) editingCell.LeaveEdit(true);
        }

        /// <summary>Readies the control for the cell: it shows the cell's value.</summary>
        protected virtual void ActivateControlCore(Control control, Cell cell)
        {
            control.Text = cell.GetDisplayText();
        }

        /// <summary>Gives the control the cell's colours and font.</summary>
        protected virtual void SetControlAppearanceCore(Control control, Cell cell)
        {
            control.BackColor = cell.BackColor;
            control.ForeColor = cell.ForeColor;
            control.Font = cell.Font;
        }

        protected virtual bool IsActivationCharCore(Cell cell, char charCode)
        {
            return !char.IsControl(charCode);
        }

        protected virtual bool IsActivationKeyCore(Cell cell, Keys keyData)
        {
            return keyData == Keys.F2 || keyData == Keys.Enter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                templateControl.KeyDown -= TemplateControl_KeyDown;
                templateControl.Leave -= TemplateControl_Leave;
            }
        }
    }

    /// <summary>Text box that the grid edits text cells with.</summary>
    public class GridTextBox : TextBox
    {
        public bool SelectOnFocus { get; set; }
    }

    /// <summary>Date picker that the grid edits date cells with.</summary>
    public class GridDateTimePicker : DateTimePicker
    {
    }

    /// <summary>Check box that the grid edits boolean cells with.</summary>
    public class GridCheckBox : CheckBox
    {
    }
}
