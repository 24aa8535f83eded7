/*
 * Event handlers and helpers for a quote panel that pairs a main value grid (gridControl) with a
 * header grid (headerGrid), plus optional header and footer text controls separated by draggable
 * splitters. The column handlers copy sort state, width, visibility and visible order between the
 * two grids by column index, so both grids need the same column set in the same order. Each
 * splitter drag records the pointer Y on MouseDown, applies the difference on MouseUp, shifts the
 * controls below it and then recomputes the panel height with GetControlsHeight. GridBeginInit and
 * GridEndInit keep a nesting counter, so only the outermost pair suspends and resumes both grids.
 * Key handlers map Insert, Alt+Insert, Delete, Space and Ctrl+Shift+Q to row and dialog actions.
 */
#region Using Directives

using System;
using MarketManager.Ui.Look;
using MarketManager.Core;
using MarketManager.Ui.Quotelist.Splitter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Quotelist.CellEditors;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Footer;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Header;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Reporting;
using Xceed.Grid;
using Xceed.Grid.Editors;
using Column = Xceed.Grid.Column;
using GridControl = Xceed.Grid.GridControl;
using Point = System.Drawing.Point;
using Infragistics.Win.Misc;
using MarketManager.Ui.Controls;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabControl;

#endregion

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel : FieldsControl, IConnectableControl, ISupportInitialize, IControlType, IReportControl, IReportOwner, IFixHeaderTable,
                              ISupportQuotePanelScrollOnRowSelection, IIgnoreApplyAppearance, ITooltipTableContainer

    {
        #region private functions

        #region event handler

        /// <summary>
        ///   Handles the Click event of the headerGrid control.
        /// </summary>
        /// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
        private void headerGrid_GridClick(EventArgs e)
        {
            // The previous flag is saved and selected-rows events are switched off while the
            // header grid's sort is copied. The old value is put back at the end, so the
            // suppression covers only this handler's own work.
            bool oldCanSelectedRowsEventSend = gridControl.CanSelectedRowsEventSend;
            gridControl.CanSelectedRowsEventSend = false;

            bool changeColumnSort = false;

            // Decides whether the header grid's sort differs from the main grid's before they are
            // synced: the two grids hold different numbers of sorted columns, or their first
            // sorted columns differ in direction or index. Example: main grid sorted by column 2
            // ascending and header grid by column 2 descending gives true. Only the first sorted
            // column is compared.
            if ((gridControl.SortedColumns.Count != headerGrid.SortedColumns.Count) ||
                ((gridControl.SortedColumns.Count > 0) && (headerGrid.SortedColumns.Count > 0) &&
                 ((gridControl.SortedColumns[0].SortDirection != headerGrid.SortedColumns[0].SortDirection) ||
                  !(gridControl.SortedColumns[0].Index == headerGrid.SortedColumns[0].Index))))
            {
                changeColumnSort = true;
            }

            // The main grid's sort is replaced by the header grid's first sorted column, found in
            // gridControl by the same column index. Any further sorted columns are not copied.
            gridControl.SortedColumns.Clear();
            if (headerGrid.SortedColumns.Count > 0)
            {
                gridControl.SortedColumns.Add(gridControl.Columns[headerGrid.SortedColumns[0].Index]);
                gridControl.SortedColumns[0].SortDirection = headerGrid.SortedColumns[0].SortDirection;
            }

            // Only a left click reports the navigation change. Element-click handling runs only
            // when the sort actually changed, and the click point is hit-tested against
            // gridControl.
            if (e is MouseEventArgs)
            {
                if ((e as MouseEventArgs).Button == MouseButtons.Left)
                {
                    OnSelectedNavigationControlChanged();
                    if (changeColumnSort)
                    {
                        VisualGridElement gridElement = gridControl.GetVisualGridElementAtPoint((e as MouseEventArgs).Location);
                        OnGridElementClicked(gridElement, (e as MouseEventArgs).Location);
                    }
                }
            }
            // The panel's Click event is raised for every click, whatever the button, after the
            // sort has been synced and before the selected-rows flag is restored.
            OnClick(e);

            gridControl.CanSelectedRowsEventSend = oldCanSelectedRowsEventSend;
        }


        /// <summary>
        ///   Handles the Click event of the CONTENT_GRID control.
        /// </summary>
        /// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
        private void quoteGrid_GridClick(EventArgs e)
        {
            // Unlike the header grid handler, this one runs element-click handling on every left
            // click, not only after a sort change.
            if (e is MouseEventArgs)
            {
                if ((e as MouseEventArgs).Button == MouseButtons.Left)
                {
                    OnSelectedNavigationControlChanged();
                    VisualGridElement gridElement = gridControl.GetVisualGridElementAtPoint((e as MouseEventArgs).Location);
                    OnGridElementClicked(gridElement, (e as MouseEventArgs).Location);
                }
            }

            OnClick(e);
        }

        /// <summary>
        /// Reacts only to column manager cells of sortable columns. If gridControl has a sorted
        /// column and it is the clicked one, that column's current direction is applied again
        /// through SetSortColumn. If nothing is sorted and oldSortDirection is not None, the sort
        /// is cleared and sortColumn is reset to null.
        /// </summary>
        protected virtual void OnGridElementClicked(VisualGridElement gridElement, Point clickLocation)
        {
            if (gridElement != null)
            {
                if (gridElement is ColumnManagerCell)
                {
                    QuoteListColumn column = (gridElement as ColumnManagerCell).ParentColumn as QuoteListColumn;

                    if (column.CanBeSorted)
                    {
                        if (gridControl.SortedColumns.Count > 0)
                        {
                            QuoteListColumn quoteListColumn = gridControl.SortedColumns[0] as QuoteListColumn;
                            if (column.CanBeSorted && column == quoteListColumn)
                            {
                                SetSortColumn(column, column.SortDirection);
                            }
                        }
                        else
                        {
                            if (column != null && oldSortDirection != SortDirection.None)
                            {
                                SetSortColumn(column, SortDirection.None);
                                sortColumn = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activates the FieldEditor of a column manager cell on the grid that owns the cell:
        /// headerGrid when the cell belongs to it, otherwise gridControl. Other cell types and
        /// other editor managers are ignored.
        /// </summary>
        private void ShowFieldCellEditor(VisualGridElement gridElement)
        {
            if (gridElement is ColumnManagerCell)
            {
                if ((gridElement as Cell).CellEditorManager != null)
                {
                    if ((gridElement as Cell).CellEditorManager is FieldEditor)
                    {
                        if (gridElement.GridControl == headerGrid)
                        {
                            ((gridElement as Cell).CellEditorManager as FieldEditor).ActivateControl(headerGrid, gridElement as Cell);
                        }
                        else
                        {
                            ((gridElement as Cell).CellEditorManager as FieldEditor).ActivateControl(gridControl, gridElement as Cell);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Handles the KeyUp event of the QUOTE_GRID control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data. </param>
        private void QUOTE_GRID_KeyUp(object sender, KeyEventArgs e)
        {
            // Insert
            if (e.KeyData == Keys.Insert)
            {
                // Insert adds a value row only when manual adding is enabled. KeyData has to equal
                // Insert exactly, so Alt+Insert does not also reach this block. The new row goes
                // directly after the selected row in HeaderRows. Example: if the selected row sits
                // at index 3, the new row is inserted at index 4. With no match it is appended at
                // index HeaderRows.Count.
                if (_canManualAddRows)
                {
                    int selectedRowIndex = -1;

                    if (gridControl.SelectedRows.Count > 0)
                    {
                        QuotelistValueRow row = gridControl.SelectedRows[0] as QuotelistValueRow;
                        if (row != null)
                        {
                            // Only the first selected row is looked up, matched with Equals
                            // against each header row in turn.
                            for (int i = 0; i < gridControl.HeaderRows.Count; i++)
                            {
                                IQuotelistRow quotelistRow = gridControl.HeaderRows[i] as IQuotelistRow;
                                if (quotelistRow.Equals(row))
                                {
                                    selectedRowIndex = i + 1;
                                    break;
                                }
                            }
                        }
                    }

                    if (selectedRowIndex == -1)
                    {
                        selectedRowIndex = gridControl.HeaderRows.Count;
                    }

                    AddNewRow(true, selectedRowIndex);

                    OnWorkspaceItemHasChanged();
                }
            }

            // Alt-Insert from spacer row
            if (e.KeyCode == Keys.Insert && ModifierKeys == Keys.Alt)
            {
                // KeyCode ignores modifiers, so Alt is tested through ModifierKeys, which reads
                // the current keyboard state. Passing -1 leaves the position up to InsertTextRow.
                InsertTextRow(true, -1);
            }

            // Delete
            if (e.KeyCode == Keys.Delete)
            {
                // Rows are deleted only when at least one is selected and manual deletion is
                // allowed. Otherwise Delete does nothing here.
                if (gridControl.SelectedRows.Count > 0)
                {
                    if (CanManualDeleteRows)
                    {
                        DeleteSelectedRows();
                    }

                }
            }
        }

        private void GridControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl and Shift must both be down. Alt is not checked, so Ctrl+Shift+Alt+Q also opens
            // the dialog.
            if (e.Control && e.Shift && e.KeyValue == 81) //Q
            {
                OpenSearchDialog();
            }


        }

        /// <summary>
        ///   Handles the KeyDown event of the QUOTE_GRID control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data. </param>
        private void QUOTE_GRID_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyDown(e);
        }

        /// <summary>
        /// The base handling reacts only to Space and ignores every other key. Derived panels can
        /// override it to add more keys.
        /// </summary>
        protected virtual void HandleKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                HandleSpaceKeyPressed();
                return;
            }
        }

        /// <summary>
        /// Returns early when there is no selection collection at all.
        /// </summary>
        protected void HandleSpaceKeyPressed()
        {
            if (gridControl.SelectedRows == null)
                return;

            // Walks the selection, skips rows that are not value rows, passes the first value
            // row's instrument to SetCompositeInstrument and then stops. At most one instrument is
            // applied per key press.
            for (int index = 0; index < gridControl.SelectedRows.Count; index++)
            {
                if(gridControl.SelectedRows[index] is QuotelistValueRow)
                {
                    QuotelistValueRow valueRow = gridControl.SelectedRows[index] as QuotelistValueRow;
                    if (valueRow != null)
                    {
                        SetCompositeInstrument(valueRow.Instrument);
                    }
                        break;
                }
            }
           
        }

        /// <summary>
        ///   Handles the MouseUp event of the bottomSplitter control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data. </param>
        private void bottomSplitter_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The drag distance is the release Y minus the press Y, both in splitter
                // coordinates. Example: press at 2 and release at 32 grows the footer by 30 px and
                // moves the splitter down 30 px. A zero move, or one that would take the footer
                // below its minimum height, changes nothing.
                int moveValue = e.Y - oldPositionBottomSplitter;

                if (footerControl.Height + moveValue < footerControl.MinimumSize.Height || moveValue == 0)
                {
                    return;
                }

                footerControl.Height += moveValue;
                bottomSplitter.Location = new Point(bottomSplitter.Location.X, bottomSplitter.Location.Y + moveValue);

                // Panel-Höhe aktualisieren
                Height = GetControlsHeight();
            }
        }

        /// <summary>
        ///   Handles the MouseDown event of the bottomSplitter control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data. </param>
        private void bottomSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Start point for the drag, read back in bottomSplitter_MouseUp.
                oldPositionBottomSplitter = e.Y;
            }
        }

        /// <summary>
        ///   Handles the MouseDown event of the headerSplitter control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data. </param>
        private void topSplitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Start point for the drag, read back in topSplitter_MouseUp.
                oldPositionTopSplitter = e.Y;
            }
        }

        /// <summary>
        ///   Handles the MouseUp event of the headerSplitter control.
        /// </summary>
        /// <param name="sender"> The source of the event. </param>
        /// <param name="e"> The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data. </param>
        private void topSplitter_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The header grows by the drag distance, and the splitter, grid, footer and bottom
                // splitter all shift by the same amount, so the stacked controls stay adjacent.
                // Example: a drag of 20 px makes the header 20 px taller and moves every control
                // below it down 20 px. The header and its splitter move only when a header is
                // present, but the grid always moves. The start position is reset to 0 on both
                // exit paths.
                int moveValue = e.Y - oldPositionTopSplitter;

                if (headerControl.Height + moveValue < headerControl.MinimumSize.Height || moveValue == 0)
                {
                    oldPositionTopSplitter = 0;
                    return;
                }

                if (isHeaderPresent)
                {
                    topSplitter.Location = new Point(topSplitter.Location.X, topSplitter.Location.Y + moveValue);
                    headerControl.Height += moveValue;
                }

                gridControl.Location = new Point(gridControl.Location.X, gridControl.Location.Y + moveValue);

                if (isFooterPresent)
                {
                    footerControl.Location = new Point(footerControl.Location.X, footerControl.Location.Y + moveValue);
                    bottomSplitter.Location = new Point(bottomSplitter.Location.X, bottomSplitter.Location.Y + moveValue);
                }

                // Panel-Höhe aktualisieren
                Height = GetControlsHeight();

                oldPositionTopSplitter = 0;
            }
        }

        private void topSplitterFix_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Start point for the drag, read back in topSplitterFix_MouseUp.
                oldPositionTopSplitterFix = e.Y;
            }
        }


        private void topSplitterFix_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Works like the top splitter handler, but resizes the fixed header inside
                // headerPanelFix and moves its own splitter. The controls below are shifted the
                // same way, and the start position is reset on both exit paths.
                int moveValue = e.Y - oldPositionTopSplitterFix;

                if (headerControlFix.Height + moveValue < headerControlFix.MinimumSize.Height || moveValue == 0)
                {
                    oldPositionTopSplitterFix = 0;
                    return;
                }

                if (isHeaderPresent)
                {
                    topSplitterFix.Location = new Point(topSplitterFix.Location.X, topSplitterFix.Location.Y + moveValue);
                    headerControlFix.Height += moveValue;
                }

                gridControl.Location = new Point(gridControl.Location.X, gridControl.Location.Y + moveValue);

                if (isFooterPresent)
                {
                    footerControl.Location = new Point(footerControl.Location.X, footerControl.Location.Y + moveValue);
                    bottomSplitter.Location = new Point(bottomSplitter.Location.X, bottomSplitter.Location.Y + moveValue);
                }

                // Panel-Höhe aktualisieren
                Height = GetControlsHeight();

                oldPositionTopSplitterFix = 0;
            }
        }

        /// <summary>
        /// Keys the column_ leave edit.
        /// </summary>
        /// <param name="row">
        /// The row.
        /// </param>
        /// <param name="instrument">
        /// The instrument.
        /// </param>
        private void keyColumn_LeaveEdit(QuotelistValueRow row, string instrument)
        {
            // The row is re-keyed only when both the row and the instrument text are non-null. An
            // empty string still passes through to ChangeKeyForRow.
            if (row != null && instrument != null)
            {
                ChangeKeyForRow(row, instrument);
            }
        }


        /// <summary>
        /// Spacers the row_ on row delete requested.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void spacerRow_OnRowDeleteRequested(QuotelistSpacerRow sender)
        {
        }

        /// <summary>
        /// Spacers the row_ on properties changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void spacerRow_OnPropertiesChanged(QuotelistSpacerRow sender)
        {
            // A spacer row's property change can alter its height, so the control layout is
            // recomputed.
            SetControlHeightAndPosition();
        }

        /// <summary>
        /// Trs the on row delete requested.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void tr_OnRowDeleteRequested(QuotelistTextRow sender)
        {
            // The text row is removed from the grid and also from initialRowListBeforeSort, so
            // that list does not keep a row the grid no longer holds. The layout is then
            // recomputed for the lost height.
            gridControl.HeaderRows.Remove(sender);

            initialRowListBeforeSort.Remove(sender);
            
            SetControlHeightAndPosition();
        }

        /// <summary>
        /// Trs the on properties changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void tr_OnPropertiesChanged(QuotelistTextRow sender)
        {
            // A text row's property change can alter its height, so the control layout is
            // recomputed.
            SetControlHeightAndPosition();
        }


        protected void QuotePanel_CellDoubledClicked(object sender, CellClickedEventArgs e)
        {
            // Debug.WriteLine is compiled only into DEBUG builds. The event is then passed on to
            // the panel's own subscribers.
            Debug.WriteLine(e.Instrument);
            OnCellDoubledClicked(e);
        }

        protected virtual void OnCellDoubledClicked(CellClickedEventArgs e)
        {
            // With no subscribers the event is simply dropped.
            if (CellDoubledClicked != null)
            {
                CellDoubledClicked(this, e);
            }
        }

        protected void OnColumnSortChanged(QuoteListColumnSortChangedEventArgs e)
        {

            //set sort direction for  both grids
            if (gridControl.Columns.Contains(e.Column))
            {
                // The direction is mirrored to the header grid's column at the same index, but
                // only when the column belongs to gridControl. Subscribers to ColumnSortChanged
                // are notified in either case.
                headerGrid.Columns[e.Column.Index].SortDirection = e.Column.SortDirection;
            }

            if (ColumnSortChanged != null)
            {
                ColumnSortChanged(this, e);
            }
        }

        private void QUOTE_GRID_SizeChanged(object sender, EventArgs e)
        {
            // The panel width follows the grid width, and the header control is widened to match
            // only when a header exists.
            Width = GridWidth();
            if (isHeaderPresent)
                headerControl.Width = Width;
        }

        /// <summary>
        /// Columns the width changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        protected void column_WidthChanged(object sender, EventArgs e)
        {
            // The new width is copied to the header grid's column with the same index. When the
            // column is not in manual width mode, that width is also stored as its explicit width.
            QuoteListColumn column = sender as QuoteListColumn;
            if (column != null)
            {
                headerGrid.Columns[column.Index].Width = column.Width;

                if (!column.IsManualColumnWidthMode)
                {
                    column.IsExcplicitWidth = true;
                    column.ExplicitWidth = column.Width;
                }
            }

            // Width recalculation and the header panel rebuild are skipped while a GridBeginInit
            // bracket is open. GridEndInit rebuilds the header panel once the counter returns to
            // zero. The tooltip is closed in every case.
            if (addAndRemoveSuspended == 0)
            {
                SetControlsWidth();

                InitHeaderPanel(true);
            }

            CloseToolTip();
        }

        /// <summary>
        /// Copies a header grid column's width to the matching gridControl column. When
        /// hasDoubleClick is set, the change is treated as auto-fit: both columns take the main
        /// column's fitted width, and a column in manual mode has its explicit width cleared. The
        /// flag is cleared before column.Width is assigned, so if that assignment raises this event
        /// again, the re-entry takes the plain copy branch.
        /// </summary>
        private void HeaderColumn_WidthChanged(object sender, EventArgs e)
        {
            Column column = sender as Column;

            if (hasDoubleClick)
            {
                hasDoubleClick = false;

                column.Width = gridControl.Columns[column.Index].GetFittedWidth();
                gridControl.Columns[column.Index].Width = column.Width;

                QuoteListColumn qColumn = gridControl.Columns[column.Index] as QuoteListColumn;
                if (qColumn.IsManualColumnWidthMode)
                {
                    qColumn.IsExcplicitWidth = false;
                    qColumn.ExplicitWidth = 0;
                }
            }
            else
            {
                gridControl.Columns[column.Index].Width = column.Width;
            }

            // The header panel is rebuilt after every width copy, auto-fit or not.
            InitHeaderPanel(true);
        }

        /// <summary>
        /// Columns the visible changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void column_VisibleChanged(object sender, EventArgs e)
        {
            // The sender belongs to one of the grids, and its visibility is applied to the
            // same-index column in both. The header panel is then rebuilt to match.
            Column column = sender as Column;

            // Show/Hide column in QUOTE_GRID
            gridControl.Columns[column.Index].Visible = column.Visible;

            // Show/Hide column in HEADER_GRID
            headerGrid.Columns[column.Index].Visible = column.Visible;
            InitHeaderPanel(true);
        }

        /// <summary>
        /// Columns the visible index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void column_VisibleIndexChanged(object sender, EventArgs e)
        {
            // Which way VisibleIndex is copied depends on which grid the user sees: with the
            // header panel visible, headerGrid columns drive gridControl; otherwise gridControl
            // drives headerGrid. The Equals check lets only changes from the driving grid through,
            // so the copied change raised on the other grid's column is not sent back.
            Column column = sender as Column;

            if (this.IsHeaderPanelVisible)
            {
                if ((headerGrid.Columns[column.Index]).Equals(column))
                {
                    gridControl.Columns[column.Index].VisibleIndex = column.VisibleIndex;
                }
            }

            if (!this.IsHeaderPanelVisible)
            {
                if ((gridControl.Columns[column.Index]).Equals(column))
                {
                    headerGrid.Columns[column.Index].VisibleIndex = column.VisibleIndex;
                }
            }
        }

        /// <summary>
        /// A left click on a column header cycles the sort direction: None becomes Ascending,
        /// Ascending becomes Descending, and Descending becomes None. Other buttons and cells
        /// without a QuoteListColumn parent are ignored.
        /// </summary>
        private void managerCell_Click(object sender, EventArgs e)
        {
            if (e is MouseEventArgs)
            {
                if ((e as MouseEventArgs).Button == MouseButtons.Left)
                {
                    QuoteListColumn parentColumn = (sender as ColumnManagerCell).ParentColumn as QuoteListColumn;
                    if (parentColumn != null)
                    {
                        switch (parentColumn.SortDirection)
                        {
                                //Ascending
                            case SortDirection.Ascending:
                                SetSortColumn(parentColumn, SortDirection.Descending);
                                break;
                                //Descending
                            case SortDirection.Descending:
                                SetSortColumn(parentColumn, SortDirection.None);
                                break;
                                //None
                            case SortDirection.None:
                                SetSortColumn(parentColumn, SortDirection.Ascending);
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region public functions

        #region QuotelistPanelSetting Support

        /// <summary>
        /// Copies the table settings into the panel's properties through their setters.
        /// </summary>
        public void SetSettings(QuoteTableElement element)
        {
            AlternateRowsColored = element.AlternateRowsColored;
            GridVisible = element.GridVisible;
            ColumnHeaderFix = element.ColumnHeaderFix;
            HeaderBoxFix = element.HeaderBoxFix;
            RowHeightOptimized = element.OptimizeRowHeight;
            SortTimerInterval = element.SortTimerInterval;
        }

        /// <summary>
        /// Sets the same properties as the QuoteTableElement overload except HeaderBoxFix, which
        /// keeps its current value.
        /// </summary>
        public void SetSettings(QuoteIndexProperties element)
        {
            AlternateRowsColored = element.AlternateRowsColored;
            GridVisible = element.GridVisible;
            ColumnHeaderFix = element.ColumnHeaderFix;
            RowHeightOptimized = element.OptimizeRowHeight;
            SortTimerInterval = element.SortTimerInterval;
        }

        #endregion

        #region SortColumn handling

        /// <summary>
        /// Only stores the column. The grids' sort is not changed here.
        /// </summary>
        public virtual void SetSortedColumn(QuoteListColumn column)
        {
            sortColumn = column;
        }

        #endregion

        #endregion

        #region protected functions

        #region init object

        /// <summary>
        /// Adds the instrument column.
        /// </summary>
        /// <returns> </returns>
        protected QuoteListColumn AddInstrumentColumn()
        {
            // The column is appended to gridControl.Columns, and the same instance is returned to
            // the caller.
            QuoteListColumn keyColumn = GetNewInstrumentColumn();

            gridControl.Columns.Add(keyColumn);
            return keyColumn;
        }

        /// <summary>
        /// Gets the new instrument column.
        /// </summary>
        /// <returns> </returns>
        protected QuoteListColumn GetNewInstrumentColumn()
        {
            // The field metadata looked up with key "18" supplies the column's internal name and
            // FieldID, and the keyTitle field is updated as a side effect. The displayed title is
            // then replaced with translated text.
            FieldMetaData field_18 = MainUi.Instance.DataCore.GetFieldMetaData("18");
            keyTitle = field_18.Name;

            QuotelistInstrumentColumn keyColumn;
            keyColumn = new QuotelistInstrumentColumn(keyTitle, typeof(string), valuePainter);
            keyColumn.Title = AppUtils.Translations["UNIVERSAL.Symbol"];
            ((keyColumn.CellViewerManager) as BaseCellViewer).ValuePainter = ValuePainter;
            keyColumn.FieldID = field_18.Id;
            // Visible index 0 puts the instrument column first. LeaveEdit is wired so that editing
            // the key re-keys the row through keyColumn_LeaveEdit.
            keyColumn.VisibleIndex = 0;
            keyColumn.LeaveEdit += keyColumn_LeaveEdit;

            return keyColumn;
        }

        /// <summary>
        /// Creates the header and footer controls.
        /// </summary>
        private void AddHeaderAndFooterControls()
        {
            // The header, footer, fixed header and all three splitters are created only when text
            // rows can be enabled. Otherwise none of these fields is assigned here. All three
            // controls start hidden.
            if (canTextRowBeEnabled)
            {
                headerControl
                    = new QuotelistHeaderControl((contentAppearance as MarketManager.Ui.Look.ITableTextRowAppearance));
                headerControl.CanEdit = CanTextRowBeEdited;
                headerControl.Visible = false;
                AddHeaderControlEvents(headerControl);

                footerControl = new QuotelistFooterControl((contentAppearance as MarketManager.Ui.Look.ITableTextRowAppearance));
                // The footer reuses the header's double-click handler but does not go through
                // AddHeaderControlEvents.
                footerControl.DoubleClick += headerControl_DoubleClick;
                footerControl.CanEdit = CanTextRowBeEdited;
                footerControl.Visible = false;

                headerControlFix = new QuotelistHeaderControl((contentAppearance as MarketManager.Ui.Look.ITableTextRowAppearance));
                headerControlFix.Visible = false;
                headerControlFix.CanEdit = CanTextRowBeEdited;
                // The fixed header is not docked and is placed in headerPanelFix together with its
                // own splitter. topSplitter and bottomSplitter are not added to any container
                // here.
                headerControlFix.Dock = DockStyle.None;

                AddHeaderControlEvents(headerControlFix);

                headerPanelFix.Controls.Add(headerControlFix);

                // The splitters are created here, and the new topSplitterFix is then added to
                // headerPanelFix.
                topSplitter = new QuotelistSplitterControl();
                bottomSplitter = new QuotelistSplitterControl();
                topSplitterFix = new QuotelistSplitterControl();
                headerPanelFix.Controls.Add(topSplitterFix);

                // Each splitter gets a MouseDown handler that records the start Y and a MouseUp
                // handler that applies the move.
                topSplitter.MouseDown += topSplitter_MouseDown;
                topSplitter.MouseUp += topSplitter_MouseUp;
                topSplitterFix.MouseDown += topSplitterFix_MouseDown;
                topSplitterFix.MouseUp += topSplitterFix_MouseUp;
                bottomSplitter.MouseDown += bottomSplitter_MouseDown;
                bottomSplitter.MouseUp += bottomSplitter_MouseUp;
            }
        }

        /// <summary>
        ///   Füllt das UserControl mit GridControl und ContentGridControl, Splitter...
        /// </summary>
        private void AddControls()
        {
            // Removes all child controls and then adds only gridControl at the origin. headerGrid
            // gets handlers here but is not added to this panel's controls.
            Controls.Clear();

            gridControl.Location = new Point(0, 0);
            gridControl.ScrollBars = GridScrollBars.Vertical;
            gridControl.BorderStyle = BorderStyle.None;
            Controls.Add(gridControl);
            // The layout is computed as soon as the grid is added, before any handlers are
            // attached.
            SetControlHeightAndPosition();

            gridControl.GridClick += quoteGrid_GridClick;
            gridControl.GridMouseUp += quoteGrid_GridMouseUp;
            gridControl.GridMouseDown += quoteGrid_GridMouseDown;
            gridControl.GridMouseMove += quoteGrid_GridMouseMove;

            // Both grids share the drag-and-drop and UserDragged handlers, so drops on either grid
            // go through the same code.
            gridControl.GridDragEnter += GridDragEnter;
            gridControl.GridDragDrop += GridDragDrop;
            gridControl.MouseWheel += gridControl_MouseWheel;

            gridControl.GridMouseLeave += gridControl_GridMouseLeave;
            gridControl.GridLeave += gridControl_GridLeave;
            gridControl.UserDragged += gridControl_UserDragged;
            gridControl.KeyUp += GridControl_KeyUp;


            // Bei Click auf header rows, Selektierte rows löschen
            headerGrid.GridClick += headerGrid_GridClick;
            headerGrid.GridMouseUp += headerGrid_GridMouseUp;
            headerGrid.GridMouseDown += headerGrid_GridMouseDown;
            headerGrid.GridMouseMove += headerGrid_GridMouseMove;

            // Drop is enabled on headerGrid explicitly. gridControl's AllowDrop is not changed
            // here.
            headerGrid.AllowDrop = true;
            headerGrid.GridDragEnter += GridDragEnter;
            headerGrid.GridDragDrop += GridDragDrop;

            headerGrid.UserDragged += gridControl_UserDragged;

            // Leaving the panel, or moving the mouse out of it, closes the tooltip.
            MouseLeave += QuotePanel_MouseLeave;
            Leave += QuotePanel_Leave;
        }

        private void QuotePanel_Leave(object sender, EventArgs e)
        {
            CloseToolTip();
        }

        private void QuotePanel_MouseLeave(object sender, EventArgs e)
        {
            CloseToolTip();
        }

        private void gridControl_GridLeave(EventArgs e)
        {
            // The grid's leave is forwarded as the panel's MouseLeave. The panel handler for that
            // closes the tooltip.
            OnMouseLeave(e);
        }

        private void gridControl_GridMouseLeave(EventArgs e)
        {
            // The grid's mouse-leave is forwarded as the panel's Leave, whose handler also closes
            // the tooltip.
            OnLeave(e);
        }

        /// <summary>
        /// Überprüfe in Columns die Columns die manchalnged wurden. Wird bei Resize aufgerufen, 
        /// damit die Columns wissen dass die ihre Breite verändert haben und somit im Manual mode bleiben.
        /// </summary>
        private void CheckManuallyChangedColumnWidths()
        {
            // Each column reported as manually resized is marked as having an explicit width equal
            // to its current width, so a later resize keeps it in that state.
            List<QuoteListColumn> manuallyChanged = ManuallyChangedColumnWidths;
            foreach (QuoteListColumn column in manuallyChanged)
            {
                column.IsExcplicitWidth = true;
                column.ExplicitWidth = column.Width;
            }
        }

        private void SaveColumnWidths()
        {
            // The snapshot is rebuilt from scratch, keyed by each gridControl column's Index.
            columnWidths.Clear();
            foreach (Column column in gridControl.Columns)
            {
                columnWidths.Add(column.Index, column.Width);
            }
        }

        /// <summary>
        ///   Berechnet die Höhe der Controls(grid+header)
        /// </summary>
        /// <returns> </returns>
        private int GetControlsHeight()
        {
            // Sums heights from top to bottom: header plus top splitter when a header exists, then
            // the grid, then footer plus bottom splitter when a footer exists. Example: header 40,
            // splitter 4 and grid 300 with no footer gives 344. The fixed header is not counted.
            int height = 0;

            if (isHeaderPresent)
            {
                height = height + headerControl.Height + topSplitter.Height;
            }

            height += gridControl.Height;

            if (isFooterPresent)
            {
                height = height + footerControl.Height + bottomSplitter.Height;
            }

            return height;
        }

        #endregion

        #region utilities


        public void ShowScrollBars(bool show)
        {
                // Hiding the scroll bars still leaves the vertical one. Showing them adds the
                // horizontal bar.
                if (!show)
                    gridControl.ScrollBars = GridScrollBars.Vertical;
                else
                    gridControl.ScrollBars = GridScrollBars.Both;
        }
        /// <summary>
        ///   Returns the header row specified by index
        /// </summary>
        /// <param name="index"> </param>
        /// <returns> </returns>
        private Row GetHeaderRow(int index)
        {
            // An in-range index returns that row. Any out-of-range index, negative or too large,
            // falls back to the last row, and an empty list gives null. Example: with 5 rows,
            // index 7 and index -1 both return row 4.
            int headerRows = gridControl.HeaderRows.Count;

            return index >= 0 && index < headerRows ? gridControl.HeaderRows[index] : 
                headerRows > 0 ? gridControl.HeaderRows[headerRows - 1] : null;
        }

        /// <summary>
        ///   Methode zum Suspendieren der Grids (damit nicht bei verändertem GridInhalt das ReDrawen getriggert wird)
        /// </summary>
        private void GridBeginInit()
        {
            // Only the outermost call, when the counter is 0, begins init on both grids. Nested
            // calls only raise the counter, so every call needs a matching GridEndInit.
            if (addAndRemoveSuspended == 0)
            {
                gridControl.BeginInit();

                headerGrid.BeginInit();
            }

            addAndRemoveSuspended++;
        }

        /// <summary>
        ///   Methode zum aktivieren der Grids (damit nicht bei verändertem GridInhalt das ReDrawen getriggert wird)
        /// </summary>
        private void GridEndInit()
        {
            // Both grids are ended and the header panel rebuilt only when the last open bracket
            // closes. Calling this more times than GridBeginInit takes the counter below zero,
            // after which the grids are no longer ended.
            addAndRemoveSuspended--;
            if (addAndRemoveSuspended == 0)
            {
                gridControl.EndInit();

                headerGrid.EndInit();
                InitHeaderPanel(true);
            }
        }

        #endregion

        #region data manipulation

        public void AddFromFieldList(FieldLists fieldList, int index)
        {
            // The field list is wrapped in a DataObject under the FieldLists type and handed to
            // AddRowsFromDataObject together with the target index.
            DataObject dataObject = new DataObject();
            dataObject.SetData(typeof(FieldLists), fieldList);
            AddRowsFromDataObject(dataObject, index);
        }

        public void AddFromFieldList(FieldLists fieldList)
        {
            // Passes -1 as the index.
            AddFromFieldList(fieldList, -1);
        }

        #endregion

        #endregion

        #region private functions

        /// <summary>
        /// Adds from field list.
        /// </summary>
        /// <param name="fieldList"> The field list. </param>
        /// <param name="rowIndex"> </param>
        /// <param name="addHeaderGrid"> </param>
        private void ProcessAddFromFieldList(FieldLists fieldList, int rowIndex, bool addHeaderGrid)
        {
            // Suspends the panel, hides the grid and begins init on both grids directly, so
            // addAndRemoveSuspended is not touched. Fields add/remove events are also suspended.
            // The finally block undoes each step, so the grid becomes visible again even when
            // adding an instrument fails.
            BeginInit();
            gridControl.Visible = false;
            gridControl.BeginInit();
            headerGrid.BeginInit();

            // Unterdrückt Events, hebt Event-Buffer auf
            Fields.SuspendAddRemove();

            try
            {
                if (rowIndex == -1)
                {
                    // -1 means append after the existing header rows. Each instrument takes the
                    // next index, which keeps the list order. Example: with 3 rows, instruments A
                    // and B land at indexes 3 and 4.
                    rowIndex = gridControl.HeaderRows.Count;
                }

                foreach (string instrument in fieldList.Instruments)
                {
                    QuotelistValueRow row = null;
                    row = AddNewRow(false, rowIndex, instrument);
                    rowIndex++;

                    // The matching header grid row is appended at the end with the value row's
                    // height.
                    if (addHeaderGrid)
                    {
                        // HeaderGrid
                        QuotelistValueRow headerRow = AddNewRowToHeader(-1, row.Height, instrument);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged at Info level and swallowed. Rows added before the
                // failure stay in the grid.
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                // aktiviert Events, feuert buffered Events
                Fields.ResumeAddRemove();
                // Row heights and column auto-sizing are recalculated after events resume and
                // before the grids end init.
                InitRowsHeight();

                AutoSizeColumns(false);

                gridControl.EndInit();

                headerGrid.EndInit();

                EndInit();

                // The grid is shown again only after init ends, and the layout is then recomputed
                // for the new rows.
                gridControl.Visible = true;
                SetControlHeightAndPosition();
            }
        }

        #endregion
    }
}
