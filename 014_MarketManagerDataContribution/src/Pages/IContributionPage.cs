using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.Contribution.Pages
{
    /// <summary>
    /// Page methods. The .NET only members are hidden from COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IContributionPage
    {
     
        /// <summary>
        /// Gets or sets the exchange.
        /// </summary>
        /// <value>
        /// The exchange.
        /// </value>
        [System.Runtime.InteropServices.ComVisible(false)]
        string Exchange { get; set; }

        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        [System.Runtime.InteropServices.ComVisible(false)]
        string Destination { get; set; }

        /// <summary>
        /// Gets the page cells. A read only index based on
        /// [0,0] array including all cells of the page (also empty cells!).
        /// </summary>
        /// <value>
        /// The page cells.
        /// </value>
        [System.Runtime.InteropServices.ComVisible(false)]
        PageCell[,] PageCells { get; }

        /// <summary>
        /// Gets the a page cell.
        /// </summary>
        /// <param name="row">row to get.</param>
        /// <param name="column">column to get.</param>
        /// <returns>null or the PageCell with the given [row,column] address</returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        PageCell GetCell(int row, int column);

        /// <summary>
        /// Sets the last update check of the page.
        /// </summary>
        /// <param name="updateTime">The update time.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void SetLastUpdateCheck(DateTime updateTime);


        /// <summary>
        /// Sets the last contribution time.
        /// </summary>
        /// <param name="updateTime">The update time.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void SetLastContributionTime(DateTime updateTime);


        /// <summary>
        /// Convenience method to set the cells for Excel.
        /// </summary>
        /// <param name="index1BasedValue2Array">The index1 based value2 array.</param>
        /// <param name="index1BasedFormulaArray">The index1 based formula array.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void SetCells(System.Array index1BasedValue2Array, System.Array index1BasedFormulaArray);

        /// <summary>
        /// Sets the cells.
        /// </summary>
        /// <param name="differences">The differences.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void SetCells(List<PageCell> differences);

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="page">The page to compare.</param>
        /// <returns>List of differences (cell level)</returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        List<PageCell> CompareTo(IContributionPage page);

        /// <summary>
        /// Gets the page cells (internal for serializer)
        /// </summary>
        /// <value>
        /// The internal cells.
        /// </value>
        [System.Runtime.InteropServices.ComVisible(false)]
        PageCell[,] InternalCells { get; }

        /// <summary>
        /// Internal method to set both, the page cells and the lists.
        /// Used for deserialization.
        /// </summary>
        /// <param name="cells">The cells.</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void InternalSetPageCells(PageCell[,] cells);

        /// <summary>
        /// Hidden from COM like the other .NET-only members. It returns a List, which IDispatch
        /// clients would not use directly.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        List<PageCell> CellList { get; }
        #region scope of Excel and interop

        /// <summary>
        /// Sets the cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        [System.Runtime.InteropServices.DispId(1)]
        void SetCell(int row, int column, ref object value, PageCellType type);

        /// <summary>
        /// Deletes the cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        [System.Runtime.InteropServices.DispId(2)]
        void DeleteCell(int row, int column);

        /// <summary>
        /// Gets the cell value.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DispId(3)]
        object GetCellValue(int row, int column);


        /// <summary>
        /// Clears the page (removes all cells).
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        void Clear();

        /// <summary>
        /// Sets the row count.
        /// </summary>
        /// <param name="count">The count.</param>
        [System.Runtime.InteropServices.DispId(5)]
        void SetRowCount(int count);

        /// <summary>
        /// Sets the column count.
        /// </summary>
        /// <param name="count">The count.</param>
        [System.Runtime.InteropServices.DispId(6)]
        void SetColumnCount(int count);

        /// <summary>
        /// Gets the row count.
        /// </summary>
        /// <returns>row count</returns>
        [System.Runtime.InteropServices.DispId(7)]
        int GetRowCount();

        /// <summary>
        /// Gets the column count.
        /// </summary>
        /// <returns>column count</returns>
        [System.Runtime.InteropServices.DispId(8)]
        int GetColumnCount();


        /// <summary>
        /// Gets the id of the page.
        /// </summary>
        /// <returns>Returns the user defined page id string.</returns>
        [System.Runtime.InteropServices.DispId(9)]
        string GetId();

        /// <summary>
        /// Gets the last update check time.
        /// </summary>
        /// <returns>timestamp</returns>
        [System.Runtime.InteropServices.DispId(10)]
        DateTime GetLastUpdateCheck();

        /// <summary>
        /// Gets the last contribution time.
        /// </summary>
        /// <returns>timestamp</returns>
        [System.Runtime.InteropServices.DispId(11)]
        DateTime GetLastContributionTime();


        /// <summary>
        /// Separate from GetId, which returns the user-defined page id. Callers that need a
        /// distinct key should use this value rather than the user id.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        string GetUniqueID();

        #endregion

    }





    /// <summary>
    /// Enumeration for page cell value types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum PageCellType
    {
        /// <summary>
        /// Values are implicit, from Text = 0 up to SearchMeta = 6. Scripts pass these as integers
        /// through COM, so inserting or reordering members changes what existing callers send.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]Text,
        /// <summary>
        /// Double is 1.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]Double,
        /// <summary>
        /// Integer is 2.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]Integer,
        /// <summary>
        /// The member name is part of the COM-visible contract and stays as spelled.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]galsatoField,
        /// <summary>
        /// PageLink is 4.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]PageLink,
        /// <summary>
        /// ReutersField is 5.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]ReutersField,
        /// <summary>
        /// SearchMeta is 6, the last implicitly numbered value.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]SearchMeta,
        /// <summary>
        /// Fixed at 99 so that new types can be added before it without shifting its value. It
        /// carries no ComVisible attribute, unlike the members above.
        /// </summary>
        Unknown = 99
    }

    /// <summary>
    /// Enumeration for page types.
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// Implicit values: GALSATO = 0, REUTERS = 1, BLOOMBERG = 2. PutPage and AddPage take this
        /// enum, so reordering changes stored and passed meanings.
        /// </summary>
        GALSATO,
        /// <summary>
        /// The ordinal value matters to anything that stores or passes the page type as a number.
        /// </summary>
        REUTERS,
        /// <summary>
        /// Any new type must go after BLOOMBERG and before Unknown so existing values keep their
        /// numbers.
        /// </summary>
        BLOOMBERG,
        /// <summary>
        /// Fixed at 99, in line with PageCellType.Unknown.
        /// </summary>
        Unknown = 99
    }
}
