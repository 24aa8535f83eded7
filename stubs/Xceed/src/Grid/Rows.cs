// Stand-in for Xceed Grid's rows: Row, CellRow with its cells, ValueRow, DataRow, ColumnManagerRow,
// TextRow, SpacerRow, GroupRow and GroupByRow, with the members the project's code calls or overrides.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid.Collections;

namespace Xceed.Grid
{
    /// <summary>
    /// Rows keep their height, visibility and selection state, and once attached to a grid they
    /// make it relayout when size or visibility changes and report selection changes before
    /// invalidating. A selection request is ignored while CanBeSelected is false. Cell rows fill in
    /// their cells on Attach: each grid column without a cell of the same field name gets one from
    /// CreateCell, and the cells are then put in column order. The template constructors copy
    /// settings and cells. CreateCopy makes a blank row of the same type without copying values.
    /// Painting draws the background, then the cells of visible columns that have a width, then the
    /// selection.
    /// </summary>
    public abstract class Row : VisualGridElement, ISupportInitialize
    {
        private int height = 20;
        private bool isSelected;
        private bool visible = true;
        internal GridControl grid;

        protected Row()
        {
            CanBeSelected = true;
        }

        protected Row(Row template)
            : this()
        {
            if (template != null)
            {
                height = template.height;
                visible = template.visible;
                CanBeSelected = template.CanBeSelected;
                ReadOnly = template.ReadOnly;
            }
        }

        public override GridControl GridControl
        {
            get { return grid; }
        }

        public virtual int Height
        {
            get { return height; }
            set
            {
                height = value;
                if (grid != null) grid.Relayout();
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (grid != null) grid.Relayout();
            }
        }

