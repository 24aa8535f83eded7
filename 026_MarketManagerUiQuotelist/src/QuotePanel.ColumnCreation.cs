/*
 * Builds and maintains the quote panel's columns, optional header and footer bars, cell-to-field
 * bindings and text rows across two grids, gridControl and headerGrid, which are kept
 * index-aligned so that a column at a given Index in one grid has its counterpart at the same
 * Index in the other. A column is built from field metadata, given a unique field name, added to
 * gridControl, and then its visible position, cell viewer and format are mirrored onto the
 * headerGrid column at that Index. Binding looks up each value row's Field in the field cache,
 * stores it as the cell value, records the field/cell pair under fieldCellRelationLock and
 * subscribes non-editable fields through Fields while add/remove is suspended. Structural changes
 * end with a width or height relayout and OnWorkspaceItemHasChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xceed.Grid.Editors;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Web;
using MarketManager.Ui;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Footer;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Header;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Splitter;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Look;
using MarketManager.Ui.Controls;
using System.ComponentModel;
using Xceed.Grid;
using Xceed.Grid.Collections;
using Xceed.Grid.Viewers;
using System.Reflection;
using MarketManager.Core;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel : FieldsControl, IIgnoreApplyAppearance
    {
        /// <remarks>
        /// You may override this method for instance if you need to add some special column handling.
        /// </remarks>
        public virtual void AddColumns(String[] fieldIDList)
        {
            // Both grids stay in init mode for the whole batch, so layout work is deferred until
            // every column exists; EndInit runs in reverse order of BeginInit.
            gridControl.BeginInit();
            headerGrid.BeginInit();
            foreach (String fieldID in fieldIDList)
            {
                // Index -1 appends each column at its default position instead of moving it with
                // SetVisibleIndexToColumn.
                QuoteListColumn col = this.AddColumnIntern(fieldID, -1);
            }
            headerGrid.EndInit();
            gridControl.EndInit();
        }

        /// <remarks>
        /// You may override this method for instance if you need to add some special column handling.
        /// </remarks>
        public virtual QuoteListColumn AddColumn(String fieldID, int index)
        {
            // Same init bracketing as AddColumns for a single column; index -1 appends, and 0 or
            // more shifts the other columns right to make room.
            gridControl.BeginInit();
            headerGrid.BeginInit();
            QuoteListColumn col = this.AddColumnIntern(fieldID, index);
            headerGrid.EndInit();
            gridControl.EndInit();
            return col;
        }

        public QuotelistCommentColumn AddOrInsertCommentColumn(String columnName, String columnTitle)
        {
            // Renames on each name clash while scanning, using the name already changed: with
            // columns "Note" then "Note-0" and countCommentColumns 0, "Note" becomes "Note-0" and
            // then "Note-0-1", leaving countCommentColumns at 2.
            foreach (QuoteListColumn qlc in gridControl.Columns)
            {
                if (qlc.FieldName.Equals(columnName))
                {

                    columnName = qlc.FieldName + "-" + countCommentColumns;
                    countCommentColumns++;
                }
            }
            QuotelistCommentColumn newColumn;
            newColumn = new QuotelistCommentColumn(columnName, typeof(System.String), this.ValuePainter);
            newColumn.Title = columnTitle;
            (newColumn.CellViewerManager as IQuotelistCellViewer).ValuePainter = this.ValuePainter;
            (newColumn.CellViewerManager as BaseCellViewer).GridVisible = this.GridVisible;
            // The column must be added before Index is read below, because headerGrid is indexed
            // by that gridControl Index.
            gridControl.Columns.Add(newColumn);
            // With a selected column the new one is placed directly to its right, and the matching
            // headerGrid column is moved to the same visible index.
            if (selectedColumn != null)
            {
                newColumn.VisibleIndex = selectedColumn.VisibleIndex + 1;
                headerGrid.Columns[newColumn.Index].VisibleIndex = newColumn.VisibleIndex;
            }
            // Removing before adding keeps exactly one WidthChanged subscription, however many
            // times this handler is wired.
            newColumn.WidthChanged -= this.column_WidthChanged;
            newColumn.WidthChanged += this.column_WidthChanged;
            SetControlsWidth();
            OnWorkspaceItemHasChanged();
            // Reapplied after adding so the new column picks up the current content appearance.
            AppearanceUtil.ApplyAppearance(gridControl, this.contentAppearance);
            return newColumn;
        }

        public QuotelistCommentColumn GetNewCommentColumn(string columnName, string columnTitle)
        {
            // A null or empty name falls back to the title, so the duplicate check below always
            // compares a real name.
            if (string.IsNullOrEmpty(columnName))
            {
                columnName = columnTitle;
            }
            // Same renaming scan as AddOrInsertCommentColumn, but the column is only built and
            // positioned here, not added to gridControl or wired for width changes.
            foreach (QuoteListColumn qlc in gridControl.Columns)
            {
                if (qlc.FieldName.Equals(columnName))
                {
                    columnName = qlc.FieldName + "-" + countCommentColumns;
                    countCommentColumns++;
                }
            }

            QuotelistCommentColumn newColumn;
            newColumn = new QuotelistCommentColumn(columnName, typeof(System.String), this.ValuePainter);
            newColumn.Title = columnTitle;
            (newColumn.CellViewerManager as IQuotelistCellViewer).ValuePainter = this.ValuePainter;
            (newColumn.CellViewerManager as BaseCellViewer).GridVisible = this.GridVisible;
            // newColumn.Index is read before the column is added, so the header copy is only
            // positioned when that index refers to an existing header column.
            if (selectedColumn != null)
            {
                newColumn.VisibleIndex = selectedColumn.VisibleIndex + 1;
                if (newColumn.Index >= 0 && headerGrid.Columns.Count > newColumn.Index)
                {
                    headerGrid.Columns[newColumn.Index].VisibleIndex = newColumn.VisibleIndex;
                }
            }
            return newColumn;
        }

        public virtual void AddHeader()
        {
            // Defaults to an empty header text that is 40 pixels high.
            this.AddHeader("", 40);
        }

        /// <remarks>
        /// You may override this method for instance if you need to add some special header handling.
        /// </remarks>
        public virtual void AddHeader(String headerText, int headerHeight)
        {
            // Does nothing when a header is already shown or text rows are disabled, so repeated
            // calls don't add the controls twice.
            if (!isHeaderPresent && canTextRowBeEnabled)
            {
                isHeaderPresent = true;
                // headerControl and topSplitter are added to Controls here, whereas
                // headerControlFix only receives the same text, height and visibility.
                Controls.Add(headerControl);
                headerControl.Text = headerText;
                headerControlFix.Text = headerText; 
                Controls.Add(topSplitter);
                headerControl.Height = headerHeight;
                headerControl.Visible = true;
                headerControlFix.Height = headerHeight;
                headerControlFix.Visible = true;
                // Layout is recomputed only after the heights are set, so the new header space is
                // taken into account.
                this.SetControlHeightAndPosition();
                this.OnWorkspaceItemHasChanged();
                this.InitHeaderPanel(true);
            }

        }

        /// <remarks>
        /// You may override this method for instance if you need to add some special header handling.
        /// </remarks>
        public virtual void RemoveHeader()
        {
            // Only acts while a header is shown; headerControlFix is hidden rather than removed,
            // since AddHeader never added it to Controls.
            if (isHeaderPresent)
            {
                isHeaderPresent = false;
                Controls.Remove(headerControl); 
                Controls.Remove(topSplitter);
                headerControlFix.Visible = false;
                this.SetControlHeightAndPosition();
                this.OnWorkspaceItemHasChanged();
                InitHeaderPanel(true);
            }
        }

        /// <remarks>
        /// You may override this method for instance if you need to add some special footer handling.
        /// </remarks>
        public virtual void AddFooter()
        {
            // Same guard as AddHeader: no second footer, and none at all when text rows are
            // disabled; the footer height is fixed at 40.
            if (!isFooterPresent && canTextRowBeEnabled)
            {
                isFooterPresent = true;
                Controls.Add(footerControl);
                Controls.Add(bottomSplitter);
                footerControl.Height = 40;
                footerControl.Visible = true;
                this.SetControlHeightAndPosition();
                this.OnWorkspaceItemHasChanged();
                this.InitHeaderPanel(true);
            }
        }

        /// <remarks>
        /// You may override this method for instance if you need to add some special footer handling.
        /// </remarks>
        public virtual void RemoveFooter()
        {
            if (isFooterPresent)
            {
                // The flag is cleared before the relayout so SetControlHeightAndPosition sizes the
                // panel without the footer.
                isFooterPresent = false;
                Controls.Remove(footerControl);
                Controls.Remove(bottomSplitter);
                this.SetControlHeightAndPosition();
                this.OnWorkspaceItemHasChanged();
                InitHeaderPanel(true);
            }

        }

        /// <summary>
        /// Returns the new column, or the result of OnAddColumnInternalFieldNotFound for an unknown
        /// field; any exception is logged and the column built so far (possibly null) is returned.
        /// </summary>
        protected internal QuoteListColumn AddColumnIntern(string fieldID, Int32 index)
        {
            QuoteListColumn newColumn = null;
            try
            {
                // create & init column
            
                    FieldMetaData fieldMetaData = DataCore.GetFieldMetaData(fieldID);
                if (fieldMetaData == null)
                {
                        // The hook's return value becomes this method's result, so an override can
                        // supply a replacement column.
                        return OnAddColumnInternalFieldNotFound(fieldID, index);
                }
                String columnFieldName = fieldMetaData.Name;

                bool columnWithSameFieldIdExists = false;
                // columnsWithSameNameCount holds a running count per base name: the first
                // duplicate of "Bid" stores "Bid"→1 and names the column "Bid-0"; the next
                // duplicate reads 1, stores 2 and names it "Bid-2".
                foreach (QuoteListColumn column in gridControl.Columns)
                {
                    if (column.FieldName.Equals(fieldMetaData.Name))
                    {
                        columnWithSameFieldIdExists = true;
                            int count = 0;
                            if (columnsWithSameNameCount.TryGetValue(fieldMetaData.Name, out count))
                            {
                                columnsWithSameNameCount.Remove(fieldMetaData.Name);
                                count++;
                                columnsWithSameNameCount.Add(fieldMetaData.Name, count);
                            }
                            else
                            {
                                columnsWithSameNameCount.Add(fieldMetaData.Name, 1);
                            }
                            columnFieldName = fieldMetaData.Name + "-" + count;
                            // The suffixed name is also recorded in the dictionary with the same
                            // count.
                            columnsWithSameNameCount[columnFieldName] = count;
                    }
                }
                newColumn = CreateNewColumnInstance(newColumn, columnFieldName);
                newColumn.ColumnType = QuotelistColumnType.Standard;
                newColumn.FieldID = fieldID;
                // The title is always the unsuffixed metadata name, so duplicate columns show the
                // same heading.
                newColumn.Title = fieldMetaData.Name;
                // Double and Int fields are right-aligned and all other types left-aligned; a
                // governance default viewer set below overrides this with Center.
                switch (fieldMetaData.DataType)
                {
                    case FieldDataType.Double:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
                        break;
                    case FieldDataType.Int:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
                        break;
                    default:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
                        break;
                }

                // init cell viewer
                this.SetCellViewManagerIntern(newColumn);

                newColumn.IsMutable = true;
                newColumn.IsMutable = true;
                newColumn.CanBeGrouped = false;
                // Read-only by default and unlocked only for fields whose metadata marks them as
                // user-editable.
                newColumn.ReadOnly = true;
                newColumn.CanBeSorted = true;

                if (fieldMetaData.EditableByUser)
                {
                    newColumn.ReadOnly = false;
                }

                bool reallyDoAddColumn = true;
                // When duplicates aren't allowed and a column with this name already exists, the
                // column is built but not added to gridControl.
                if (!AllowColumnsWithSameFieldName)
                {
                    reallyDoAddColumn = !columnWithSameFieldIdExists;
                }
                if (reallyDoAddColumn)
                {
                    gridControl.Columns.Add(newColumn);
                    if (index >= 0)
                    {
                       SetVisibleIndexToColumn(newColumn, index);
                    }
                    // headerGrid is expected to hold a column at the same Index as the one just
                    // added, and it gets its own cell viewer from the same lookup.
                    this.SetCellViewManagerIntern(headerGrid.Columns[newColumn.Index] as QuoteListColumn);
                    AutoSizeColumn(newColumn, false);
                }
                // Field ID "164" receives a grouped two-decimal format, so 1234567.5 displays as
                // 1,234,567.50.
                SetColumn164Format(fieldID, newColumn);
                // Every column is rewired, not only the new one; the -=/+= pair keeps one handler
                // per column.
                foreach (QuoteListColumn column in gridControl.Columns)
                {
                    column.WidthChanged -= this.column_WidthChanged;
                    column.WidthChanged += this.column_WidthChanged;
                }
                // Binds the new column's cells in all existing value rows of both grids to their
                // fields.
                AssignCellFields(newColumn);
                this.SetControlsWidth();
                OnWorkspaceItemHasChanged();
                // Copies the viewer from columnManagerRow's cell into the cell at the same index
                // of columnManagerRowHeader.
                columnManagerRowHeader.Cells[newColumn.Index].CellViewerManager = columnManagerRow.Cells[newColumn.Index].CellViewerManager;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
            return newColumn;
        }

        /// <summary>
        /// Example: with visible indices 0, 1 and 2 and visibleIndex 1, the columns at 1 and 2 move
        /// to 2 and 3 in both grids, and column1 takes 1.
        /// </summary>
        private void SetVisibleIndexToColumn(Column column1, int visibleIndex)
        {
            foreach (Column column2 in gridControl.Columns)
            {
                if (column2 != column1)
                {
                    if (column2.VisibleIndex >= visibleIndex)
                    {
                        column2.VisibleIndex++;
                        headerGrid.Columns[column2.Index].VisibleIndex++;
                    }
                }
            }
            column1.VisibleIndex = visibleIndex;
            // The bounds check guards only column1's header lookup; the shifting loop above
            // indexes headerGrid without one.
            if (headerGrid.Columns.Count > column1.Index && column1.Index >= 0)
            {
                headerGrid.Columns[column1.Index].VisibleIndex = visibleIndex;
            }
            // Refresh repaints gridControl with the new order.
            gridControl.Refresh();
        }

        /// <summary>
        /// Builds a column exactly as AddColumnIntern does, including the duplicate renaming and
        /// its dictionary updates, but never adds it to a grid, wires width events or binds cells.
        /// </summary>
        protected internal QuoteListColumn GetNewColumnIntern(string fieldID, Int32 index)
        {
            QuoteListColumn newColumn = null;
            try
            {
                // create & init column

                FieldMetaData fieldMetaData = DataCore.GetFieldMetaData(fieldID);
                if (fieldMetaData == null)
                {
                    return OnAddColumnInternalFieldNotFound(fieldID, index);
                }
                String columnFieldName = fieldMetaData.Name;

                bool columnWithSameFieldIdExists = false;
                foreach (QuoteListColumn column in gridControl.Columns)
                {
                    if (column.FieldName.Equals(fieldMetaData.Name))
                    {
                        columnWithSameFieldIdExists = true;
                        int count = 0;
                        if (columnsWithSameNameCount.TryGetValue(fieldMetaData.Name, out count))
                        {
                            columnsWithSameNameCount.Remove(fieldMetaData.Name);
                            count++;
                            columnsWithSameNameCount.Add(fieldMetaData.Name, count);
                        }
                        else
                        {
                            columnsWithSameNameCount.Add(fieldMetaData.Name, 1);
                        }
                        columnFieldName = fieldMetaData.Name + "-" + count;
                        columnsWithSameNameCount[columnFieldName] = count;
                    }
                }
                newColumn = CreateNewColumnInstance(newColumn, columnFieldName);
                newColumn.ColumnType = QuotelistColumnType.Standard;
                newColumn.FieldID = fieldID;
                newColumn.Title = fieldMetaData.Name;
                switch (fieldMetaData.DataType)
                {
                    case FieldDataType.Double:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
                        break;
                    case FieldDataType.Int:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
                        break;
                    default:
                        newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
                        break;
                }

                // init cell viewer
                this.SetCellViewManagerIntern(newColumn);

                newColumn.IsMutable = true;
                newColumn.IsMutable = true;
                newColumn.CanBeGrouped = false;
                newColumn.ReadOnly = true;
                newColumn.CanBeSorted = true;

                if (fieldMetaData.EditableByUser)
                {
                    newColumn.ReadOnly = false;
                }

                bool reallyDoAddColumn = true;
                if (!AllowColumnsWithSameFieldName)
                {
                    reallyDoAddColumn = !columnWithSameFieldIdExists;
                }
                if (reallyDoAddColumn)
                {
                    // Only sets the requested visible index, without shifting the others, and only
                    // when the column would be allowed by the duplicate rule.
                    if (index >= 0)
                    {
                        newColumn.VisibleIndex = index;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
            return newColumn;
        }

        private void SetCellViewManagerIntern(QuoteListColumn newColumn)
        {
            // Uses the panel's ValuePainter as the painter for the viewer.
            SetCellViewManagerIntern(newColumn, this.ValuePainter);
        }

        protected virtual void SetCellViewManagerIntern(QuoteListColumn newColumn, PainterBase painter)
        {
            try
            {

                FieldIdAdditionalCellViewer res = null;
                // Without governance data every column gets a StandardCellViewer.
                if (governanceData != null)
                {
                    // List.Find returns the first entry that matches this column's FieldID and is
                    // flagged as default.
                    res = governanceData.FieldIdCellViewerList.Find(delegate (FieldIdAdditionalCellViewer entry)
                    {
                        return entry.FieldId.Equals(newColumn.FieldID) && entry.UseAsDefaultCellViewer;
                    }
                    );
                }

                if (res != null)
                {
                    // The viewer type named in the entry is created by reflection with the given
                    // painter, and the cell content is centred.
                    newColumn.CellViewerManager = CreateCellViewer(res.CellViewerTypeName, painter);
                    newColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
                }
                else
                {
                    newColumn.CellViewerManager = (CellViewerManager)
                        new StandardCellViewer(painter);
                }
                (newColumn.CellViewerManager as BaseCellViewer).GridVisible = this.GridVisible;
            }
            catch (Exception x)
            {
                // Any failure is logged and the column keeps whatever viewer it had before.
                AppUtils.Logger.Info("Fehler beim Setzen des Cellviewers: " + x.ToString());
            }
        }


        protected virtual QuoteListColumn OnAddColumnInternalFieldNotFound(string fieldID, Int32 index)
        {
            // Logs the unknown ID and returns null; an override can return a substitute column.
            AppUtils.Logger.Info("Quotelist: Could not find FieldID '" + fieldID + "' in FieldMap");

            return null;
        }

        protected virtual QuoteListColumn CreateNewColumnInstance(QuoteListColumn newColumn, String columnFieldName)
        {
            // The incoming column argument is replaced; the column's data type is Field, since
            // cells hold Field objects, and an override can return a subclass.
            newColumn = new QuoteListColumn(columnFieldName, typeof(Field));
            return newColumn;
        }

        protected void SetColumn164Format(String fieldID, QuoteListColumn newColumn)
        {
            // Exact string match against the field ID, not against the column name.
            if (fieldID.Equals("164"))
            {
                this.setColumnFormat(newColumn, "###,###,###,##0.00");
            }
        }

        private void LeaveEditForAllCells()
        {
            // Only value rows of gridControl are visited; cells in edit mode leave it with false
            // passed to LeaveEdit.
            foreach (Row row in gridControl.HeaderRows)
            {
                if (row is QuotelistValueRow)
                {
                    foreach (Cell cell in (row as QuotelistValueRow).Cells)
                    {
                        if (cell.IsBeingEdited)
                        {
                            cell.LeaveEdit(false);
                        }
                    }
                }
            }
        }

        protected void AssignCellFields(QuoteListColumn column)
        {
            // Both grids are held in init mode and field add/remove is suspended so the batch of
            // subscriptions is applied together.
            gridControl.BeginInit();
            headerGrid.BeginInit();
            this.Fields.SuspendAddRemove();
            try
            {
                foreach (Row row in gridControl.HeaderRows)
                {
                    if (row is QuotelistValueRow)
                    {
                        AssignCellFields(row as QuotelistValueRow, column);
                    }
                }
                // headerGrid value rows are bound as well, so both grids display the same fields.
                foreach (Row row in headerGrid.HeaderRows)
                {
                    if (row is QuotelistValueRow)
                    {
                        AssignCellFields(row as QuotelistValueRow, column);
                    }
                }
            }
            catch (Exception x)
            {
                AppUtils.Logger.Info("QuotePanel: Fehler in AssignCellFields: " + x.Message + ".");
            }
            finally
            {
                // In finally so add/remove is resumed and both grids leave init mode even after an
                // exception.
                this.Fields.ResumeAddRemove();
                gridControl.EndInit();
                headerGrid.EndInit();
            }
        }

        protected virtual void AssignRowCellFields(QuotelistValueRow dr)
        {
            this.Fields.SuspendAddRemove();
            try
            {
                // Rows without an instrument, or with an empty one, are skipped; the early return
                // still runs the finally block, so ResumeAddRemove is called.
                if (dr.Instrument != null)
                {
                    String instrument = dr.Instrument;
                    if (instrument.Length == 0)
                    {
                        return;
                    }
                    foreach (QuoteListColumn column in gridControl.Columns)
                    {
                        AssignCellFields(dr, column);
                    }
                    ((VisualGridElement)dr).Invalidate();
                }
            }
            catch (Exception x)
            {
                AppUtils.Logger.Info("QuotePanel: Fehler in AssignRowCellFields: " + x.Message + ".");
            }
            finally
            {
                this.Fields.ResumeAddRemove();
            }
        }

        protected virtual void AssignCellFields(QuotelistValueRow dr, QuoteListColumn column)
        {
            this.Fields.SuspendAddRemove();
            try
            {
                // The cell is taken by the column's Index, so it must be a column of this row's
                // grid.
                Cell cell = dr.Cells[column.Index];
                if (dr.Instrument != null)
                {
                    String instrument = dr.Instrument;
                    if (instrument.Length == 0)
                    {
                        return;
                    }
                    if (column.HasFieldID)
                    {
                        // The cell takes the column's current viewer before its value is set.
                        SetCellViewManager(column, dr);
                        FieldMetaData fieldMetaData = DataCore.GetFieldMetaData(column.FieldID);//feldname to fieldmetadata (fid)
                        Field field;
                        // The cache is keyed by instrument and metadata ID; a null result leaves
                        // the cell empty and is logged.
                        field = field = DataCore.FieldServer.FieldCache[instrument, fieldMetaData.Id];
                        cell.Value = field;
                        if (field != null)
                        {
                            // The cell formats its value with the field's own format string.
                            cell.FormatSpecifier = field.FormatString;
                        }
                        else
                            AppUtils.Logger.Info("Could not find Field for " + instrument + " ID: " + fieldMetaData.Id);


                        // The field/cell pair is recorded under fieldCellRelationLock so that
                        // other code taking the same lock doesn't see the relation mid-update.
                        lock (fieldCellRelationLock)
                        {
                            if (field != null)
                                fieldCellRelation.Add(field, cell);
                            else
                                AppUtils.Logger.Info("Field access for field:  " + instrument + ":" + fieldMetaData.Id + " failed.");
                        }
                    }
                    if (column.HasFieldID)
                    {
                        FieldMetaData fmd = DataCore.GetFieldMetaData(column.FieldID);
                        // Only non-editable fields are subscribed through Fields; editable ones
                        // are bound to the cell but not added here.
                        if (!fmd.EditableByUser)
                        {
                            Field field = DataCore.FieldServer.FieldCache[instrument, fmd];
                            if (field != null)
                            {
                                if (!this.Fields.ContainsField(field))
                                {
                                    // Field ID "18" is subscribed only when
                                    // CanSubscribeSymbolField is true; every other ID is always
                                    // subscribed.
                                    if (!field.MetaData.Id.Equals("18") || CanSubscribeSymbolField)
                                    {
                                        this.Fields.Add(field.Instrument, field.MetaData.Id);
                                    }
                                }
                                else
                                {
                                    // When the field is already subscribed, no new subscription is
                                    // made; ProcessFieldChanged is called so that the cell shows
                                    // the current value at once.
                                    ProcessFieldChanged(field);
                                }
                            }
                            else
                                AppUtils.Logger.Info("Field access for field:  " + instrument + ":" + fmd.Id + " failed.");
                        }
                    }
                }
            }
            catch (Exception x)
            {
                AppUtils.Logger.Info("QuotePanel: Fehler in AssignCellFields: " + x.Message + ".");
            }
            finally
            {
                this.Fields.ResumeAddRemove();
            }
        }

        /// <summary>
        /// Wraps a single row in a list for the shared overload.
        /// </summary>
        protected void SetCellViewManager(Column column, Row row)
        {
            List<Row> rowList = new List<Row>();
            rowList.Add(row);
            SetCellViewManager(column, rowList);
        }

        private void SetCellViewManager(Column column)
        {
            List<Row> rowList = new List<Row>();
            // Collects every header row of gridControl; non-value rows are filtered out in the
            // shared overload.
            foreach (Row row in gridControl.HeaderRows)
            {
                rowList.Add(row);
            }
            SetCellViewManager(column, rowList);
        }

        private void SetCellViewManager(Column column, RowList rowCollection)
        {
            // Converts the grid's RowList with QuoteGrid.GetListOfRows before delegating.
            SetCellViewManager(column, QuoteGrid.GetListOfRows(rowCollection));
        }

        private CellViewerManager CreateCellViewer(string type, PainterBase painter)
        {
            // The type name is resolved in the executing assembly, ignoring case, through a
            // constructor that takes the painter; the result is cast with as, so a non-viewer type
            // yields null.
            CellViewerManager oe = Assembly.GetExecutingAssembly().CreateInstance(
                    type, true,
                    BindingFlags.CreateInstance, null, new object[] { painter }, null, new object[] { }) as CellViewerManager;
            (oe as BaseCellViewer).GridVisible = this.gridVisible;

            return oe;
        }

        private void SetCellViewManager(Column column, List<Row> rowList)
        {
            // Only value rows are touched, and only cells of this column whose column has a viewer
            // take it over; other cells keep their own viewer.
            foreach (Row row in rowList)
            {
                QuotelistValueRow valueRow = row as QuotelistValueRow;
                if (valueRow != null)
                {
                    foreach (Cell cell in valueRow.Cells)
                    {
                        if (cell.ParentColumn != null
                            && cell.ParentColumn.Equals(column)
                            && cell.ParentColumn.CellViewerManager != null)
                        {
                            cell.CellViewerManager = cell.ParentColumn.CellViewerManager;
                        }
                    }
                }
            }
        }

        public void SetColumnCellViewer(String columnFieldName, String cellViewerName)
        {
            try
            {
                // One viewer instance, built with valuePainter, is shared by the columns of both
                // grids that have this field name.
                CellViewerManager oe = CreateCellViewer(cellViewerName, valuePainter);
                if (oe != null)
                {
                    headerGrid.Columns[columnFieldName].CellViewerManager = oe;
                    gridControl.Columns[columnFieldName].CellViewerManager = oe;
                }
                else
                    AppUtils.Logger.Info("Could not create a instance of CellViewer: " + cellViewerName);
            }
            catch (Exception x)
            {
                AppUtils.Logger.Info(x);
            }
        }

        public void setColumnFormat(QuoteListColumn column, String format)
        {
            try
            {
                // A null column or format is ignored; the headerGrid column at the same Index
                // receives the same format and both grids are repainted.
                if (column != null && format != null)
                {
                    column.FormatSpecifier = format;
                    gridControl.Refresh();
                    headerGrid.Columns[column.Index].FormatSpecifier = format;
                    headerGrid.Refresh();
                }
            }
            catch (Exception x)
            {
                AppUtils.Logger.Info(x);
            }
        }

        public void ApplyAppearance(IContentAppearance appearance)
        {
            // Other appearance types are ignored; the matching one is applied through the
            // ContentAppearance property.
            if (appearance is QuoteListContentAppearance)
            {
                ContentAppearance = (QuoteListContentAppearance)appearance;
            }
        }
        #region deleting


        // deletes the selected rows
        // deletes its values in QuoteFieldRelation and its fields.
        // removes the events
        private void DeleteSelectedRows()
        {
            List<Row> list_of_rows_to_delete = new List<Row>();
            // Event handlers and field subscriptions of the selected rows in both grids are
            // released before any row content is cleared.
            this.RemoveRowEventsAndFields(gridControl.SelectedRows);
            this.RemoveRowEventsAndFields(headerGrid.SelectedRows);

            foreach (Row row in gridControl.SelectedRows)
            {
                // The tooltip is reset when it points at the row itself or at a value cell of that
                // row, so it doesn't keep a reference to a deleted row.
                if (toolTip.Cell != null
                    && ((row is ITooltipCell && toolTip.Cell == (row as ITooltipCell))
                    || toolTip.Cell is QuotelistValueCell && (toolTip.Cell as QuotelistValueCell).ParentRow == row)
                    )
                {
                    toolTip.ResetCell();
                }

                // Each row type clears its own content before removal; other row types are removed
                // as they are.
                if (row is QuotelistValueRow)
                {
                    this.RemoveRowContent(row as QuotelistValueRow);
                }
                else if (row is QuotelistTextRow)
                {
                    ((QuotelistTextRow)row).ClearBeforeRemove();
                }
                else if (row is QuotelistSpacerRow)
                {
                    ((QuotelistSpacerRow)row).ClearBeforeRemove();
                }
                list_of_rows_to_delete.Add(row);
            }

            // Rows are removed in a second pass so the SelectedRows collection isn't changed while
            // it is being enumerated; initialRowListBeforeSort is kept in step with the grid.
            foreach (Row row in list_of_rows_to_delete)
            {
                gridControl.HeaderRows.Remove(row);
                initialRowListBeforeSort.Remove(row);
            }

            SetControlHeightAndPosition();
            // After removal the column min/max values are recomputed, listeners on
            // OnInstrumentsChanged are told, and the user sort index is rebuilt.
            AllColumnsMinMaxUpdate();
            if (OnInstrumentsChanged != null)
            {
                OnInstrumentsChanged(this, new EventArgs());
            }
            this.RebuildUserSortIndex();
            this.OnWorkspaceItemHasChanged();
        }
        #endregion

        protected QuotelistTextRow InsertTextRow(bool directEdit, int position)
        {
            int insertPosition = position;
            // The sort timer is stopped so no re-sort runs while the row is being placed; it is
            // restarted at the end whether or not the row was inserted.
            this.SORT_TIMER.Stop();
            // With position -1 and a selection, the row goes in front of the first selected row:
            // if that row sits at index 3, the new row takes 3 and it moves to 4.
            if (gridControl.SelectedRows.Count > 0 && position == -1)
            {
                insertPosition = gridControl.HeaderRows.IndexOf(gridControl.SelectedRows[0]);
            }


            // The default text is the translation of "Freier Text" under the "UI.QUOTELIST_" key
            // prefix; colours come from the current content appearance.
            QuotelistTextRow tr = new QuotelistTextRow(Translator.Translation("Freier Text", "UI.QUOTELIST_"), valuePainter);
            tr.CanBeSelected = gridControl.CanBeSelected;
            tr.DefaultAppearance = contentAppearance as ITableTextRowAppearance;
            tr.SelectedBackColor = (contentAppearance as ISelectionColorsAppearance).SelectionBackground;
            tr.SelectedForeColor = (contentAppearance as ISelectionColorsAppearance).SelectionForeground;
            tr.OnPropertiesChanged += tr_OnPropertiesChanged;
            tr.OnRowDeleteRequested += tr_OnRowDeleteRequested;
            tr.OnRowSelectionChanged += tr_OnRowSelectionChanged;

            bool confirmed = false;
            if (directEdit)
            {
                // With directEdit the user edits the text first, and the row is inserted only if
                // EditText returns true.
                confirmed = tr.EditText();
            }


            if (confirmed || (!directEdit))
            {
                // -1 here means no position and no selection, so the row is appended; it is
                // inserted at the same index in initialRowListBeforeSort so the unsorted order
                // matches.
                if (insertPosition == -1)
                {
                    gridControl.HeaderRows.Add(tr);
                    initialRowListBeforeSort.Add(tr);
                }
                else
                {
                    gridControl.HeaderRows.Insert(insertPosition, tr);
                    initialRowListBeforeSort.Insert(insertPosition, tr);
                }
                this.RebuildUserSortIndex();
                SetControlHeightAndPosition();
            }
            gridControl.Refresh();
            this.SORT_TIMER.Start();
            // The row is returned even when the edit was cancelled and it was never inserted.
            return tr;
        }
    }
}
