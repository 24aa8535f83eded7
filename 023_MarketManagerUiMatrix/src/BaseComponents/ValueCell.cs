#region MarketManager
using System;

using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using System.Drawing;

using Raldator.Gdi;
#endregion


namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// This cell type is the main cell in the matrix control, which contains the 
    /// values       
    /// </summary>
	public class ValueCell : MatrixCell
	{
        #region Fields

        /// <summary>
        /// this cells row
        /// </summary>
        private Row row;

        /// <summary>
        /// this cells column
        /// </summary>
        private Column column;

        #endregion Fields


        #region Properties

        /// <summary>
        /// this cells row
        /// </summary>
        public Row Row
        {
            get { return row; }
            set { row = value; }
        }

        /// <summary>
        /// this cells columns
        /// </summary>
        public Column Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// Bottom edge of the row in table coordinates, taken from the row alone so every cell of a
        /// row shares it.
        /// </summary>
        public int AbsoluteBottom
        {
            get { return row.AbsoluteBottom; }
        }

        /// <summary>
        /// Right edge in table coordinates, computed from the column start plus its width; a column
        /// at 40 with width 60 gives 100.
        /// </summary>
        public int AbsoluteRight
        {
            get { return column.AbsoluteLeft + column.Width; }
        }

        public int AbsoluteTop
        {
            get { return row.AbsoluteTop; }
        }

        public int AbsoluteLeft
        {
            get { return column.AbsoluteLeft; }
        }

        /// <summary>
        /// The width and height slots are clamped to at least Left and Top, so a row or column with
        /// reversed edges never yields a negative extent.
        /// </summary>
        public override GdiRectangle RelativeRectangle
        {
            get { return new GdiRectangle(Left, Top, Math.Max(Left, Right), Math.Max(Top, Bottom)); }
        }

        #region Left Top Right Bottom

        /// <summary>
        /// The bottom of the cell in the control.
        /// </summary>
        public override int Bottom
        {
            // A collapsed row, where Bottom equals Top, keeps its raw edge; otherwise the row's
            // end offset is added, e.g. Bottom 40 plus an offset of -1 gives 39.
            get { return row.Bottom == row.Top ? row.Bottom : (row.Bottom + row.DifferenceCellEnd); }
        }

        /// <summary>
        /// The right of the cell in the control.
        /// </summary>
        public override int Right
        {
            // Same rule as Bottom: a zero-width column keeps its raw edge, any other column has
            // its end offset applied.
            get { return column.Left == column.Right ? column.Right : (column.Right + column.DifferenceCellEnd); }
        }

        /// <summary>
        /// The top of the cell in the control.
        /// </summary>
        public override int Top
        {
            // A collapsed row ignores the begin offset, so Top and Bottom stay equal and the cell
            // keeps zero height.
            get { return row.Bottom == row.Top ? row.Top : (row.Top + row.DifferenceCellBegin); }
        }

        /// <summary>
        /// The left of the cell in the control.
        /// </summary>
        public override int Left
        {
            // A zero-width column ignores the begin offset, so Left and Right stay equal.
            get { return column.Left == column.Right ? column.Left : (column.Left + column.DifferenceCellBegin); }
        }

        #endregion

        #region Width and Height

        /// <summary>
        /// The size of the cell in pixels
        /// </summary>
        public override Size Size
        {
            get
            {
                return new System.Drawing.Size(column.Width, row.Height);
            }
        }

        /// <summary>
        /// width in pixels
        /// </summary>
        public override int Width
        {
            get
            {
                return column.Width;
            }
        }

        /// <summary>
        /// height in pixels
        /// </summary>
        public override int Height
        {
            get
            {
                return row.Height;
            }
        }

        #endregion Width and Height


        #region String Length
        /// <summary>
        /// the length of the longest displayed string
        /// </summary>
        public override int StringLength
        {
            get { return base.StringLength; }
            // The setter only grows the value; a shorter text never shrinks it, so a column sized
            // to its widest text stays wide.
            set
            {
                if (base.StringLength < value) base.StringLength = value;
            }
        }

        #endregion String Length


        /// <summary>
        /// the location of the upper left corner
        /// </summary>
        public override Point RelativeLocation
        {
            // Uses the raw row and column edges, without the begin offsets that Top and Left
            // apply.
            get { return new Point(column.Left, row.Top); }
        }


        /// <summary>
        /// the viewer for the value. Standard is the one, of the row, or the last resort the one of the column   
        /// </summary>
        public override CellViewer CellViewer
        {
            // Lookup order is the cell's own viewer, then the row's, then the column's, so a row
            // setting wins over a column setting.
            get
            {
                if (base.CellViewer != null) return base.CellViewer;
                else if (row != null && row.CellViewer != null) return row.CellViewer;
                else if (column != null && column.CellViewer != null) return column.CellViewer;

                return null;
            }

            // Only the cell's own viewer is stored; the getter may still return the row or column
            // viewer when this one is null.
            set
            {
                base.CellViewer = value;
            }
        }


        /// <summary>
        /// The editor that should be used when editing is permitted
        /// </summary>
        public override CellEditor CellEditor
        {
            // Same fallback order as CellViewer: cell, then row, then column.
            get
            {
                if (base.CellEditor != null) return base.CellEditor;
                else if (row != null && row.CellEditor != null) return row.CellEditor;
                else if (column != null && column.CellEditor != null) return column.CellEditor;

                return null;
            }

            set
            {
                base.CellEditor = value;
            }
        }
        #endregion //Properties

        #region Methods


        /// <summary>
        /// Paints the cell on the provided GdiGraphics with the provided CellViewer
        /// </summary>
        public override void PaintCell(GdiGraphics gdiGraphics)
        {
            // Nothing is drawn when no viewer is found at any level, but the tooltip check below
            // still runs.
            if (CellViewer != null)
            {
                CellViewer.Paint(this, gdiGraphics);
            }
            if (ParentToolTip != null)
            {
                ParentToolTip.CheckAndShowToolTip();
            }
        }

        /// <summary>
        /// True only for a viewer set on this cell itself; inherited row or column viewers are not
        /// counted.
        /// </summary>
        public bool HasCellViewer()
        {
            if (base.CellViewer != null) return true;
            return false;
        }

        /// <summary>
        /// Opens or closes a drop-down viewer of the cell at the cursor (DropDownComboCell's);
        /// a plain value cell has none and returns false.
        /// </summary>
        public virtual bool ToggleCellViewerAtCursor()
        {
            return false;
        }
        #endregion //Methods

        #region Constructor

        /// <summary>
        /// Always ColumnWidthChange here, so text growth widens the column rather than repainting
        /// the row.
        /// </summary>
        private CellSizeChangeType cellSizeChangeType = CellSizeChangeType.ColumnWidthChange;

        /// <summary>
        /// The cell registers itself in the row's cell map, but only when that column has no cell
        /// yet; an existing cell for the same column stays in the map and this instance is not
        /// added.
        /// </summary>
        /// <summary>
        /// A cell of no row and column yet (DropDownComboCell).
        /// </summary>
        public ValueCell() : this(null, null)
        {
        }

        public ValueCell(Row row, Column column) : base(null)
        {
            this.row = row;

            if (this.row != null)
            {
                ValueCell tmpCell;
            
                if(! this.row.Cells.TryGetValue(column,out tmpCell))
                {                    
                    this.row.Cells.Add(column, this);
                }
            }

            // Assigned after registration, so the column field is still null while the row map is
            // being updated.
            this.column = column;

            base.OnTextLengthChanged += new OnTextLengthChangedHandler(ValueCell_OnTextLengthChanged);
            base.OnValueChanged += new OnValueChangedHandler(ValueCell_OnValueChanged);
        }

        void ValueCell_OnValueChanged(MatrixCell cell)
        {
            if (row != null)
            {
                row.PaintCell(this);
            }
        }

        /// <summary>
        /// Column width follows the longest text only when the column allows auto sizing; otherwise
        /// the width stays as set.
        /// </summary>
        private void ValueCell_OnTextLengthChanged(MatrixCell cell, int maxLength)
        {
            switch (cellSizeChangeType)
            {
                case CellSizeChangeType.ColumnWidthChange:
                    if (column.CanAutoSizeChange)
                    {
                        column.StringLength = maxLength;
                    }
                    break;

                case CellSizeChangeType.RowHeightChange:
                    // Text length change in the row height mode only repaints the row.
                    row.PaintRow();
                    break;
            }
        }

        /// <summary>
        /// Handlers are detached and the row and column are released so a disposed cell no longer
        /// repaints or resizes them.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            base.OnTextLengthChanged -= ValueCell_OnTextLengthChanged;
            base.OnValueChanged -= ValueCell_OnValueChanged;
            row = null;
            column = null;
        }

        #endregion Constructors
	}
}
