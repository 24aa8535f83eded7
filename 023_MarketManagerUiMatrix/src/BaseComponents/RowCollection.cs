/*
 * The vertical counterpart of ColumnCollection: it pairs header rows and value rows under the
 * shared sizing logic of the base class, and both report border checks to CheckBorder. Unlike the
 * columns, no handler moves the value rows when header rows change size. Auto-sizing is driven by
 * the control height passed in.
 */
using System;
using System.Collections.Generic;

using MarketManager.Ui.Matrix;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// The header rows and the value rows of a table, sized together (see
    /// BaseElementsCollection): the vertical counterpart of ColumnCollection.
    /// </summary>
    public class RowCollection : BaseElementsCollection<Row>, IDisposable
    {
        private Rows headerRows;
        private Rows rows;

        public RowCollection(ITableControl parentControl)
            : base(parentControl)
        {
            headerRows = new Rows(parentControl, RowType.HeaderRow);
            rows = new Rows(parentControl, RowType.ValueRow);
            headerRows.OnCheckBorder += CheckBorder;
            rows.OnCheckBorder += CheckBorder;
        }

        protected override BaseTableElementCollection<Row> HeaderCollection
        {
            get { return headerRows; }
        }

        protected override BaseTableElementCollection<Row> ValueCollection
        {
            get { return rows; }
        }

        public Rows HeaderRows
        {
            get { return headerRows; }
        }

        public Rows Rows
        {
            get { return rows; }
        }

        public Row[] AllRows
        {
            get { return AllElements; }
        }

        public Row[] AllVisibleRows
        {
            get { return AllVisibleElements; }
        }

        public Row[] AllJustVisibleRows
        {
            get { return AllJustVisibleElements; }
        }

        internal bool IsRowDisplayed(Row row)
        {
            // Contains decides which collection answers. A row in neither collection is asked of
            // the value rows.
            return headerRows.Contains(row) ? headerRows.IsDisplayed(row) : rows.IsDisplayed(row);
        }

        internal void AutoSizeRows(bool forceAutosize, int controlHeight)
        {
            AutoSizeElements(forceAutosize, controlHeight);
        }

        internal override void AutoSizeElement(Row row, bool forceAutosize)
        {
            // Hidden rows, and rows whose CanAutoSizeChange is false, keep their height unless
            // forceAutosize is set.
            if (row.Visible && (forceAutosize || row.CanAutoSizeChange))
            {
                row.Height = row.GetFittedSize();
            }
        }

        public override void Dispose()
        {
            // Both handlers are removed together, because both collections are created in the
            // constructor.
            if (headerRows != null)
            {
                headerRows.OnCheckBorder -= CheckBorder;
                rows.OnCheckBorder -= CheckBorder;
            }
            base.Dispose();
        }
    }
}
