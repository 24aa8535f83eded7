/*
 * Keeps the rows of one RowType on top of BaseTableElementCollection, which owns the positions,
 * visibility lists and ids. Every add, delete or move then calls SetAlternateRows from the first
 * index the change touched, so IsAlternate keeps alternating over the visible rows. Toggling
 * AlternateRowsColored restripes from row 0. With colouring off, every visible row from the start
 * index on gets IsAlternate false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MarketManager.Ui.Matrix;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// The rows of a table (value rows or header rows): the vertical counterpart of Columns. The
    /// positions, the visible range and the ids come from BaseTableElementCollection; this class
    /// adds and removes rows and colours every other visible row.
    /// </summary>
    public class Rows : BaseTableElementCollection<Row>, IDisposable
    {
        #region variables
        private RowType rowType;
        /// <summary>
        /// Colouring starts on, so rows are striped from the first add.
        /// </summary>
        private bool alternateRowsColored = true;
        #endregion variables

        #region props
        public Row LastRow
        {
            get { return LastElement; }
        }

        public Row LastVisibleRow
        {
            get { return LastVisibleElement; }
        }

        public int MinRowHeight
        {
            get { return MinElementSizeInPoints; }
            set { MinElementSizeInPoints = value; }
        }

        public int MaxRowHeight
        {
            get { return MaxElementSizeInPoints; }
            set { MaxElementSizeInPoints = value; }
        }

        public RowType RowType
        {
            get { return rowType; }
        }

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set
            {
                if (alternateRowsColored != value)
                {
                    alternateRowsColored = value;
                    // The whole collection is restriped from 0, because the toggle affects every
                    // row.
                    SetAlternateRows(0);
                }
            }
        }

        internal List<Row> VisibleRows
        {
            get { return visibleElements; }
        }

        internal List<Row> JustVisibleRows
        {
            get { return justVisibleElements; }
        }
        #endregion props

        #region constructor
        public Rows(ITableControl parent, RowType rowType)
            : base(parent)
        {
            this.rowType = rowType;
        }
        #endregion constructor

        #region public methods
        internal Row AddRow(int height)
        {
            Row row = new Row(parentControl, rowType);
            row.Height = height;
            // Passing Count as the index appends the new row at the end.
            return AddRow(row, Count);
        }

        internal Row AddRow(Row row, int index)
        {
            AddElement(index, row);
            // The row's Index is read after AddElement, so striping restarts from the position the
            // row actually took.
            SetAlternateRows(row.Index);
            return row;
        }

        internal void DeleteRow(int rowIndex)
        {
            DeleteElement(this[rowIndex]);
            // Rows after the deleted one have moved up by one, so striping restarts from the gap.
            // Min keeps the start no larger than the new Count.
            SetAlternateRows(Math.Min(rowIndex, Count));
        }

        internal void DeleteRow(Row row)
        {
            DeleteRow(row.Index);
        }

        public void MoveRow(Row row, int newIndex)
        {
            // The old index is saved before the move, and restriping starts at the smaller of the
            // two indexes, because every row between them has shifted.
            int oldIndex = row.Index;
            MoveElement(row, newIndex, true);
            SetAlternateRows(Math.Min(oldIndex, newIndex));
        }

        public void AddIdToRow(Row row, string id)
        {
            AddIdToElement(row, id);
        }

        internal Row GetRowForPoint(Point point)
        {
            return GetElementForPoint(point.Y);
        }

        internal List<Row> GetRowsForRectangle(Rectangle rect)
        {
            return GetElementsForRectangle(rect.Top, rect.Bottom);
        }

        internal void InitJustVisibleRows(int rowOffset, int maxHeight, int positionOffset)
        {
            InitJustVisibleElements(rowOffset, maxHeight, positionOffset);
        }

        /// <summary>
        /// From the given row on, every other visible row is an alternate row, counted from the
        /// first visible row, so that hidden rows do not break the striping.
        /// </summary>
        internal void SetAlternateRows(int rowIndex)
        {
            // The first loop finds the nearest visible row before the start and continues its
            // pattern. For example, if row 0 is visible and not alternate, row 1 is hidden, row 2
            // is visible and alternate, and the start is 3, then alternate becomes false: row 3 is
            // plain and row 4 is alternate.
            bool alternate = false;
            for (int i = rowIndex - 1; i >= 0; i--)
            {
                if (this[i].Visible)
                {
                    alternate = !this[i].IsAlternate;
                    break;
                }
            }
            // Max guards against a negative start. Hidden rows are skipped and do not flip the
            // pattern.
            for (int i = Math.Max(rowIndex, 0); i < Count; i++)
            {
                if (this[i].Visible)
                {
                    this[i].IsAlternate = alternate && alternateRowsColored;
                    alternate = !alternate;
                }
            }
        }
        #endregion public methods
    }
}
