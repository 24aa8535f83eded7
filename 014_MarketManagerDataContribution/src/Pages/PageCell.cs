/*
 * A single grid cell with a fixed position, a changeable type and a changeable value, compared
 * with other cells by value alone. Key turns the position into a "row-column" string for lookups.
 */
using System;

using MarketManager.Data.Contribution.Interfaces;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Pages
{
    [ComVisible(false)]
    public class PageCell : IComparable<PageCell>, ISimplePageCell
    {
        int m_row;
        int m_column;
        int m_width;
        PageCellType m_cellType;
        object m_value;
        string m_instrument;//instrument for Instrument type
        string m_fieldId;   //fieldId for Instrument type

        public int Row
        {
            get { return this.m_row; }
        }
        public int Column
        {
            get { return this.m_column; }
        }
        public PageCellType CellType
        {
            get { return this.m_cellType; }
            set { this.m_cellType = value; }
        }
        public object Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        /// <summary>
        /// Without a width or text, the cell is a Text cell with width -1 and a null Value.
        /// </summary>
        public PageCell(int row, int column) : this(row, column, -1, PageCellType.Text, null, null, null) { }
        public PageCell(int row, int column, string text)
            : this(row, column, -1, PageCellType.Text, text, null, null)
        { }

        public PageCell(int row, int column, int width, string text)
            : this(row, column, width, PageCellType.Text, text, null, null)
        { }

        /// <summary>
        /// The text argument becomes the initial Value.
        /// </summary>
        public PageCell(int row, int column, int width, PageCellType cellType, string text, string instrument, string fieldId)
        {
            m_row = row;
            m_column = column;
            m_width = width;
            m_cellType = cellType;
            m_instrument = instrument;
            m_fieldId = fieldId;
            m_value = text;
        }

        /// <summary>
        /// Row 2 and column 5 give "2-5".
        /// </summary>
        public static string GetKey(int row, int column)
        {
            return row + "-" + column;
        }

        /// <summary>
        /// Key to find cells in a grid
        /// </summary>
        public string Key
        {
            get
            {
                return GetKey(m_row, m_column);
            }
        }

        #region IComparable<PageCell> Members

        /// <summary>
        /// Returns 0 when the two values are equal by object.Equals, including when both are null,
        /// and 1 otherwise. It never returns a negative number, so it works only as an equality
        /// test, not for sorting. other must not be null.
        /// </summary>
        public int CompareTo(PageCell other)
        {
            if (object.Equals(this.Value, other.Value))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }
}
