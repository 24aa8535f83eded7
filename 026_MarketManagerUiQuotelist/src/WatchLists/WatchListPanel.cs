/*
 * Adapts the quote panel grid for a watch list by emptying the grid's own drag handlers and
 * routing drops through HandleDragDrop. The parent WatchListControl gets the first chance to
 * handle a drop. If it declines, the dropped data is cleaned of instruments the watch list already
 * holds before the base drop logic runs. History columns are removed from any column list before
 * columns are created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.WatchLists
{
    public class WatchListPanel : QuotePanel
    {
        #region Overrides

        /// <summary>
        /// Both overrides are empty, so the base drop code runs only when HandleDragDrop calls
        /// base.GridDragDrop.
        /// </summary>
        protected override void GridDragEnter(DragEventArgs e)
        {
            // nothing here
        }

        protected override void GridDragDrop(DragEventArgs e)
        {
        }

        #endregion Overrides

        #region Drag & Drop

        internal void HandleDragDrop(DragEventArgs e)
        {
            // If the data is some other IDataObject, dataObject is null. The parent is still
            // asked, the filtering is skipped, and the base drop runs unchanged.
            DataObject dataObject = e.Data as DataObject;

            bool parentHandled = TryHandleByParent(dataObject);

            if (!parentHandled)
            {
                WatchListControl watchListControl = Parent as WatchListControl;
                if (watchListControl != null && dataObject != null)
                {
                    // The data object's field lists are replaced with the parent's version that
                    // excludes duplicate instruments, before any row filtering.
                    dataObject.SetFieldLists(watchListControl.GetFiedlListsWithoutDoubleInstruments(dataObject));

                    // Rows are filtered only when the drop does not come from this panel's own
                    // grid.
                    if (!DragDropFromOwnGrid(dataObject))
                    {
                        if (e.Data.GetDataPresent(typeof(List<Row>)))
                        {
                            List<Row> rows = e.Data.GetData(typeof(List<Row>)) as List<Row>;
                            if (rows.Any())
                            {
                                // The dragged list is replaced in place; for example, three rows
                                // with one instrument already listed leave two rows for the base
                                // drop.
                                List<Row> result = GetRowsNotInParent(rows);
                                e.Data.SetData(typeof(List<Row>), result);
                            }
                        }
                        else if (e.Data.GetDataPresent(typeof(IQuotelistRow)))
                        {
                            QuotelistValueRow draggedRow = e.Data.GetData(typeof(IQuotelistRow)) as QuotelistValueRow;
                            // A single value row whose instrument is already listed ends the drop
                            // without calling the base. Other IQuotelistRow types give null here
                            // and continue to the base drop.
                            if (draggedRow != null && watchListControl.HasInstrument(draggedRow.Instrument))
                            {
                                // already in watchlist;
                                return;
                            }
                        }
                    }
                }

                base.GridDragDrop(e);
            }
        }


        /// <summary>
        /// Returns false when the parent is not a WatchListControl; otherwise it returns whatever
        /// SetDataObject reports.
        /// </summary>
        private bool TryHandleByParent(DataObject dataObject)
        {
            bool handled = false;
            WatchListControl watchListControl = Parent as WatchListControl;
            if (watchListControl != null)
            {
                handled = watchListControl.SetDataObject(dataObject);
            }
            return handled;
        }

        private List<Row> GetRowsNotInParent(List<Row> rowList)
        {
            WatchListControl watchListControl = Parent as WatchListControl;
            // Only QuotelistValueRow items whose instrument the parent does not hold are kept, so
            // any other Row type is dropped as well.
            IEnumerable<Row> filerdList = rowList.Where(p => p is QuotelistValueRow && !watchListControl.HasInstrument((p as QuotelistValueRow).Instrument));
            List<Row> rows = filerdList.ToList();
            return rows;
        }

        #endregion Drag & Drop

        #region Grid


        public void DeleteTable()
        {
            // Passing clearColumns: true removes the columns as well as the grid content.
            ClearGrid(clearColumns: true);
        }

        /// <summary>
        /// RemoveAll changes the caller's list itself, so the caller also loses its history
        /// columns.
        /// </summary>
        public override void CreateColumnsFromColumnList(List<QuotelistColumnProperty> columnList, bool clearColumns)
        {
            //WLOS can't contain a history column
            columnList.RemoveAll(p => p.ColumnType == QuotelistColumnType.HistoryColumn);

            base.CreateColumnsFromColumnList(columnList, clearColumns);
        }

        #endregion Grid

    }
}
