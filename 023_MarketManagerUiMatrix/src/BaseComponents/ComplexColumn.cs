/*
 * A column that spans a range of other column indices. The range is stored normalised so that
 * ColumnIndexFrom is never above ColumnIndexTo, and Key joins the two stored ends. Auto sizing
 * from string length is switched off and the maximum size is set to 100000, so the width set from
 * outside is not capped by content.
 */
using System;
namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class ComplexColumn : Column
    {
        #region variables
        private int columnIndexFrom;

        private int columnIndexTo;

        #endregion variables

        #region props
        public int ColumnIndexFrom
        {
            get { return columnIndexFrom; }
        }

        public int ColumnIndexTo
        {
            get { return columnIndexTo; }
        }

        public string Key
        {
            get
            {
                return GetKey(columnIndexFrom, columnIndexTo);
            }
        }

        public override int Right
        {
            get
            {
                return base.Right;
            }
        }

        public override int Left
        {
            get
            {
                return base.Left;
            }
            internal set
            {
                base.Left = value;
            }
        }
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        #endregion prop

        #region constructor
        public ComplexColumn(int columnIndexFrom, int columnIndexTo, ITableControl parentGrid)
            : base(parentGrid)
        {
            InitColumnRange(columnIndexFrom, columnIndexTo);
            CanAutoSizeChange = false;
            MaxSizeInPoints = 100000;

        }
        #endregion constructor

        #region interface
        /// <summary>
        /// Joins the arguments in the given order without normalising: GetKey(2, 5) gives 2-5 and
        /// GetKey(5, 2) gives 5-2, while Key always uses the stored, normalised ends.
        /// </summary>
        public static string GetKey(int columnIndexFrom, int columnIndexTo)
        {
            return columnIndexFrom.ToString() + "-" + columnIndexTo.ToString();
        }

        /// <summary>
        /// Inclusive on both ends: a span 2-5 contains 2, 3, 4 and 5.
        /// </summary>
        public bool ContainsColumn(int columnIndex)
        {
            return columnIndex >= columnIndexFrom && columnIndex <= columnIndexTo;
        }

        public bool ColumnCanMoved(int columnIndex)
        {
            return ContainsColumn(columnIndex);
        }

        /// <summary>
        /// Example: InitColumnRange(5, 2) stores from 2 and to 5.
        /// </summary>
        public void InitColumnRange(int columnIndexFrom, int columnIndexTo)
        {
            this.columnIndexFrom = Math.Min(columnIndexFrom, columnIndexTo);
            this.columnIndexTo = Math.Max(columnIndexFrom, columnIndexTo);
        }



        #endregion interface


    }

}
