// Stand-in for Xceed Grid's cells: Cell, ValueCell, DataCell and ColumnManagerCell, with the members
// the project's code calls or overrides. A cell holds its value and paints through its viewer.
using System;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers;

namespace Xceed.Grid
{
    public abstract class Cell : VisualGridElement
    {
        private object value;
        private string fieldName;
        internal Column parentColumn;
        internal CellRow parentRow;
        private CellViewerManager cellViewerManager;
        private CellEditorManager cellEditorManager;
        private HorizontalAlignment? horizontalAlignment;
        private VerticalAlignment? verticalAlignment;
        private string formatSpecifier;

        protected Cell()
        {
        }

        protected Cell(Column parentColumn)
        {
            this.parentColumn = parentColumn;
            if (parentColumn != null) fieldName = parentColumn.FieldName;
        }

        protected Cell(Cell template)
        {
            CopyFrom(template);
        }

        internal void CopyFrom(Cell template)
        {
            if (template == null) return;
            fieldName = template.fieldName;
            parentColumn = template.parentColumn;
            value = template.value;
            cellViewerManager = template.cellViewerManager;
            cellEditorManager = template.cellEditorManager;
            horizontalAlignment = template.horizontalAlignment;
            verticalAlignment = template.verticalAlignment;
            formatSpecifier = template.formatSpecifier;
            ReadOnly = template.ReadOnly;
        }

        /// <summary>Makes an empty cell of the same kind; rows copy their cells through it.</summary>
        protected virtual Cell CreateInstance()
        {
            return (Cell)Activator.CreateInstance(GetType(), true);
        }

        internal Cell CreateCopy()
        {
            return CreateInstance();
        }

        /// <summary>Names the column this cell belongs to (designer use).</summary>
        public void Initialize(string fieldName)
        {
            this.fieldName = fieldName;
            if (parentRow != null) parentRow.Cells.Adopt(this);
        }

        public override GridControl GridControl
        {
            get { return parentRow == null ? null : parentRow.GridControl; }
        }

        public string FieldName
        {
            get { return parentColumn != null ? parentColumn.FieldName : fieldName; }
        }

        public Column ParentColumn
        {
            get { return parentColumn; }
        }

        public CellRow ParentRow
        {
            get { return parentRow; }
        }

