/*
 * Holds a grid of PageCell objects for one page and grows the grid as cells are written. Incoming
 * value and formula arrays pass through SetCells, which sorts each non-null entry into a cell type
 * and places it with SetCell. Both paths widen the grid through ResizeCellArrayIfNeeded, whose
 * array1Size and array2Size fields record the grid's row and column lengths. CompareTo and the
 * list-based SetCells let a cache find the cells that changed against an update page and fold them
 * in. The row and column counts and the two timestamps are stored values that the grid code itself
 * never reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using MarketManager.Data.DataExchange;

namespace MarketManager.Data.Contribution.Pages
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    [Guid("0368A02A-8CE5-41f0-AAC4-27A7ECEAF97B")]
    [Serializable]
    public class ContributionPage : IContributionPage
    {
        public PageCell[,] PageCells
        {
            get { return this.m_pageCells; }
        }

        public string Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public ContributionPage()
            : this("UNDEFINED")
        { }

        #region private members
        /// <summary>
        /// Row and column lengths of m_pageCells. They start at 1, so a new page has a 1x1 grid.
        /// The resize helper keeps them in step with the array, and GetCell and DeleteCell use them
        /// as bounds.
        /// </summary>
        private int array1Size = 1;
        private int array2Size = 1;

        private PageCell[,] m_pageCells;

        private object[,] m_values;
        private object[,] m_formulas;

        private int m_rowCount;
        private int m_columnCount;

        private string m_exchange;
        private string m_destination;

        //internal / not exported id
        private string m_id;

        /// <summary>
        /// DateTime.MinValue stands for "not yet" in both timestamps until a setter runs.
        /// </summary>
        private DateTime m_lastUpdateCheck = DateTime.MinValue;
        private DateTime m_lastContributionTime = DateTime.MinValue;
        #endregion

        /// <summary>
        /// Starts with 1x1 backing arrays that hold no cells and with both counts at zero.
        /// </summary>
        public ContributionPage(string id)
        {
            m_pageCells = new PageCell[array1Size, array2Size];
            m_values = new object[array1Size, array2Size];
            m_formulas = new object[array1Size, array2Size];

            m_id = id;
            m_columnCount = 0;
            m_rowCount = 0;
        }

        #region MM callbacks


        /// <summary>
        /// Either array may be null, and when both are null nothing changes. The value array is
        /// handled before the formula array. Where both hold an entry at the same position, the
        /// cell keeps the type from the value pass, because SetCell sets the type only when it
        /// creates a cell, but ends up with the formula string as its Value.
        /// </summary>
        [ComVisible(false)]
        public void SetCells(Array index1BasedValue2Array, System.Array index1BasedFormulaArray)
        {
            if (index1BasedValue2Array == null && index1BasedFormulaArray == null)
            {
                return;
            }

            // On an array indexed from 1, GetUpperBound(0) equals the row count, so a 3-row array
            // gives 3.
            int row = (index1BasedValue2Array ?? index1BasedFormulaArray).GetUpperBound(0);
            int column = 1;

            // Only arrays of rank above 1 are mirrored into m_values and m_formulas.
            if (index1BasedValue2Array != null && index1BasedValue2Array.Rank > 1)
            {
                column = index1BasedValue2Array.GetUpperBound(1);
                ResizeCellArrayIfNeeded(ref m_values, row, column);
                Array.Copy(index1BasedValue2Array, m_values, index1BasedValue2Array.Length);
            }
            if (index1BasedFormulaArray != null && index1BasedFormulaArray.Rank > 1)
            {
                column = index1BasedFormulaArray.GetUpperBound(1);
                ResizeCellArrayIfNeeded(ref m_formulas, row, column);
                Array.Copy(index1BasedFormulaArray, m_formulas, index1BasedFormulaArray.Length);
            }

            if (index1BasedValue2Array != null)
            {
                SetCells(index1BasedValue2Array, false);
            }
            if (index1BasedFormulaArray != null)
            {
                SetCells(index1BasedFormulaArray, true);
            }
        }
        
        /// <summary>
        /// Copies the non-null entries into cells at 0-based positions. In formula mode only RTD
        /// formulas become galsatoField cells; otherwise "#L" becomes a page link, "#S" search metadata
        /// and anything else text.
        /// </summary>
        private void SetCells(Array index1BasedArray, bool extractOnlyFormulas)
        {
            // Upper bounds give the last index. For a 2x3 input indexed from 1, the loops run over
            // rows 1..2 and columns 1..3 and write cells [0..1, 0..2].
            int row = index1BasedArray.GetUpperBound(0);
            int column = 1;

            if (index1BasedArray.Rank > 1)
            {
                column = index1BasedArray.GetUpperBound(1);
            }

            // Grows the grid once before the loops. For upper bounds 2 and 3 it becomes at least
            // 3x4, so the per-cell resize checks in SetCell then change nothing.
            ResizeCellArrayIfNeeded(row, column);

            for (int rowIndex = 1; rowIndex <= row; rowIndex++)
            {
                for (int columnIndex = 1; columnIndex <= column; columnIndex++)
                {
                    object value = index1BasedArray.GetValue(rowIndex, columnIndex);
                    // Null entries are skipped, so a source position that is now empty leaves any
                    // earlier PageCell at that position as it was.
                    if (value != null)
                    {
                        if (extractOnlyFormulas)
                        {
                            // In formula mode, any entry that does not start with "=" followed by
                            // the RTD formula name is ignored, plain text included.
                            if (value.ToString().StartsWith("=" + DataExchangeUtil.GetRtdFormulaName()))
                            {
                                SetCell(rowIndex - 1, columnIndex - 1, ref value, PageCellType.galsatoField);
                            }
                        }
                        else
                        {
                            // The continue statements stop a "#L" or "#S" entry from also being
                            // stored as Text below.
                            if (value.ToString().StartsWith("#L"))
                            {
                                SetCell(rowIndex - 1, columnIndex - 1, ref value, PageCellType.PageLink);
                                continue;
                            }
                            else if (value.ToString().StartsWith("#S"))
                            {
                                SetCell(rowIndex - 1, columnIndex - 1, ref value, PageCellType.SearchMeta);
                                continue;
                            }
                            SetCell(rowIndex - 1, columnIndex - 1, ref value, PageCellType.Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grows the grid to cover (row, column) first, so any non-negative position is accepted; a
        /// negative one throws IndexOutOfRangeException at the array access. cellType takes effect
        /// only when the cell is created. Later calls at the same position replace only Value.
        /// </summary>
        public void SetCell(int row, int column, ref object value, PageCellType cellType)
        {
            //redim array
            ResizeCellArrayIfNeeded(row, column);

            //set page cell
            if (m_pageCells[row, column] == null)
            {
                m_pageCells[row, column] = new PageCell(row, column);
                m_pageCells[row, column].CellType = cellType;
            }
            m_pageCells[row, column].Value = value;
        }

        /// <summary>
        /// Sizes are read with GetUpperBound, so the initial 1x1 array counts as 0 by 0. For row 2
        /// and column 3 it becomes 3 rows by 4 columns.
        /// </summary>
        private void ResizeCellArrayIfNeeded<T>(ref T[,] array, int row, int column)
        {
            int array1Size = array.GetUpperBound(0);
            int array2Size = 1;
            if (array.Rank > 1)
            {
                array2Size = array.GetUpperBound(1);
            }

            if (array1Size <= row || array2Size <= column)
            {
                if (array1Size <= row)
                {
                    array1Size = row + 1;
                }
                if (array2Size <= column)
                {
                    array2Size = column + 1;
                }

                // ResizeArray takes the column count before the row count, hence this argument
                // order.
                ResizeArray(ref array, array2Size, array1Size);
            }            
        }

        /// <summary>
        /// Works from the array1Size and array2Size fields instead of reading the array. For
        /// example, a 1x1 grid asked for (4, 0) becomes 5 rows by 1 column.
        /// </summary>
        private void ResizeCellArrayIfNeeded(int row, int column)
        {
            if (this.array1Size <= row || this.array2Size <= column)
            {
                if (this.array1Size <= row)
                {
                    this.array1Size = row + 1;
                }
                if (this.array2Size <= column)
                {
                    this.array2Size = column + 1;
                }

                //resize
                ResizeArray(ref m_pageCells, this.array2Size, this.array1Size);
            }
        }
    
        /// <summary>
        /// Array.Copy walks both arrays in flat row-major order, so elements keep their row and
        /// column only when the column count stays the same.
        /// </summary>
        private void ResizeArray<T>(ref T[,] original, int cols, int rows)
        {
            T[,] newArray = new T[rows, cols];
            Array.Copy(original, newArray, original.Length);
            original = newArray;
        }

        /// <summary>
        /// Copies cell by cell, so each PageCell keeps its row and column when the column count
        /// grows. The new grid must be at least as large in both dimensions, which holds because
        /// the callers only ever grow the sizes.
        /// </summary>
        private void ResizeArray(ref PageCell[,] original, int cols, int rows)
        {
            PageCell[,] newArray = new PageCell[rows, cols];
            for (int r = 0; r < original.GetLength(0); r++)
            {
                for (int c = 0; c < original.GetLength(1); c++)
                {
                    newArray[r, c] = original[r, c];
                }
            }
            original = newArray;
        }

        /// <summary>
        /// Returns null both for an empty slot and for a position outside the recorded grid, so
        /// callers can probe any non-negative position.
        /// </summary>
        public PageCell GetCell(int row, int column)
        {
            PageCell page = null;
            if (this.array1Size > row && this.array2Size > column)
            {
                page = this.m_pageCells[row, column];
            }
            return page;
        }

        /// <summary>
        /// Unlike GetCell this has no bounds check. A position outside the grid throws
        /// IndexOutOfRangeException.
        /// </summary>
        public object GetCellValue(int row, int column)
        {
            object val = null;
            PageCell page = m_pageCells[row, column];
            if (page != null)
            {
                val = page.Value;
            }
            return val;
        }

        /// <summary>
        /// The PageCell stays in the grid, so CellList still returns it and CompareTo sees its
        /// Value as null. Positions outside the grid are ignored.
        /// </summary>
        public void DeleteCell(int row, int column)
        {
            //there is no private access, so as a workaround we null the cell value.
            if (row < array1Size && column < array2Size && m_pageCells[row, column] != null)
            {
                m_pageCells[row, column].Value = null;
            }
        }

        public void Clear()
        {
        }

        /// <summary>
        /// The counts are only stored; nothing in this class uses them to size the grid.
        /// </summary>
        public void SetRowCount(int count)
        {
            this.m_rowCount = count;
        }

        public void SetColumnCount(int count)
        {
            this.m_columnCount = count;
        }

        public int GetRowCount()
        {
            return this.m_rowCount;
        }

        public int GetColumnCount()
        {
            return this.m_columnCount;
        }
        public string GetId()
        {
            return this.m_id;
        }

        [ComVisible(false)]
        public string Exchange
        {
            get { return this.m_exchange; }
            set { this.m_exchange = value; }
        }

        [ComVisible(false)]
        public string Destination
        {
            get { return this.m_destination; }
            set { this.m_destination = value; }
        } 
        #endregion

        #region public methods

        /// <summary>
        /// Compares this ContributionPage with given one.
        /// </summary>
        /// <param name="pageUpdate"></param>
        /// <returns>Differences between old and given page.</returns>
        public List<PageCell> CompareTo(IContributionPage pageUpdate)
        {
            // Walks the whole grid of the update page and collects each update cell that is
            // missing here or whose Value differs according to PageCell.CompareTo. The returned
            // objects are the update page's own cells. Empty slots in the update are skipped, so a
            // cell that exists here but not in the update is never reported. Positions beyond this
            // page's grid read as missing through GetCell and so count as new.
            List<PageCell> differences = new List<PageCell>();
            int row = pageUpdate.PageCells.GetUpperBound(0) + 1;
            int column = pageUpdate.PageCells.GetUpperBound(1) + 1;
            for (int r = 0; r < row; r++)
            {
                for (int c = 0; c < column; c++)
                {
                    //iterate through new page
                    PageCell nPage = pageUpdate.GetCell(r, c);
                    if (nPage == null)
                    {
                        continue;
                    }

                    //get old page cell
                    PageCell oPage = this.GetCell(r, c);
                    if (oPage != null)
                    {
                        //both exists
                        //compare
                        if (oPage.CompareTo(nPage) != 0)
                        {
                            differences.Add(nPage);
                        }
                    }
                    else
                    {
                        //new does not exist in old: new cell
                        differences.Add(nPage);
                    }
                }
            }
            return differences;
        }

        /// <summary>
        /// Builds a new list on every read, holding the non-empty cells in row-major order. For
        /// example, cells at (1,0) and (0,2) come out as (0,2) first, then (1,0).
        /// </summary>
        public List<PageCell> CellList
        {
            get
            {
                List<PageCell> list = new List<PageCell>();
                int row = m_pageCells.GetUpperBound(0) + 1;
                int column = m_pageCells.GetUpperBound(1) + 1;
                for (int r = 0; r < row; r++)
                {
                    for (int c = 0; c < column; c++)
                    {
                        PageCell page = m_pageCells[r, c];
                        if (page != null)
                        {
                            list.Add(page);
                        }
                    }
                }
                return list;                
            }
        }

        public PageCell[,] InternalCells
        {
            get { return m_pageCells; }
        }

        /// <summary>
        /// Replaces the grid reference as given. array1Size and array2Size keep their values, and
        /// GetCell and the resize logic keep using them.
        /// </summary>
        public void InternalSetPageCells(PageCell[,] cells)
        {
            this.m_pageCells = cells;
        }

        /// <summary>
        /// Puts each given cell object at its own Row and Column, growing the grid as needed and
        /// replacing any cell already there. The page then shares those PageCell instances with the
        /// list's owner.
        /// </summary>
        public void SetCells(List<PageCell> differences)
        {
            foreach (PageCell page in differences)
            {
                ResizeCellArrayIfNeeded(page.Row, page.Column);
                m_pageCells[page.Row, page.Column] = page;
            }
        }

        public DateTime GetLastUpdateCheck()
        {
            return m_lastUpdateCheck;
        }

        public void SetLastUpdateCheck(DateTime updateTime)
        {
            this.m_lastUpdateCheck = updateTime;
        }

        public DateTime GetLastContributionTime()
        {
            return this.m_lastContributionTime;
        }

        public void SetLastContributionTime(DateTime updateTime)
        {
            this.m_lastContributionTime = updateTime;
        }

        /// <summary>
        /// Joins id, exchange and destination with "-". A null part adds nothing, so id "P1" with
        /// exchange "X" and no destination gives "P1-X-".
        /// </summary>
        public string GetUniqueID() { return m_id + "-" + m_exchange + "-" + m_destination; }

        #endregion
    }
}
