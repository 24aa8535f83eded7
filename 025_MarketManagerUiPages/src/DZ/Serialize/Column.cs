/*
 * Represents one column of the serialized layout: its position among columns and the rows it
 * holds, in list order. Nothing here sorts rows by RowIndex.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Pages.DZ.Serialize
{
    public class Column
    {
        #region PROPERTY

        private int columnIndex;
        /// <summary>
        /// 列次序
        /// </summary>
        public int ColumnIndex
        {
            get { return columnIndex; }
            set { this.columnIndex = value; }
        }

        private List<Row> rowList;
        /// <summary>
        /// 列中的行
        /// </summary>
        public List<Row> RowList
        {
            get { return rowList; }
            set { this.rowList = value; }
        }

        #endregion

        #region CONSTRUCTOR

        public Column()
        {
            // Starting with an empty list lets callers add rows straight away.
            this.rowList = new List<Row>();
            this.columnIndex = 0;
        }

        #endregion
    }
}