        public bool CanBeSelected { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value && !CanBeSelected) return;
                if (isSelected == value) return;
                isSelected = value;
                OnIsSelectedChanged(EventArgs.Empty);
                if (grid != null)
                {
                    grid.RowSelectionChanged(this);
                }
                Invalidate();
            }
        }

        protected virtual void OnIsSelectedChanged(EventArgs e)
        {
        }

        /// <summary>Makes an empty row of the same kind; the grid copies templates through it.</summary>
        protected virtual Row CreateInstance()
        {
            return (Row)Activator.CreateInstance(GetType(), true);
        }

        internal Row CreateCopy()
        {
            return CreateInstance();
        }

        internal virtual void Attach(GridControl owner)
        {
            grid = owner;
        }

        internal void Detach()
        {
            grid = null;
        }

        protected internal override void OnClick(EventArgs e)
        {
            if (grid != null) grid.SelectRow(this, Control.ModifierKeys);
        }

        protected internal override void OnPaint(GridPaintEventArgs e)
        {
            PaintBackground(e);
            PaintForeground(e);
            if (IsSelected)
            {
                PaintSelectedState(e);
            }
        }

        /// <summary>Draws the selection over the row.</summary>
        protected virtual void PaintSelectedState(GridPaintEventArgs e)
        {
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A row that holds one cell per column.</summary>
    public abstract class CellRow : Row
    {
        private readonly CellList cells;

        protected CellRow()
        {
            cells = new CellList(this);
        }

        protected CellRow(CellRow template)
            : base(template)
        {
            cells = new CellList(this);
            if (template != null)
            {
                foreach (Cell cell in template.Cells)
                {
                    var copy = cell.CreateCopy();
                    copy.CopyFrom(cell);
                    cells.Add(copy);
                }
            }
        }

        public CellList Cells
        {
            get { return cells; }
        }

        /// <summary>Makes the cell of this row for a column.</summary>
        protected virtual Cell CreateCell(Column parentColumn)
        {
            return new ValueCell(parentColumn);
        }

        internal override void Attach(GridControl owner)
        {
            base.Attach(owner);
            foreach (Column column in owner.Columns)
            {
                EnsureCell(column);
            }
            cells.OrderBy(owner.Columns);
        }

        internal void EnsureCell(Column column)
        {
            var cell = cells.Find(column.FieldName);
            if (cell == null)
            {
                cell = CreateCell(column);
                cells.Add(cell);
            }
            cell.parentColumn = column;
        }

        internal void RemoveCell(Column column)
        {
            var cell = cells.Find(column.FieldName);
            if (cell != null) cells.Remove(cell);
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            foreach (Cell cell in cells)
            {
                if (cell.ParentColumn == null || !cell.ParentColumn.Visible || cell.Bounds.Width <= 0) continue;
                cell.Paint(e.Graphics);
            }
        }

        protected override void PaintSelectedState(GridPaintEventArgs e)
        {
        }
    }

    public class ValueRow : CellRow
    {
        public ValueRow()
        {
        }

        public ValueRow(ValueRow template)
            : base(template)
        {
        }
    }

    /// <summary>A data row; the grid makes them from its DataRowTemplate.</summary>
    public class DataRow : CellRow
    {
        private readonly RowSelector rowSelector = new RowSelector();

        public DataRow()
        {
        }

        protected DataRow(DataRow template)
            : base(template)
        {
        }

        protected override Row CreateInstance()
        {
            return new DataRow();
        }

        protected override Cell CreateCell(Column parentColumn)
        {
            return new DataCell(parentColumn);
        }

        public bool AllowCellNavigation { get; set; }

        public RowSelector RowSelector
        {
            get { return rowSelector; }
        }

        /// <summary>Ends the editing of the row's cells, keeping their values.</summary>
        public void EndEdit()
        {
            foreach (Cell cell in Cells)
            {
                if (cell.IsBeingEdited) cell.LeaveEdit(true);
            }
        }
    }

    /// <summary>The header row that shows the column titles; a click on a title sorts by it.</summary>
    public class ColumnManagerRow : CellRow
    {
        public ColumnManagerRow()
        {
            CanBeSelected = false;
        }

        public GradientMap GradientMap { get; set; }

        protected override Cell CreateCell(Column parentColumn)
        {
            return new ColumnManagerCell(parentColumn);
        }

        protected virtual int GetFittedDisplayHeight(AutoHeightMode mode, Graphics graphics, bool printing)
        {
            return (int)Math.Ceiling(Font.GetHeight(graphics)) + 6;
        }

        protected override void PaintBackground(GridPaintEventArgs e)
        {
            if (GradientMap != null)
            {
                GradientMap.Fill(e.Graphics, e.DisplayRectangle);
            }
            else
            {
                using (var brush = new SolidBrush(SystemColors.Control))
                {
                    e.Graphics.FillRectangle(brush, e.DisplayRectangle);
                }
            }
        }

        protected internal override void OnClick(EventArgs e)
        {
        }
    }

    /// <summary>A row that shows one text over the grid's width.</summary>
    public class TextRow : Row
    {
        public TextRow()
        {
        }

        public TextRow(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public bool WordWrap { get; set; }
        public AutoHeightMode AutoHeightMode { get; set; }

        public int GetFittedHeight(AutoHeightMode mode)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                int width = GridControl != null ? GridControl.ClientSize.Width : 1000;
                var size = WordWrap ? graphics.MeasureString(Text ?? "", Font, Math.Max(1, width)) : graphics.MeasureString(Text ?? "", Font);
                return (int)Math.Ceiling(size.Height) + 4;
            }
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
            if (!WordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
            using (var brush = new SolidBrush(e.DisplayVisualStyle.ForeColor))
            {
                e.Graphics.DrawString(Text ?? "", Font, brush, e.DisplayRectangle, format);
            }
        }
    }

    /// <summary>An empty row that leaves a gap.</summary>
    public class SpacerRow : Row
    {
        public SpacerRow()
        {
            Height = 10;
        }
    }

    public class GroupRow : CellRow
    {
        public GroupRow()
        {
        }
    }

    /// <summary>The row that shows which columns the grid is grouped by.</summary>
    public class GroupByRow : Row
    {
        public string NoGroupText { get; set; }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            using (var brush = new SolidBrush(e.DisplayVisualStyle.ForeColor))
            {
                e.Graphics.DrawString(NoGroupText ?? "", Font, brush, e.DisplayRectangle);
            }
        }
    }
}
