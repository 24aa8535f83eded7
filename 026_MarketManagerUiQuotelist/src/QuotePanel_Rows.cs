using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// The quote panel's row and layout members that its other pieces call and none declares:
    /// deleting, moving and re-keying rows, the user sort order, alternate rows, sorting by a
    /// column, and sizing and stacking header, grid and footer.
    /// </summary>
    public partial class QuotePanel
    {
        public void DeleteAllRows()
        {
            RemoveRowEventsAndFields(gridControl.HeaderRows);
            RemoveRowEventsAndFields(headerGrid.HeaderRows);
            gridControl.HeaderRows.Clear();
            headerGrid.HeaderRows.Clear();
            DeleteInitialRowList();
            SetControlHeightAndPosition();
            if (OnInstrumentsChanged != null)
                OnInstrumentsChanged(this, EventArgs.Empty);
        }

        public void ClearRows()
        {
            DeleteAllRows();
        }

        /// <summary>The rows in the order the user gave them (before any sort) are forgotten.</summary>
        public void DeleteInitialRowList()
        {
            initialRowListBeforeSort.Clear();
        }

        /// <summary>
        /// The rows stop receiving updates: their cell events are unhooked and their fields
        /// released (subscriptions go with the last row of an instrument).
        /// </summary>
        private void RemoveRowEventsAndFields(IEnumerable rows)
        {
            foreach (Row row in rows.Cast<Row>().ToList())
            {
                var valueRow = row as QuotelistValueRow;
                if (valueRow == null)
                    continue;
                foreach (Cell cell in valueRow.Cells)
                {
                    if (cell is QuotelistValueCell)
                        ((QuotelistValueCell)cell).CellDoubledClicked -= QuotePanel_CellDoubledClicked;
                }
                RemoveRowContent(valueRow);
            }
        }

        /// <summary>The row shows another instrument: its fields are released and bound anew.</summary>
        public void ChangeKeyForRow(QuotelistValueRow row, string instrument)
        {
            RemoveRowContent(row);
            row.Instrument = this.SymbolKeyIsUpperCasing ? instrument.ToUpper() : instrument;
            AssignRowCellFields(row);
            if (OnInstrumentsChanged != null)
                OnInstrumentsChanged(this, EventArgs.Empty);
            OnWorkspaceItemHasChanged();
        }

        /// <summary>Each row's RowIndex is its place in the user's (unsorted) order.</summary>
        private void RebuildUserSortIndex()
        {
            for (int i = 0; i < initialRowListBeforeSort.Count; i++)
            {
                var row = initialRowListBeforeSort[i] as IQuotelistRow;
                if (row != null)
                    row.RowIndex = i;
            }
        }

        /// <summary>Every second value row, as shown, is marked alternate when the option is on.</summary>
        public void RebuildRowAlternate()
        {
            int index = 0;
            foreach (Row row in gridControl.HeaderRows)
            {
                var qlRow = row as IQuotelistRow;
                if (qlRow == null)
                    continue;
                qlRow.Alternate = alternateRowsColored && index % 2 == 1;
                index++;
            }
            gridControl.Invalidate();
        }

        /// <summary>
        /// The rows move before the destination row (to the end without one), in the grid and in
        /// the user's order.
        /// </summary>
        private void MoveSelectedRows(List<Row> rows, Row destinationRow)
        {
            var moving = rows.Where(r => r != destinationRow && gridControl.HeaderRows.Contains(r)).ToList();
            if (moving.Count == 0)
                return;
            foreach (Row row in moving)
            {
                gridControl.HeaderRows.Remove(row);
                initialRowListBeforeSort.Remove(row);
            }
            int gridIndex = destinationRow != null ? gridControl.HeaderRows.IndexOf(destinationRow) : -1;
            int listIndex = destinationRow != null ? initialRowListBeforeSort.IndexOf(destinationRow) : -1;
            for (int i = 0; i < moving.Count; i++)
            {
                if (gridIndex < 0)
                    gridControl.HeaderRows.Add(moving[i]);
                else
                    gridControl.HeaderRows.Insert(gridIndex + i, moving[i]);
                if (listIndex < 0)
                    initialRowListBeforeSort.Add(moving[i]);
                else
                    initialRowListBeforeSort.Insert(listIndex + i, moving[i]);
            }
            rowsToMoveList.Clear();
            RebuildUserSortIndex();
            RebuildRowAlternate();
            OnWorkspaceItemHasChanged();
        }

        /// <summary>The column becomes the sort column with the direction given (None: user order).</summary>
        public virtual void SetSortColumn(QuoteListColumn column, SortDirection sortDirection)
        {
            AdjustSortDirection(column, sortDirection);
            sortColumn = column;
            SortGrid(column);
            oldSortDirection = sortDirection;
            OnWorkspaceItemHasChanged();
        }

        /// <summary>
        /// The grid is no longer sorted: the rows keep the order they were added in.
        /// </summary>
        public void DeleteSortColumn()
        {
            if (sortColumn != null)
                SetSortColumn(sortColumn, SortDirection.None);
        }

        private void SORT_TIMER_Tick(object sender, EventArgs e)
        {
            if (sortColumn != null && sortColumn.SortDirection != SortDirection.None)
                SortGrid();
        }

        /// <summary>Raised when the columns have been fitted (the arbitrage window, 022, sizes itself then).</summary>
        public event EventHandler AutoSizeColumnsCompleted;

        public void AutoSizeColumns(bool forceAutosize)
        {
            foreach (QuoteListColumn column in gridControl.Columns)
                AutoSizeColumn(column, forceAutosize);
            SetControlsWidth();
            AutoSizeColumnsCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The column gets the width of its widest cell, unless the user gave it a width (then
        /// only when forced); the header grid's copy follows.
        /// </summary>
        public void AutoSizeColumn(QuoteListColumn column, bool forceAutosize)
        {
            if (column == null || !column.Visible)
                return;
            if (!forceAutosize && (column.IsExcplicitWidth || column.IsManualColumnWidthMode))
                return;
            column.SetManualColumnWidth(column.GetFittedWidth());
            if (column.Index >= 0 && column.Index < headerGrid.Columns.Count)
                headerGrid.Columns[column.Index].Width = column.Width;
        }

        private static bool IsWidthValid(string text)
        {
            int width;
            return int.TryParse(text, out width) && width > 0;
        }

        /// <summary>Grid, header grid, header, footer and splitters take the width of the columns.</summary>
        public void SetControlsWidth()
        {
            int width = GridWidth();
            gridControl.Width = width;
            headerGrid.Width = width;
            foreach (Control control in new Control[] { headerControl, headerControlFix, footerControl, topSplitter, topSplitterFix, bottomSplitter })
            {
                if (control != null)
                    control.Width = width;
            }
            this.Width = width;
        }

        /// <summary>
        /// The grid is as high as its rows; header, top splitter, grid, footer and bottom
        /// splitter are stacked in that order and the panel takes their height.
        /// </summary>
        public void SetControlHeightAndPosition()
        {
            int gridHeight = 0;
            foreach (Row row in gridControl.FixedHeaderRows)
                gridHeight += row.Visible ? row.Height : 0;
            foreach (Row row in gridControl.HeaderRows)
                gridHeight += row.Visible ? row.Height : 0;
            gridControl.Height = gridHeight + 2;

            int y = 0;
            if (isHeaderPresent)
            {
                headerControl.Location = new Point(headerControl.Location.X, 0);
                topSplitter.Location = new Point(topSplitter.Location.X, headerControl.Height);
                y += headerControl.Height + topSplitter.Height;
            }
            gridControl.Location = new Point(gridControl.Location.X, y);
            y += gridControl.Height;
            if (isFooterPresent)
            {
                footerControl.Location = new Point(footerControl.Location.X, y);
                y += footerControl.Height;
                bottomSplitter.Location = new Point(bottomSplitter.Location.X, y);
            }
            Height = GetControlsHeight();
            InitHeaderPanel(true);
        }
    }
}
