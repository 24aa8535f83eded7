using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Reporting
{
    /// <summary>
    /// Holds the column and row layout of one report table; disposing it disposes every row, every
    /// column and the header row.
    /// </summary>
    public class ReportGrid : IDisposable
    {
        List<ReportGridColumn> columns;
        List<ReportGridRow> rows;
        ReportGridRow headerRow;
        bool columnHeadersVisible = true;
        bool columnFootersVisible = true;
        int rowHeight = 0;
        bool rowAutoHeight = false;
        bool keepTogether = false;

        #region Public Properties
        /// <summary>
        /// Height of rows in this grid
        /// </summary>
        public int RowHeight { get { return rowHeight; } set { rowHeight = value; } }
        /// <summary>
        /// The collection of grid rows
        /// </summary>
        public List<ReportGridRow> Rows { get { return rows; } set { rows = value; } }
        /// <summary>
        /// Returns a special grid row containing information about the columns in this table
        /// </summary>
        public ReportGridRow HeaderRow { get { return headerRow; } set { headerRow = value; } }
        /// <summary>
        /// Sum of every column's width, in the same units as the widths passed to AddColumn; for
        /// columns of 100, 80 and 120 the result is 300. With no columns it is 0.
        /// </summary>
        public int GridWidth
        {
            get
            {
                int val = 0;
                foreach (ReportGridColumn col in columns)
                    val += col.ColumnWidth;
                return val;
            }
        }
        /// <summary>
        /// Adds up each row's own RowHeight, so the grid's RowHeight setting takes no part in this
        /// total. For rows of 20, 20 and 35 the result is 75.
        /// </summary>
        public int GridHeight
        {
            get
            {
                int val = 0;
                // Reads through the Rows property, which can be set to null from outside; with a
                // null list this getter throws instead of returning zero.
                foreach (ReportGridRow row in Rows)
                    val += row.RowHeight;
                return val;
            }
        }
        public bool ColumnHeadersVisible { get { return columnHeadersVisible; } set { columnHeadersVisible = value; } }
        public bool ColumnFootersVisible { get { return columnFootersVisible; } set { columnFootersVisible = value; } }
        public bool RowAutoHeight { get { return rowAutoHeight; } set { rowAutoHeight = value; } }
        public bool KeepTogether { get { return keepTogether; } set { keepTogether = value; } }


        /// <summary>
        /// The  collection of gridcolumns for this grid. Use the AddColumn methods to create a column or set the apearence of this collection
        /// </summary>
        public List<ReportGridColumn> Columns { get { return columns; } }
        #endregion
        /// <summary>
        /// Both lists start empty, so the totals return 0 before any column or row is added.
        /// </summary>
        public ReportGrid()
        {
            columns = new List<ReportGridColumn>();
            rows = new List<ReportGridRow>();
        }

        #region Column functions
        /// <summary>
        /// Adds a blank column to the table
        /// </summary>
        public void AddColumn()
        {
            ReportGridColumn column = new ReportGridColumn();
            column.Caption = "";
            column.Appearance.CellBackColor = Color.White;
            column.Appearance.CellForeColor = Color.Black;
            columns.Add(column);
        }
        /// <summary>
        /// Adds a new column to the table with the specified caption
        /// </summary>
        /// <param name="columnCaption">The caption to show as the column header</param>
        public void AddColumn(string columnCaption)
        {
            ReportGridColumn column = new ReportGridColumn();
            // A null or empty caption is stored as an empty string, so Caption is never null after
            // this call.
            if (!string.IsNullOrEmpty(columnCaption))
                column.Caption = columnCaption;
            else
                column.Caption = "";
            column.Appearance.CellBackColor = Color.White;
            column.Appearance.CellForeColor = Color.Black;
            columns.Add(column);
        }
        /// <summary>
        /// Add a column with the specified appearance information.
        /// </summary>
        /// <param name="appearance">The CellAppearance to set for this column</param>
        public void AddColumn(CellAppearance appearance)
        {
            ReportGridColumn column = new ReportGridColumn();
            column.Caption = "";
            // The given appearance object is stored as it is, so every column added with the same
            // instance refers to that one object.
            column.Appearance = appearance;
            columns.Add(column);
        }

        /// <summary>
        /// Adds a blank column to the table ,specify the initialwidth of the column
        /// </summary>
        public void AddColumn(int width)
        {
            // No colours are set here, so the column keeps whatever defaults the two-argument
            // constructor gives it, unlike the parameterless AddColumn, which sets white back and
            // black fore colours.
            columns.Add(new ReportGridColumn("", width));
        }
        /// <summary>
        /// Add a column with the specified appearance information,specify the initial with of this column.
        /// </summary>
        /// <param name="appearance">The CellAppearance to set for this column</param>
        public void AddColumn(CellAppearance appearance, int width)
        {
            columns.Add(new ReportGridColumn(string.Empty, appearance, width));
        }
        /// <summary>
        /// Adds a new column to the table with the specified caption
        /// </summary>
        /// <param name="columnCaption">The caption to show as the column header</param>
        /// <param name="appearance">The CellAppearance to set for this column</param>
        public void AddColumn(string columnCaption, CellAppearance appearance)
        {
            ReportGridColumn column = new ReportGridColumn();
            if (!string.IsNullOrEmpty(columnCaption))
                column.Caption = columnCaption;
            else
                column.Caption = "";
            column.Appearance = appearance;
            columns.Add(column);
        }
        /// <summary>
        /// Adds a new column to the table with the specified caption
        /// </summary>
        /// <param name="columnCaption">The caption to show as the column header</param>
        /// <param name="appearance">The CellAppearance to set for this column</param>
        /// <param name="width">the initial width of the column in pixels</param>
        public void AddColumn(string columnCaption, CellAppearance appearance, int width)
        {
            ReportGridColumn column = new ReportGridColumn();
            if (!string.IsNullOrEmpty(columnCaption))
                column.Caption = columnCaption;
            else
                column.Caption = "";
            column.Appearance = appearance;
            column.ColumnWidth = width;
            columns.Add(column);
        }
        /// <summary>
        /// Use to add a specific ReportGridColumn
        /// </summary>
        /// <param name="reportGridColumn">The reportgridcolumn object to add</param>
        public void AddColumn(ReportGridColumn reportGridColumn)
        {
            // The column is added as given, with no null check and no defaults applied.
            columns.Add(reportGridColumn);
        }
        /// <summary>
        /// Add a specified number of columns
        /// </summary>
        /// <param name="count">Number of columns to add</param>
        public void AddColumns(int count)
        {
            // Zero or a negative count adds nothing.
            while (count > 0)
            {
                count--;
                Columns.Add(new ReportGridColumn());
            }
        }
        /// <summary>
        /// Add a specified number of columns, specify initial widths
        /// </summary>
        public void AddColumns(params int[] widths)
        {
            // Each width becomes one column, in order; calling with no widths adds nothing.
            foreach (int size in widths)
                Columns.Add(new ReportGridColumn(string.Empty, size));
        }
        /// <summary>
        /// Add a specified number of columns
        /// </summary>
        /// <param name="count">The number of columns to add</param>
        /// <param name="appearance">The CellAppearance to set for each column</param>
        public void AddColumns(int count, CellAppearance appearance)
        {
            while (count > 0)
            {
                count--;
                // All columns added here receive the same appearance instance.
                Columns.Add(new ReportGridColumn(string.Empty, appearance));
            }
        }
        /// <summary>
        /// Add a specified number of columns, specify initial widths
        /// </summary>
        public void AddColumns(CellAppearance appearance, params int[] widths)
        {
            foreach (int size in widths)
                Columns.Add(new ReportGridColumn(string.Empty, appearance, size));
        }


        #endregion

        public void Dispose()
        {
            // Null entries are skipped, so a list holding nulls can still be disposed; assigning
            // null to p only clears the lambda's parameter and leaves the list entries in place.
            rows.ForEach(p =>
            {
                if (p != null)
                    p.Dispose();
                p = null;
            });
            columns.ForEach(p =>
            {
                if (p != null)
                    p.Dispose();
                p = null;
            });
            // The header row is cleared after disposal, so a second call to Dispose skips it.
            if (headerRow != null)
            {
                headerRow.Dispose();
                headerRow = null;
            }
        }
    }

}
