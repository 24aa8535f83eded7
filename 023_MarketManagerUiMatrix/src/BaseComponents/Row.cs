using System;
using System.Collections.Generic;
using System.Drawing;

using Raldator.Gdi;

using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// A row of the table: the vertical counterpart of Column. It holds one ValueCell for each
    /// column (the cells register themselves), its height and vertical position, and the
    /// selection state the cell viewers paint with.
    /// </summary>
    public class Row : BaseTableElement
    {
        #region variables
        private Cells cells = new Cells();
        private RowType rowType = RowType.ValueRow;
        private bool isSelected = false;
        private bool isHightlighted = false;
        private bool isAlternate = false;
        private StyleProperties styleProperties = new StyleProperties();
        #endregion variables

        #region props

        public Cells Cells
        {
            get { return cells; }
        }

        public RowType RowType
        {
            get { return rowType; }
            set { rowType = value; }
        }

        public virtual int Top
        {
            get { return Relative.Begin; }
            internal set { Relative.Begin = value; }
        }

        public virtual int Bottom
        {
            get { return Relative.End; }
        }

        public virtual int AbsoluteTop
        {
            get { return Absolute.Begin; }
            internal set { Absolute.Begin = value; }
        }

        public virtual int AbsoluteBottom
        {
            get { return Absolute.End; }
        }

        public int MaxHeight
        {
            set { MaxSizeInPoints = value; }
        }

        public int MinHeight
        {
            set { MinSizeInPoints = value; }
        }

        /// <summary>
        /// A hidden row has height 0; a visible one is clamped between its minimum and maximum.
        /// </summary>
        public virtual int Height
        {
            get { return SizeInPoints; }
            set { SizeInPoints = Math.Max(MinSizeInPoints, value); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public bool IsHightlighted
        {
            get { return isHightlighted; }
            set { isHightlighted = value; }
        }

        public bool IsAlternate
        {
            get { return isAlternate; }
            set { isAlternate = value; }
        }

        public StyleProperties StyleProperties
        {
            get { return styleProperties; }
        }

        #endregion props

        #region constructor

        public Row(ITableControl parentGrid)
            : this(parentGrid, RowType.ValueRow)
        {
        }

        public Row(ITableControl parentGrid, RowType rowType)
        {
            this.parentGrid = parentGrid;
            this.rowType = rowType;
        }

        #endregion constructor

        #region interface

        public ValueCell GetCellForColumn(Column column)
        {
            return cells[column];
        }

        /// <summary>
        /// The cells of the given columns in their order; with onlyVisible, hidden columns are
        /// skipped. Columns without a cell in this row give none.
        /// </summary>
        public List<ValueCell> GetCells(IEnumerable<Column> columns, bool onlyVisible)
        {
            List<ValueCell> result = new List<ValueCell>();
            foreach (Column column in columns)
            {
                if (onlyVisible && !column.Visible)
                {
                    continue;
                }
                ValueCell cell = cells[column];
                if (cell != null)
                {
                    result.Add(cell);
                }
            }
            return result;
        }

        /// <summary>
        /// The rectangle lies fully within rect in the vertical direction.
        /// </summary>
        public bool IsFullVerticalVisible(Rectangle rect)
        {
            return Top >= rect.Top && Bottom <= rect.Bottom;
        }

        /// <summary>
        /// The height the highest content of the row's cells needs.
        /// </summary>
        public int GetFittedHeight(GdiGraphics graphics)
        {
            if (!Visible)
                return 0;
            int fittedHeight = 0;
            foreach (ValueCell cell in cells.AllCells)
            {
                if (cell.CellViewer != null && cell.Column != null && cell.Column.Visible)
                {
                    fittedHeight = Math.Max(fittedHeight, cell.CellViewer.GetFittedHeight(graphics, cell));
                }
            }
            return fittedHeight;
        }

        internal override int GetFittedSize()
        {
            if (!Visible)
                return 0;
            int fittedHeight = 0;
            foreach (ValueCell cell in cells.AllCells)
            {
                fittedHeight = Math.Max(fittedHeight, parentGrid.GetFittedSize(cell).Height);
            }
            return fittedHeight;
        }

        /// <summary>
        /// The height of one text line in the largest font of the row's cells, with the viewer's
        /// margins (as CellViewer.GetFittedSize adds them).
        /// </summary>
        public int GetFittedFontHeight(GdiGraphics graphics, Painters painters, ITableControl table)
        {
            int fittedHeight = 0;
            foreach (ValueCell cell in cells.AllCells)
            {
                CellViewer viewer = cell.CellViewer;
                if (viewer != null)
                {
                    int height = CellViewer.GetTextMetricHeight(graphics, cell, painters.GetPainter(viewer), viewer.GetPainterFont(cell));
                    fittedHeight = Math.Max(fittedHeight, height + 2 * viewer.VerticalMargin + 1);
                }
            }
            return fittedHeight;
        }

        public void PaintRow()
        {
            if (parentGrid != null)
            {
                parentGrid.PaintRow(this);
            }
        }

        public void PaintCell(ValueCell cell)
        {
            if (parentGrid != null)
            {
                parentGrid.PaintCell(cell);
            }
        }

        public override void Dispose()
        {
            foreach (ValueCell cell in cells.AllCells)
            {
                cell.Dispose();
            }
            cells.Clear();
            base.Dispose();
        }

        #endregion interface
    }
}