        public virtual object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                Invalidate();
            }
        }

        /// <summary>The cell's viewer, else its column's.</summary>
        public CellViewerManager CellViewerManager
        {
            get { return cellViewerManager ?? (parentColumn == null ? null : parentColumn.CellViewerManager); }
            set { cellViewerManager = value; Invalidate(); }
        }

        /// <summary>The cell's editor, else its column's.</summary>
        public CellEditorManager CellEditorManager
        {
            get { return cellEditorManager ?? (parentColumn == null ? null : parentColumn.CellEditorManager); }
            set { cellEditorManager = value; }
        }

        /// <summary>The editor while the cell is being edited, else null.</summary>
        public CellEditorManager CellEditor
        {
            get { return IsBeingEdited ? CellEditorManager : null; }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment ?? (parentColumn == null ? HorizontalAlignment.Left : parentColumn.HorizontalAlignment); }
            set { horizontalAlignment = value; }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment ?? (parentColumn == null ? VerticalAlignment.Middle : parentColumn.VerticalAlignment); }
            set { verticalAlignment = value; }
        }

        public string FormatSpecifier
        {
            get { return formatSpecifier ?? (parentColumn == null ? "" : parentColumn.FormatSpecifier); }
            set { formatSpecifier = value; }
        }

        public override bool ReadOnly
        {
            get { return base.ReadOnly || (parentColumn != null && parentColumn.ReadOnly) || (parentRow != null && parentRow.ReadOnly); }
            set { base.ReadOnly = value; }
        }

        internal override Color ParentElementColor(bool back)
        {
            if (parentRow != null) return back ? parentRow.BackColor : parentRow.ForeColor;
            return base.ParentElementColor(back);
        }

        internal override Font ParentFont()
        {
            return parentRow != null ? parentRow.Font : base.ParentFont();
        }

        public bool IsBeingEdited { get; private set; }

        /// <summary>Starts editing with the editor's control over the cell.</summary>
        internal void EnterEdit()
        {
            var editor = CellEditorManager;
            var grid = GridControl;
            if (IsBeingEdited || ReadOnly || editor == null || grid == null) return;
            IsBeingEdited = true;
            editor.ActivateControl(grid, this);
        }

        /// <summary>Ends editing: the editor's control is hidden and the grid gets the focus back.</summary>
        public void LeaveEdit(bool commit)
        {
            // The commit argument is ignored and the editor's value is never written back here,
            // while Xceed's LeaveEdit(true) commits the edited value and LeaveEdit(false) discards
            // it.
            if (!IsBeingEdited) return;
            IsBeingEdited = false;
            var editor = CellEditorManager;
            if (editor != null) editor.DeactivateControl();
        }

        /// <summary>The value as text, formatted with the format specifier.</summary>
        internal string GetDisplayText()
        {
            var value = Value;
            if (value == null || value is DBNull) return "";
            var formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(FormatSpecifier))
            {
                return formattable.ToString(FormatSpecifier, null);
            }
            return value.ToString();
        }

        internal void Paint(Graphics graphics)
        {
            var style = GetDisplayVisualStyle(parentRow != null && parentRow.IsSelected ? VisualGridElementState.Selected : VisualGridElementState.Normal);
            var e = new GridPaintEventArgs(graphics, Bounds, style);
            var viewer = CellViewerManager;
            bool handled = false;
            if (viewer != null) viewer.PaintCellBackgroundInternal(this, e, ref handled);
            if (!handled) PaintBackground(e);
            handled = false;
            if (viewer != null) viewer.PaintCellForegroundInternal(this, e, ref handled);
            if (!handled) PaintForeground(e);
        }

        protected override void PaintBackground(GridPaintEventArgs e)
        {
            using (var brush = new SolidBrush(e.DisplayVisualStyle.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.DisplayRectangle);
            }
            var grid = GridControl;
            if (grid != null)
            {
                using (var pen = new Pen(grid.GridLineColor))
                {
                    var r = e.DisplayRectangle;
                    e.Graphics.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                    e.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                }
            }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            var format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
            format.Alignment = HorizontalAlignment == HorizontalAlignment.Right ? StringAlignment.Far
                : HorizontalAlignment == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            format.LineAlignment = VerticalAlignment == VerticalAlignment.Top ? StringAlignment.Near
                : VerticalAlignment == VerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            var r = e.DisplayRectangle;
            r.Inflate(-2, 0);
            using (var brush = new SolidBrush(e.DisplayVisualStyle.ForeColor))
            {
                e.Graphics.DrawString(GetDisplayText(), Font, brush, r, format);
            }
        }

        protected internal override void OnDoubleClick(EventArgs e)
        {
            EnterEdit();
        }

        protected internal override void OnClick(EventArgs e)
        {
            if (parentRow != null) parentRow.OnClick(e);
            var grid = GridControl;
            if (grid != null) grid.CurrentCell = this;
            if (grid != null && grid.SingleClickEdit) EnterEdit();
        }

        protected internal override void OnKeyDown(KeyEventArgs e)
        {
            var editor = CellEditorManager;
            if (editor != null && !IsBeingEdited && editor.IsActivationKey(this, e.KeyData))
            {
                EnterEdit();
            }
        }
    }

    public class ValueCell : Cell
    {
        public ValueCell()
        {
        }

        public ValueCell(Column parentColumn)
            : base(parentColumn)
        {
        }

        protected ValueCell(ValueCell template)
            : base(template)
        {
        }
    }

    public class DataCell : Cell
    {
        public DataCell()
        {
        }

        public DataCell(Column parentColumn)
            : base(parentColumn)
        {
        }

        protected DataCell(DataCell template)
            : base(template)
        {
        }
    }

    /// <summary>The title cell of a column in the column manager row; a click sorts by the column.</summary>
    public class ColumnManagerCell : Cell
    {
        public ColumnManagerCell()
        {
        }

        public ColumnManagerCell(Column parentColumn)
            : base(parentColumn)
        {
        }

        public override object Value
        {
            get { return ParentColumn == null ? base.Value : ParentColumn.Title; }
            set { base.Value = value; }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            base.PaintForeground(e);
            if (ParentColumn != null && ParentColumn.SortDirection != SortDirection.None && ParentColumn.SortDirection != SortDirection.NoSort)
            {
                var r = e.DisplayRectangle;
                int x = r.Right - 10, y = r.Top + r.Height / 2;
                var points = ParentColumn.SortDirection == SortDirection.Ascending
                    ? new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) }
                    : new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
                using (var brush = new SolidBrush(e.DisplayVisualStyle.ForeColor))
                {
                    e.Graphics.FillPolygon(brush, points);
                }
            }
        }

        protected internal override void OnClick(EventArgs e)
        {
            var grid = GridControl;
            if (grid != null && ParentColumn != null && ParentColumn.CanBeSorted)
            {
                grid.SortBy(ParentColumn, (Control.ModifierKeys & Keys.Control) == Keys.Control);
            }
        }

        protected internal override void OnDoubleClick(EventArgs e)
        {
        }
    }
}
