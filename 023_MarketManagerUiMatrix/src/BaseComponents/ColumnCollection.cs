/*
 * Joins a header Columns collection and a value Columns collection under the shared sizing logic
 * of the base class. The value columns are placed after the header columns: their
 * BeginAbsolutePosition is reset to GetHeaderEndPosition whenever a header column changes size,
 * and again after a bulk width change. Both collections forward their border checks to the base
 * CheckBorder. Lookups by point, rectangle or display state ask the header columns first and then
 * the value columns. Auto-sizing walks all columns and gives fitted widths to those that may
 * change, or to all of them when forced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MarketManager.Ui.Matrix;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// The header columns and the value columns of a table, sized together (see
    /// BaseElementsCollection). The value columns begin where the header columns end.
    /// </summary>
    public class ColumnCollection : BaseElementsCollection<Column>, IDisposable
    {
        private Columns headerColumns;
        private Columns columns;

        public ColumnCollection(ITableControl parentControl)
            : base(parentControl)
        {
            headerColumns = new Columns(parentControl, ColumnType.HeaderColumn);
            columns = new Columns(parentControl, ColumnType.ValueColumn);
            // Both collections report to the same CheckBorder, so a border drag in either one is
            // handled in one place.
            headerColumns.OnCheckBorder += CheckBorder;
            columns.OnCheckBorder += CheckBorder;
            // A header column grown by its text (StringLength) or a drag moves the value columns along.
            headerColumns.OnSizeChanged += delegate { columns.BeginAbsolutePosition = GetHeaderEndPosition(); };
        }

        protected override BaseTableElementCollection<Column> HeaderCollection
        {
            get { return headerColumns; }
        }

        protected override BaseTableElementCollection<Column> ValueCollection
        {
            get { return columns; }
        }

        public Columns HeaderColumns
        {
            get { return headerColumns; }
        }

        public Columns Columns
        {
            get { return columns; }
        }

        public Column[] AllColumns
        {
            get { return AllElements; }
        }

        public Column[] AllVisibleColumns
        {
            get { return AllVisibleElements; }
        }

        public Column[] AllJustVisibleColumns
        {
            get { return AllJustVisibleElements; }
        }

        /// <summary>The first value column that is sorted, or null.</summary>
        public Column SortedColumn
        {
            get
            {
                // Only value columns are searched, in collection order, so a sorted header column
                // is never returned. A column without a ColumnProperty counts as unsorted.
                foreach (Column column in columns)
                {
                    if (column.ColumnProperty != null && column.ColumnProperty.SortDirection != SortDirection.None)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        internal bool IsColumnDisplayed(Column column)
        {
            // Contains decides which collection answers. A column that is in neither collection is
            // asked of the value columns.
            return headerColumns.Contains(column) ? headerColumns.IsDisplayed(column) : columns.IsDisplayed(column);
        }

        public bool HasSplit()
        {
            return headerColumns.HasSplit() || columns.HasSplit();
        }

        internal List<Column> GetAllColumnsForRectangle(Rectangle rect)
        {
            // The list holds the header columns first, then the value columns.
            List<Column> result = headerColumns.GetColumnsForRectangle(rect);
            result.AddRange(columns.GetColumnsForRectangle(rect));
            return result;
        }

        internal Column GetColumnForPoint(Point point)
        {
            Column column = headerColumns.GetColumnForPoint(point);
            // When a point could match both collections, the header column wins.
            return column ?? columns.GetColumnForPoint(point);
        }

        /// <summary>Where the value columns begin: the end of the last header column.</summary>
        internal int GetHeaderEndPosition()
        {
            // With no header columns, the value columns start where the header columns would
            // start. For example, if the last header column's AbsoluteRight is 120, the value
            // columns begin at 120.
            return headerColumns.Count > 0 ? headerColumns.LastColumn.AbsoluteRight : headerColumns.BeginAbsolutePosition;
        }

        internal int GetMaxFittedColumnWidth()
        {
            // Starting at 0 means an empty collection yields 0. Otherwise the result is the
            // largest fitted width over AllColumns.
            int width = 0;
            foreach (Column column in AllColumns)
            {
                width = Math.Max(width, column.GetFittedWidth());
            }
            return width;
        }

        internal void SetColumnWidth(Column[] columnsToSet, int width)
        {
            // Both collections are suspended while widths change. Hidden columns in the array keep
            // their current width.
            headerColumns.SuspendAddRemove();
            columns.SuspendAddRemove();
            foreach (Column column in columnsToSet)
            {
                if (column.Visible)
                {
                    column.Width = width;
                }
            }
            headerColumns.ResumeAddRemove();
            // The header columns resume first, so the value columns get their new start position
            // before they resume and lay themselves out from it.
            columns.BeginAbsolutePosition = GetHeaderEndPosition();
            columns.ResumeAddRemove();
        }

        /// <summary>
        /// The width all visible columns take once auto-sized: fitted widths where the columns
        /// may be sized, their widths otherwise, and the splits between them.
        /// </summary>
        internal int GetAutoSizeColumnsWidth(bool forceAutosize)
        {
            int width = 0;
            foreach (Column column in AllColumns)
            {
                // ComplexColumn entries and hidden columns add nothing. For example, two visible
                // columns with fitted widths 50 and 80 and a split of 1 each give 50+1+80+1 = 132
                // when forced.
                if (column.Visible && !(column is ComplexColumn))
                {
                    width += (forceAutosize || column.CanAutoSizeChange) ? column.GetFittedWidth() : column.Width;
                    width += column.Split;
                }
            }
            return width;
        }

        internal void OptimizeColumnWidths(int controlWidth, bool forceAutosize)
        {
            AutoSizeElements(forceAutosize, controlWidth);
        }

        internal void AutoSizeColumns(bool forceAutosize)
        {
            // Without a parent container nothing is sized, because there is no available width to
            // size against.
            if (parent.ParentContainer != null)
            {
                AutoSizeElements(forceAutosize, parent.ParentContainer.AvailableSize.Width);
            }
        }

        internal override void AutoSizeElement(Column column, bool forceAutosize)
        {
            // Hidden columns, and columns whose CanAutoSizeChange is false, keep their width
            // unless forceAutosize is set.
            if (column.Visible && (forceAutosize || column.CanAutoSizeChange))
            {
                column.Width = column.GetFittedWidth();
            }
        }

        public override void Dispose()
        {
            // Both handlers are removed under one null test, because both collections are created
            // together in the constructor.
            if (headerColumns != null)
            {
                headerColumns.OnCheckBorder -= CheckBorder;
                columns.OnCheckBorder -= CheckBorder;
            }
            base.Dispose();
        }
    }
}
