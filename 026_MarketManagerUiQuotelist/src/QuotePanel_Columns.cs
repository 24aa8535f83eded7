/*
 * Builds the grid columns from a heading name or a column property list, while keeping the user's
 * comment columns, row contents and sort order. CreateColumnsFromColumnList first takes the
 * serialized columns and rows, sorted and pre-sort, from the current grid. FindCommentColumns then
 * keeps only the comment columns that have text and deletes all rows. CreateColumns rebuilds the
 * value columns, and AdjustCommentColumns appends the comment columns and re-creates the rows.
 * AdjustSort then reapplies each column's sort direction. The shared commentColumns list carries
 * state between these steps, so the calls must run in this order.
 */
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Serialize;
using System;
using System.Collections.Generic;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel
    {

        /// <summary>
        /// commentColumns is filled with every serialized column of type Comment. It is then
        /// reduced to those that at least one row uses with non-empty text.
        /// </summary>
        private void FindCommentColumns(List<QuotelistColumnProperty> columns, List<RowElement> serializeRows)
        {
            //Gibt es überhaupt commentColumns
            commentColumns = columns.FindAll(qlColumn => qlColumn.ColumnType == QuotelistColumnType.Comment);

            if (commentColumns.Count > 0)
            {
                List<QuotelistColumnProperty> commentColumnsWithRows = new List<QuotelistColumnProperty>();
                foreach (RowElement rowElement in serializeRows)
                {
                    if (rowElement != null && rowElement.ValueRowElement != null && rowElement.ValueRowElement.CommentList != null)
                    {
                        foreach (Comment comment in rowElement.ValueRowElement.CommentList)
                        {
                            foreach (QuotelistColumnProperty commentColumn in commentColumns)
                            {
                                if (commentColumn.FieldName.Equals(comment.FieldName) && !string.IsNullOrEmpty(comment.Text))
                                {
                                    if (!commentColumnsWithRows.Contains(commentColumn))
                                    {
                                        commentColumnsWithRows.Add(commentColumn);

                                        // Once every comment column is known to be used, scanning
                                        // stops early. The rows are still deleted before
                                        // returning, as on the normal path.
                                        if (commentColumnsWithRows.Count == commentColumns.Count)
                                        {
                                            this.DeleteAllRows();
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //CommentColumns, die nicht genutzt werden, entfernen
                for (int i = 0; i < commentColumns.Count; i++)
                {
                    // After RemoveAt, the index is stepped back, so the element that moved into
                    // slot i is also checked.
                    if (!commentColumnsWithRows.Contains(commentColumns[i]))
                    {
                        commentColumns.RemoveAt(i);
                        i--;
                    }
                }
            }
            // All rows are removed here. They are rebuilt later from the serialized row elements
            // in AdjustCommentColumns.
            this.DeleteAllRows();
        }

        /// <summary>
        /// Returns every column of type QuotelistCommentColumn from the grid's column list.
        /// </summary>
        public List<MarketManager.Ui.Quotelist.Columns.QuoteListColumn> GetCommentColumns()
        {
            var res = new List<MarketManager.Ui.Quotelist.Columns.QuoteListColumn>();

            foreach (QuoteListColumn column in gridControl.GetColumnList(true))
            {
                if (column is QuotelistCommentColumn)
                    {
                        res.Add(column);                    
                    }
            }
            return res;
        }

        //Passt die CommentColumn und CommentRow an
        private void AdjustCommentColumns(List<RowElement> serializeRows,
                    List<RowElement> serializeInitialRowsBeforeSort)
        {
            // füge ggf noch die Kommentarspaten zu
            if (commentColumns.Count > 0)
            {
                // wenn  comment columns existieren beginnen wir sie nicht an index 0 hinzuzufügen, sondern hinter die letzte vorhandene column
                // Damit Serialisierung funktioniert auch wenn die Reihenfolge der Felder geändert wird
                int nextVisibleIndex = gridControl.Columns.Count;

                foreach (var column in commentColumns)
                {
                    // Comment columns are placed after all existing columns, in their saved order.
                    // For example, with 6 columns present, they get visible indexes 6, 7 and so
                    // on, in both grids.
                    var newColumn = AddOrInsertCommentColumn(column.FieldName, column.ColumnName);
                    newColumn.VisibleIndex = nextVisibleIndex;
                    headerGrid.Columns[newColumn.Index].VisibleIndex = nextVisibleIndex;
                    newColumn.Visible = column.Visible;
                    nextVisibleIndex++;

                }

                for (int indexRow = 0; indexRow < serializeRows.Count; indexRow++)
                {
                    RowElement rowElement = serializeRows[indexRow];
                    AssignCommentToRowElement(rowElement);
                }
                // The list is cleared once it has been applied, so a later rebuild starts without
                // stale comment columns.
                commentColumns.Clear();
            }

            // The pre-sort list is emptied, because the rows re-created below insert into it again
            // through AddNewRow.
            initialRowListBeforeSort.Clear();
            // sicherstellen dass die richtige Sortierung im QL vorhanden ist
            if (serializeInitialRowsBeforeSort != null && serializeInitialRowsBeforeSort.Count > 0)
            {
                // The pre-sort rows are preferred, so the unsorted order is restored and
                // AdjustSort can sort afresh. The sorted list is used only when no pre-sort rows
                // were saved.
                CreateRowsFromRowElements(serializeInitialRowsBeforeSort);
            }
            else
            {
                CreateRowsFromRowElements(serializeRows);
            }

                AutoSizeColumns(false);
        }

        /// <summary>
        /// Always clears the existing columns. UnderlyingHeader is set after the column rebuild,
        /// because CreateColumnsFromColumnList resets both header names to empty at its end.
        /// </summary>
        public virtual void CreateColumnsFromHeading(string headingName, bool clearColumns)
        {
            List<QuotelistColumnProperty> columnList = standardQuoteListHeaders.CreateColumnListFromHeading(headingName);
            CreateColumnsFromColumnList(columnList, true);
            UnderlyingHeader = headingName;
            underlyingUserHeader = string.Empty;
        }

        /// <summary>
        /// When the heading maps to a user override, the user heading returned by
        /// StandardHeadingWithUserOverride is used. Otherwise the standard heading is used.
        /// </summary>
        public virtual void CreateColumnsFromHeading(string headingName, bool clearColumns, bool userOverridable)
        {
            string refHeadingName;
            bool isHeadingInStandardListElements =
                StandardQuoteListHeader.StandardHeadingWithUserOverride(headingName,
                out refHeadingName, userOverridable);

            if (isHeadingInStandardListElements)
            {
                CreateColumnsFromUserHeading(refHeadingName, clearColumns);
            }
            else
            {
                CreateColumnsFromHeading(headingName, clearColumns);
            }
        }
        /// <summary>
        /// Like the standard variant, this records underlyingUserHeader only after the rebuild has
        /// reset it, and it empties underlyingHeader.
        /// </summary>
        public void CreateColumnsFromUserHeading (string headingName, bool clearColumns)
        {
            List<QuotelistColumnProperty> columnList = standardQuoteListHeaders.CreateColumnListFromUserHeading(headingName);
            CreateColumnsFromColumnList(columnList, true);
            underlyingUserHeader = headingName;
            underlyingHeader = string.Empty;
        }

        /// <summary>
        /// The serialized columns and rows must be read before CreateColumns runs, because the grid
        /// can be cleared there and the rows are deleted in FindCommentColumns.
        /// </summary>
        public virtual void CreateColumnsFromColumnList(List<QuotelistColumnProperty> columnList, bool clearColumns)
        {
            this.GridBeginInit();

            //Die serialisierten properties
            List<QuotelistColumnProperty> serializedColumns = GetSerializedColumns();
            //Die zeilen, die nach dem Formatieren Zum einfr= ügen bereit standen
            List<RowElement> serializeRows = GetSerializedRows(ActiveThemeSupportsOldStyle);
            //Die zeilen vor dem Formatieren Zum einfr= ügen bereit standen
            List<RowElement> serializeInitialRowsBeforeSort = GetSerializedRowsBeforeSort(ActiveThemeSupportsOldStyle);

            // wir möchten die Kommentarzeilen behalten wenn der Titel geändert wird
            FindCommentColumns(serializedColumns, serializeRows);

            CreateColumns(columnList, clearColumns);

            // wiederherstellen und anpassen der Commentspalten
            AdjustCommentColumns(serializeRows, serializeInitialRowsBeforeSort);

            // sortierung wieder herstellen
            AdjustSort();

            this.GridEndInit();

            underlyingUserHeader = string.Empty;
            underlyingHeader = string.Empty;
        }


        internal void CreateColumns(List<QuotelistColumnProperty> columnList, bool clearColumns)
        {
            this.GridBeginInit();

            if (clearColumns)
            {
                this.ClearGrid();
            }
            foreach (QuotelistColumnProperty columnItem in columnList)
            {
                // A Value column without a FieldID falls back to "18", which makes it the
                // instrument column below.
                if (String.IsNullOrEmpty(columnItem.FieldID) && columnItem.ColumnType == QuotelistColumnType.Value) columnItem.FieldID = "18";
                // An empty or null FieldID on a comment column becomes an empty string, so the
                // Equals calls below work on a non-null value.
                if (String.IsNullOrEmpty(columnItem.FieldID) && columnItem.ColumnType == QuotelistColumnType.Comment) columnItem.FieldID = ""; // Reset if column type is Comment

                // A missing metadata entry skips a value column through
                // OnCreateColumnsMetadataNotFound. A comment column is still built without
                // metadata.
                FieldMetaData fieldMtData = DataCore.GetFieldMetaData(columnItem.FieldID);

                // bei den normalen columns hat ein nicht vorhandener FieldMetadata grundsätzlich schon die Bedeutung
                // dass wir diesen ignorieren wollen
                if (fieldMtData == null && columnItem.ColumnType != QuotelistColumnType.Comment)
                {
                    OnCreateColumnsMetadataNotFound(columnItem);
                    continue;
                }

                QuoteListColumn column = null;
                if (columnItem.FieldID.Equals("18"))
                {
                    column = GetNewInstrumentColumn();
                    column.CanBeSorted = instrumentColumnCanBeSorted;
                }
                else
                {
                    if (fieldMtData != null)
                    {
                        // If GetNewColumnIntern returns null, the entry is skipped and no column
                        // is added.
                        column = GetNewColumnIntern(fieldMtData.Id, -1);
                        if (null == column)
                        {// ups.. we have a Id for instrument name which is not conform with the id for instrument name
                            continue;
                        }
                    } else if (columnItem.ColumnType == QuotelistColumnType.Comment)
                    {
                        column = GetNewCommentColumn(columnItem.FieldName, columnItem.ColumnName);
                    }
                }

                column.IsExcplicitWidth = columnItem.IsExcplicitWidth;
                column.ExplicitWidth = columnItem.ExplicitWidth;

                //column id=0 is for everything first col in table
                if (!columnItem.FieldID.Equals("0"))
                {
                    //Unit und und Co
                    column.SetManualColumnWidth(columnItem.ColumnWidth);
                    column.HorizontalAlignment = columnItem.HorizontalAlignment;
                    column.SortDirection = columnItem.SortDirection;
                    column.Title = columnItem.ColumnName;
                    column.Visible = columnItem.Visible;
                    column.ColumnStyle = columnItem.ColumnStyle;
                    column.IsLocked = columnItem.IsLocked;

                    // A negative VisibleIndex keeps the column's default position.
                    if (columnItem.VisibleIndex >= 0)
                    {
                        column.VisibleIndex = columnItem.VisibleIndex;
                    }

                    bool allowSorting;
                    // AllowSorting is a string. If it does not parse as a bool, CanBeSorted keeps
                    // its default. Comment columns never take their CanBeSorted value from it.
                    if (bool.TryParse(columnItem.AllowSorting, out allowSorting))
                    {
                        //Muessen wir hier testen! Da wir nicht wissen, ob nicht der Typ falsch ist
                        if (!(column is QuotelistCommentColumn))
                            column.CanBeSorted = allowSorting;
                    }

                    if (!String.IsNullOrEmpty(columnItem.CellViewerName))
                    {
                        // If the cell viewer cannot be created, the error is logged and the column
                        // is still added without the configured viewer.
                        try
                        {
                            column.CellViewerManager = CreateCellViewer(columnItem.CellViewerName, ValuePainter);
                            column.CellViewerParameter = columnItem.CellViewerParameter;
                        }
                        catch (Exception ex)
                        {
                            AppUtils.Logger.Info(ex);
                            // ex ignorieren
                        }
                    }
                }
                else
                {
                    //nur Unit und Co
                    column.SetManualColumnWidth(columnItem.ColumnWidth);
                    column.HorizontalAlignment = columnItem.HorizontalAlignment;
                    column.SortDirection = columnItem.SortDirection;
                    column.Title = columnItem.ColumnName;
                }

                // The handler is removed before it is added, so a column object never holds it
                // twice.
                column.WidthChanged -= new EventHandler(column_WidthChanged);
                column.WidthChanged += new EventHandler(column_WidthChanged);

                gridControl.Columns.Add(column);

                // Comment columns without metadata skip the 1/64 format setup that depends on the
                // field id.
                if (null != fieldMtData)
                {
                    SetColumn164Format(fieldMtData.Id, column);
                }

                // wir muessen auch das Format festlegen evtl auf 1/64 stellen
                setColumnFormat(column, columnItem.Format);

                // set colors and fonts
                if (null != column.ColumnStyle)
                    ApplyColumnAppearance(column, column.ColumnStyle);
            }
            GridEndInit();

            // The widths of the controls are set only once the value painter exists.
            if (valuePainter != null/*is created*/)
            {
                this.SetControlsWidth();
            }

            this.InitHeaderPanel(true);
        }

        /// <summary>
        /// The default handling logs the field id. In every case the column is skipped by
        /// CreateColumns.
        /// </summary>
        protected virtual void OnCreateColumnsMetadataNotFound(QuotelistColumnProperty cp)
        {
            AppUtils.Logger.Info("QuotePanel.CreateColumns: das Feld " + cp.FieldID + " hat keine MetaData");
        }

        /// <summary>
        /// Sorts by every column with a direction, in column order. If several columns have one,
        /// the last one stays as sortColumn and is sorted last.
        /// </summary>
        protected internal void AdjustSort()
        {
            foreach (Column column in gridControl.Columns)
            {
                if (column.SortDirection != SortDirection.None)
                {
                    sortColumn = column as QuoteListColumn;
                    SortGrid(column as QuoteListColumn);
                }
            }
        }

        /// <summary>
        /// A negative Index means the column is not part of the main grid. It is then looked up by
        /// FieldName, and if nothing matches, nothing changes.
        /// </summary>
        public void AdjustSortDirection(QuoteListColumn column, SortDirection sortDirection)
        {
            var index = column.Index;

            // nach FieldName neu muss man suchen
            if (index < 0)
            {
                foreach (QuoteListColumn col in this.gridControl.Columns)
                {
                    // we search in both gridControl and headerGrid so this has to be the same name
                    if (col.FieldName.Equals(column.FieldName))
                    {
                        index = col.Index;
                        break;
                    }
                }
            }

            if (index >= 0 )
            {
                // The direction is set at the same index in both grids, because they keep matching
                // column layouts. Then every sort is reapplied.
                gridControl.Columns[index].SortDirection = sortDirection;
                headerGrid.Columns[index].SortDirection = sortDirection;
                this.AdjustSort();
            }
        }
    }
}
