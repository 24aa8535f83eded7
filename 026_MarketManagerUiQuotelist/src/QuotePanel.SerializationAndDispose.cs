/*
 * Handles the quote panel's row insertion, min/max reset, serialization, row drops and teardown.
 * Text and spacer rows can go into the main grid or the header grid. Per-column min/max entries
 * are reset here. Rows, columns and header/footer controls are turned into serializable elements
 * and back. Dropped rows or instrument lists become grid rows. Rows are serialized and instruments
 * listed from initialRowListBeforeSort, the unsorted row order, which InsertSpacerRow keeps in
 * step with the grid's HeaderRows by inserting at the same position. Dispose unhooks event
 * handlers before it clears and disposes the grids, and once it completes the disposed flag turns
 * later calls into no-ops.
 */
using Raldator.Common.Data;
using Raldator.Util;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Controls;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Properties;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using Xceed.Grid;
using Xceed.Grid.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Style;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Security.Policy;
using System.Runtime.Remoting.Contexts;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel : FieldsControl, IConnectableControl, ISupportInitialize, IControlType, IReportControl, IReportOwner, IFixHeaderTable,ISupportQuotePanelScrollOnRowSelection,IIgnoreApplyAppearance,ITooltipTableContainer
    {

        #region --- Events ---

        /// <summary>
        /// When a text row becomes selected, it takes the selection colors from contentAppearance,
        /// which must implement ISelectionColorsAppearance or the cast throws. The same back color
        /// is written into the Selected, Highlighted, Normal and Unhighlighted display styles, so
        /// the row looks identical whatever state the grid paints it in. Deselection changes
        /// nothing in this handler.
        /// </summary>
        private void tr_OnRowSelectionChanged(QuotelistTextRow row)
        {
            if (row.IsSelected)
            {
                row.BackColor = ((ISelectionColorsAppearance)this.contentAppearance).SelectionBackground;
                row.ForeColor = ((ISelectionColorsAppearance)this.contentAppearance).SelectionForeground;
                ((GridElementStyle)row.GetDisplayVisualStyle(VisualGridElementState.Selected)).BackColor = row.BackColor;
                ((GridElementStyle)row.GetDisplayVisualStyle(VisualGridElementState.Highlighted)).BackColor = row.BackColor;
                ((GridElementStyle)row.GetDisplayVisualStyle(VisualGridElementState.Normal)).BackColor = row.BackColor;
                ((GridElementStyle)row.GetDisplayVisualStyle(VisualGridElementState.Unhighlighted)).BackColor = row.BackColor;
            }
        }

        #endregion



        #region --- Create Rows ---

        /// <summary>
        /// Creates the row through the two-argument overload, passing false and the given index,
        /// and only then assigns the text.
        /// </summary>
        public void InsertTextRow(int index, string text)
        {
            QuotelistTextRow row = InsertTextRow(false, index);
            row.Text = text;
        }


        /// <summary>
        /// Returns null without touching the grid when spacer rows are disabled. A position of -1
        /// means "before the first selected row if there is one, otherwise append". For example, if
        /// the selected row is at index 3, the spacer lands at 3 and the selected row moves to 4.
        /// </summary>
        protected QuotelistSpacerRow InsertSpacerRow(bool directEdit, int position)
        {
            if (!canSplitterRowBeEnabled) return null;

            // The sort timer is stopped so it cannot tick while rows and the sort index are being
            // changed. It is started again at the end.
            SORT_TIMER.Stop();
            int insertPosition = position;

            if (gridControl.SelectedRows.Count > 0 && position == -1)
            {
                // IndexOf returns -1 when the selected row is not one of this grid's HeaderRows.
                // In that case the spacer is appended.
                insertPosition = gridControl.HeaderRows.IndexOf(gridControl.SelectedRows[0]);
            }

            QuotelistSpacerRow spacer = new QuotelistSpacerRow(valuePainter);
            spacer.CanBeSelected = gridControl.CanBeSelected;
            spacer.OnRowDeleteRequested += new QuotelistSpacerRow.RowDeleteRequestedHandler(spacerRow_OnRowDeleteRequested);

            if (insertPosition == -1)
            {
                gridControl.HeaderRows.Add(spacer);
                // The same index is used for the unsorted list, so that list must match HeaderRows
                // order at this point. Otherwise the spacer would be serialized at a different
                // place than it is shown.
                initialRowListBeforeSort.Add(spacer);
            }
            else
            {
                gridControl.HeaderRows.Insert(insertPosition, spacer);
                initialRowListBeforeSort.Insert(insertPosition, spacer);
            }

            // Every row after the insertion point has shifted by one, so the user sort index is
            // rebuilt. The layout is then refreshed before sorting resumes.
            RebuildUserSortIndex();
            SetControlHeightAndPosition();
            SORT_TIMER.Start();

            return spacer;
        }

        /// <summary>
        /// Unlike InsertSpacerRow, this has no enable check and does not touch the sort timer. It
        /// also does not add to initialRowListBeforeSort, so header spacers are not part of
        /// GetSerializedRows. A position of -1 appends.
        /// </summary>
        protected QuotelistSpacerRow InsertSpacerRowToHeader(bool directEdit, int position)
        {
            int insertPosition = position;


            QuotelistSpacerRow spacer = new QuotelistSpacerRow(valuePainter);
            spacer.CanBeSelected = gridControl.CanBeSelected;
            spacer.OnRowDeleteRequested += new QuotelistSpacerRow.RowDeleteRequestedHandler(spacerRow_OnRowDeleteRequested);

            if (insertPosition == -1)
            {
                headerGrid.HeaderRows.Add(spacer);
            }
            else
            {
                headerGrid.HeaderRows.Insert(insertPosition, spacer);
            }

            // The header grid's height follows its rows, so it is recomputed after each insert.
            SetHeaderHeight();

            return spacer;
        }

        #endregion

        #region --- Min Max ---

        /// <summary>
        /// minMaxList can be null, for example after Dispose has nulled it, so it is only cleared
        /// when present.
        /// </summary>
        public void ClearMinMaxList()
        {
            if (this.minMaxList != null)
            {
                this.minMaxList.Clear();
            }
        }

        /// <summary>
        /// Keeps every column entry but zeroes min and max and clears changed. Unlike
        /// ClearMinMaxList, this expects minMaxList to exist.
        /// </summary>
        public void ResetMinMaxList()
        {
            foreach (ColumnMinMax minMax in this.minMaxList.Values)
            {
                minMax.min = 0;
                minMax.max = 0;
                minMax.changed = false;
            }
        }

        #endregion

        #region --- SetHeaderHeight ---

        /// <summary>
        /// The header height is the column manager row plus every header row. For example, 20 + 18
        /// + 18 gives 56. When any of the three required objects is still or again null, nothing
        /// changes and the method returns false.
        /// </summary>
        private bool SetHeaderHeight()
        {
            if (columnManagerRow != null && headerGrid != null && valuePainter != null)
            {
                int height = columnManagerRow.Height;

                foreach (Row row in headerGrid.HeaderRows)
                {
                    height = height + row.Height;
                }

                headerGrid.Height = height;
                return true;
            }


            return false;
        }

        #endregion



        #region --- Import / Export ---

        /// <summary>
        /// Field add/remove handling is suspended while the rows are created. The text row
        /// appearance is then applied once for all rows before handling resumes.
        /// </summary>
        public void CreateRowsFromRowElements(List<RowElement> rowList)
        {
            this.Fields.SuspendAddRemove();

            foreach (RowElement rElement in rowList)
            {
                AddRowFromRowElement(rElement);
            }

            ApplyTextRowAppearance();
            this.Fields.ResumeAddRemove();
        }

        /// <summary>
        /// Colors and font go through the control's GetSerializeOld accessors with the theme flag.
        /// Visible is recorded as whether the control currently has a parent.
        /// </summary>
        protected HeaderAndFooterElement SerializeHeaderOrFooterElement(HeaderAndFooter.QuotelistHeaderAndFooterControl control, bool activeThemeSupportsOldStyle)
        {
            HeaderAndFooterElement element = new HeaderAndFooterElement();
            element.UserAppearanceSettings = control.UserAppearanceSettings;
            element.BackColor = control.GetSerializeOldBackColor(activeThemeSupportsOldStyle);
            element.ForeColor = control.GetSerializeOldForeColor(activeThemeSupportsOldStyle);
            element.SFont = new XmlFont(control.GetSerializeOldFont(activeThemeSupportsOldStyle));
            element.Text = control.Text;
            element.Height = control.Height;
            element.Visible = control.Parent != null;
            return element;
        }

        /// <summary>
        /// Walks the unsorted list, so the saved order is insertion order, not the current sort.
        /// RowIndex counts from 0 in that list. Every row yields an element, even a row of an
        /// unrecognized type.
        /// </summary>
        public List<RowElement> GetSerializedRows(bool activeThemeSupportsOldStyle)
        {
            List<RowElement> serializedRows = new List<RowElement>();
            int rowIndex = 0;
            foreach (Row row in this.initialRowListBeforeSort)
            {
                RowElement element = new RowElement();
                element.RowIndex = rowIndex;
                ProcessSerializedRow(row, element, activeThemeSupportsOldStyle);
                serializedRows.Add(element);
                ++rowIndex;
            }
            return serializedRows;
        }

        /// <summary>
        /// Same walk as GetSerializedRows, but any exception is logged and the elements built so
        /// far are returned. For example, a failure on the third row returns two elements.
        /// </summary>
        public List<RowElement> GetSerializedRowsBeforeSort(bool activeThemeSupportsOldStyle)
        {
            List<RowElement> serializedRows = new List<RowElement>();
            try
            {
                int rowIndex = 0;
                foreach (Row row in this.initialRowListBeforeSort)
                {
                    RowElement element = new RowElement();
                    element.RowIndex = rowIndex;
                    ProcessSerializedRow(row, element, activeThemeSupportsOldStyle);
                    serializedRows.Add(element);
                    ++rowIndex;
                }
            }
            catch (Exception ex) {
                AppUtils.Logger.Info("QuotePanel: Fehler in GetSerializedRowsBeforeSort(): " + ex.ToString());
            }
            return serializedRows;
        }

        /// <summary>
        /// Prefers the unsorted list. Only when that list is empty does it read the grid's
        /// HeaderRows in their current display order. Null or empty instruments are skipped, and
        /// duplicates are kept.
        /// </summary>
        public List<string> GetInstrumentsBeforeSort()
        {
            List<string> instruments = new List<string>();
            if (initialRowListBeforeSort.Count > 0)
            {
                foreach (var row in initialRowListBeforeSort)
                {
                    if (row is QuotelistValueRow)
                    {
                        QuotelistValueRow valRow = row as QuotelistValueRow;
                        if (!string.IsNullOrEmpty(valRow.Instrument))
                        {
                            instruments.Add((row as QuotelistValueRow).Instrument);
                        }

                    }
                }
            }
            else
            {
                foreach (var row in gridControl.HeaderRows)
                {
                    var valueRow  = row as QuotelistValueRow;
                    if (valueRow != null && !string.IsNullOrEmpty(valueRow.Instrument))
                    {
                        instruments.Add((row as QuotelistValueRow ).Instrument);
                    }
                }
            }

            return instruments;
        }

        /// <summary>
        /// The row type decides what is written. A value row writes its instrument plus one comment
        /// per Custom column cell with a non-null value, keyed by field name. A text row writes its
        /// colors, font parts, text and fixed appearance. A spacer row writes only a marker. A row
        /// of any other type leaves only RowIndex set.
        /// </summary>
        private void ProcessSerializedRow(Row row, RowElement element, bool activeThemeSupportsOldStyle)
        {
            if (row is QuotelistValueRow)
            {
                QuotelistValueRow valueRow = row as QuotelistValueRow;
                element.AddValueRowElement();
                element.ValueRowElement.Instrument = valueRow.Instrument;
                // The foreach casts every cell to QuotelistValueCell, so a cell of another type
                // throws.
                foreach (QuotelistValueCell cell in valueRow.Cells)
                {
                    if (cell.ParentColumn != null && cell.ParentColumn is QuoteListColumn)
                    {
                        QuoteListColumn column = (QuoteListColumn)cell.ParentColumn;
                        if (column.ColumnType == QuotelistColumnType.Custom && cell.Value != null)
                        {
                            element.ValueRowElement.AddComment(cell.FieldName, cell.Value.ToString());
                        }
                    }
                }
            }
            else if (row is Xceed.Grid.TextRow)
            {
                element.AddTextRowElement();
                QuotelistTextRow txtRow = row as QuotelistTextRow;
                element.TextRowElement.BackColor = txtRow.GetSerializeOldBackColor(activeThemeSupportsOldStyle);
                element.TextRowElement.ForeColor = txtRow.GetSerializeOldForeColor(activeThemeSupportsOldStyle);
                // The font comes from GetSerializeOldFont and is disposed here as soon as its
                // name, size and style are copied.
                using (Font font = txtRow.GetSerializeOldFont(activeThemeSupportsOldStyle))
                {
                    element.TextRowElement.FontName = font.Name;
                    element.TextRowElement.FontSize = font.Size;
                    element.TextRowElement.FontStyle = font.Style;
                }
                element.TextRowElement.RowText = txtRow.Text;
                element.TextRowElement.RowFixAppearance = txtRow.UserAppearanceSettings;
            }
            else if (row is SpacerRow)
            {
                element.AddSpacerRowElement();
            }
        }

        /// <summary>
        /// Columns are rebuilt inside BeginInit/EndInit of the panel and both grids, with the main
        /// grid hidden meanwhile. Appearance and layout are applied afterwards. The sort is
        /// reapplied only when a sort column is set. The export helper is replaced so it is built
        /// against the new columns. An exception is logged, and the steps after the failing one are
        /// skipped.
        /// </summary>
        public virtual void Deserialize(List<QuotelistColumnProperty> columns, IContentAppearance iAppearance)
        {
            try
            {
                this.BeginInit();
                gridControl.Visible = false;
                gridControl.BeginInit();
                headerGrid.BeginInit();
                CreateColumnsFromList(columns);
                SetControlsWidth();
                gridControl.EndInit();
                headerGrid.EndInit();
                gridControl.Visible = true;
                this.EndInit();
                ApplyAppearance(iAppearance);
                SetControlHeightAndPosition();
                if (sortColumn != null)
                {
                    AdjustSort();
                }
                if (exportHelper != null)
                {
                    exportHelper.Dispose();
                    exportHelper = null;
                }
                exportHelper = new ExportHelper(this, ExportSettings);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Every grid column is expected to be a QuoteListColumn, because the foreach casts each
        /// one. Properties come out in the collection's order.
        /// </summary>
        public List<QuotelistColumnProperty> GetSerializedColumns()
        {
            List<QuotelistColumnProperty> columnProperties = new List<QuotelistColumnProperty>();
            foreach (QuoteListColumn column in gridControl.Columns)
            {
                QuotelistColumnProperty columnProperty = column.GetColumnProperty();
                columnProperties.Add(columnProperty);
            }
            return columnProperties;
        }

        /// <summary>
        /// Does nothing when the element is null or text rows are disabled. The panel's appearance
        /// is applied first. The control then stores only the difference between the element's user
        /// settings and its colors and font as user appearance. Text, colors and font come from the
        /// element. DefaultAppearance is assigned before DisplayAppearance is read.
        /// </summary>
        protected void DeserializeHeaderOrFooter(HeaderAndFooterElement element, HeaderAndFooter.QuotelistHeaderAndFooterControl control)
        {
            if (element != null && this.canTextRowBeEnabled)
            {

                AppearanceUtil.ApplyAppearance(control, contentAppearance);
                element.DefaultAppearance = this.contentAppearance as ITableTextRowAppearance;

                control.UserAppearanceSettings = TextRowEditor.GetUserAppearanceSettingsDiff(element.UserAppearanceSettings,
                    element.ForeColor, element.BackColor, element.Font);
                
                control.Text = element.Text;
                control.ForeColor = element.DisplayAppearance.ForeColor;
                control.BackColor = element.DisplayAppearance.BackColor;
                control.Font = element.Font;
                // A stored height of -1 means the height is computed. It is five times the
                // measured height of the sample string in the control's font; for example, 15.2
                // pixels gives 76. If measuring throws, the height falls back to 100.
                if (element.Height == -1)
                {
                    try
                    {
                        Graphics graphics = this.CreateGraphics();
                        float fontHeight = graphics.MeasureString("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ", control.Font).Height;
                        int rowMultiplicator = 5;
                        graphics.Dispose();
                        control.Height = (int)(fontHeight * rowMultiplicator);
                    }
                    catch (Exception ex)
                    {
                        control.Height = 100;
                        AppUtils.Logger.Info(ex);
                    }
                }
                else
                {
                    control.Height = element.Height;
                }
            }
        }

        #endregion

        #region --- Clear Grid ---

        /// <summary>
        /// clear all rows and columns
        /// </summary>
        protected void ClearGrid()
        {
            ClearGrid(true);
        }

        /// <summary>
        /// clear all rows and if <c>clearColumns</c> is true all columns
        /// </summary>
        /// <param name="clearColumns"></param>
        protected void ClearGrid(bool clearColumns)
        {
            // GridBeginInit and GridEndInit bracket the whole clear. GridEndInit is still reached
            // after an exception, because the catch only logs.
            GridBeginInit();
            try
            {
                if (toolTip != null)
                {
                    // The tooltip is reset before rows or columns go away.
                    this.toolTip.ResetCell();
                }
                if (clearColumns)
                {
                    // Field add/remove handling is suspended while each column's events and fields
                    // are detached. It resumes only after both grids' column collections are
                    // cleared.
                    Fields.SuspendAddRemove();
                    // Iterating from the last column down keeps the unvisited indices valid even
                    // if a helper removes a column.
                    for (int i = gridControl.Columns.Count - 1; i >= 0; --i)
                    {
                        DeleteColumnEvents(gridControl.Columns[i] as QuoteListColumn);
                        DeleteColumnFields(gridControl.Columns[i] as QuoteListColumn);
                    }
                    headerGrid.Columns.Clear();
                    gridControl.Columns.Clear();
                    Fields.ResumeAddRemove();
                    // With no columns left, the per-name duplicate counts are reset so new columns
                    // start counting from scratch.
                    columnsWithSameNameCount.Clear();
                }
                // Rows are deleted whether or not columns were cleared.
                DeleteAllRows();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Fehler beim ClearGrid: " + ex.ToString());
            }
            GridEndInit();
        }

        #endregion

        #region --- Dispose ---

        /// <summary>
        /// The body runs regardless of the disposing flag. Panel events, tooltip, timers, helpers
        /// and the header editor are released first. Lists are then cleared and grid handlers
        /// detached. ClearGrid runs before the grids are disposed. Header controls and the painter
        /// follow, then base.Dispose, the GDI graphics, and finally the nulling of fields and the
        /// disposed flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed) 
            {
                MouseLeave -= QuotePanel_MouseLeave;
                Leave -= QuotePanel_Leave;
                if (this.toolTip != null)
                {
                    this.toolTip.Dispose();
                    this.toolTip = null;
                }
                // Each timer is stopped and its Tick handler removed before it is disposed, so no
                // tick reaches a panel that is half torn down.
                if (this.SORT_TIMER != null)
                {
                    SORT_TIMER.Stop();
                    SORT_TIMER.Tick -= new EventHandler(SORT_TIMER_Tick);
                    SORT_TIMER.Dispose();
                    SORT_TIMER = null;
                }
                if (this.repaintTimer != null)
                {
                    this.repaintTimer.Stop();
                    this.repaintTimer.Tick -= new EventHandler(repaintTimer_Tick);
                    this.repaintTimer.Dispose();
                    this.repaintTimer = null;
                }
                if (this.exportHelper != null)
                {
                    this.exportHelper.Dispose();
                    this.exportHelper = null;
                }
                if (this.searchDialogHelper != null)
                {
                    this.searchDialogHelper.Dispose();
                    this.searchDialogHelper = null;
                }
                if (this.headerFieldListCellEditor != null)
                {
                    this.headerFieldListCellEditor.Dispose();
                    this.headerFieldListCellEditor = null;
                }

                fieldCellRelation.Clear();
                // The lists, the header grid and the helpers are built only when the panel was
                // created under a MainUi (see the constructor).
                if (minMaxList != null)
                {
                    minMaxList.Clear();
                }
                initialRowListBeforeSort.Clear();
                lastGridElementOnLeftMouseDown = null;
                if (fieldIdCellViewerList != null)
                {
                    fieldIdCellViewerList.Clear();
                }
                Fields.Clear();
                // The footer, header controls and splitters are only wired when text rows are
                // enabled, so their handlers are detached only in that case.
                if (canTextRowBeEnabled)
                {
                    this.footerControl.DoubleClick -= new EventHandler(headerControl_DoubleClick);
                    RemoveHeaderControlEvents(this.headerControl);
                    RemoveHeaderControlEvents(this.headerControlFix);
                    this.topSplitter.MouseDown -= new MouseEventHandler(topSplitter_MouseDown);
                    this.topSplitter.MouseUp -= new MouseEventHandler(topSplitter_MouseUp);
                    this.topSplitterFix.MouseDown -= new MouseEventHandler(topSplitterFix_MouseDown);
                    this.topSplitterFix.MouseUp -= new MouseEventHandler(topSplitterFix_MouseUp);
                    this.bottomSplitter.MouseDown -= new MouseEventHandler(bottomSplitter_MouseDown);
                    this.bottomSplitter.MouseUp -= new MouseEventHandler(bottomSplitter_MouseUp);
                }
                // Every handler the panel attached to the main grid is removed, including both
                // KeyUp handlers.
                this.gridControl.GridClick -= new QuoteGrid.GridClickHandler(this.quoteGrid_GridClick);
                this.gridControl.GridMouseUp -= new QuoteGrid.GridMouseUpHandler(this.quoteGrid_GridMouseUp);
                this.gridControl.GridMouseDown -= new QuoteGrid.GridMouseDownHandler(this.quoteGrid_GridMouseDown);
                this.gridControl.GridMouseMove -= new QuoteGrid.GridMouseMoveHandler(this.quoteGrid_GridMouseMove);
                this.gridControl.MouseWheel -= new MouseEventHandler(gridControl_MouseWheel);
                this.gridControl.GridMouseLeave -= new QuoteGrid.GridMouseLeaveHandler(this.gridControl_GridMouseLeave);
                this.gridControl.GridLeave -= new QuoteGrid.GridLeaveHandler(this.gridControl_GridLeave);
                this.gridControl.UserRowSelectionChanged -= new QuoteGrid.RowSelectionChangedHandler(this.gridControl_UserRowSelectionChanged);
                this.gridControl.ColumnAdded -= new ColumnAddedEventHandler(this.quoteGrid_ColumnAdded);
                this.gridControl.SelectedRowsChanged -= new EventHandler(this.gridControl_SelectedRowsChanged);
                this.gridControl.KeyDown -= new KeyEventHandler(this.QUOTE_GRID_KeyDown);
                this.gridControl.KeyUp -= new KeyEventHandler(this.GridControl_KeyUp);
                this.gridControl.KeyUp -= new KeyEventHandler(this.QUOTE_GRID_KeyUp);
                this.gridControl.GridDragEnter -= new QuoteGrid.GridDragEnterHandler(this.GridDragEnter);
                this.gridControl.GridDragDrop -= new QuoteGrid.GridDragDropHandler(this.GridDragDrop);
                this.gridControl.UserDragged -= new UserRowDraggedHandler(this.gridControl_UserDragged);
                // The header grid can be null, so its handlers are detached only when it exists.
                if (this.headerGrid != null)
                {
                this.headerGrid.SelectedRowsChanged -= new EventHandler(this.headerGrid_SelectedRowsChanged);
                this.headerGrid.KeyDown -= new KeyEventHandler(this.QUOTE_GRID_KeyDown);
                this.headerGrid.KeyUp -= new KeyEventHandler(this.QUOTE_GRID_KeyUp);
                this.headerGrid.KeyUp -= new KeyEventHandler(this.GridControl_KeyUp);
                this.headerGrid.GridDragEnter -= new QuoteGrid.GridDragEnterHandler(this.GridDragEnter);
                this.headerGrid.GridDragDrop -= new QuoteGrid.GridDragDropHandler(this.GridDragDrop);
                this.headerGrid.UserDragged -= new UserRowDraggedHandler(this.gridControl_UserDragged);
                this.headerGrid.GridClick -= new QuoteGrid.GridClickHandler(headerGrid_GridClick);
                this.headerGrid.GridMouseUp -= new QuoteGrid.GridMouseUpHandler(headerGrid_GridMouseUp);
                this.headerGrid.GridMouseDown -= new QuoteGrid.GridMouseDownHandler(headerGrid_GridMouseDown);
                this.headerGrid.GridMouseMove -= new QuoteGrid.GridMouseMoveHandler(headerGrid_GridMouseMove);
                }

                AppUtils.Logger.Info("Dispose gridControl: HashCode= " + gridControl.GetHashCode());
                // A missing header grid is logged with 0 as its hash code.
                AppUtils.Logger.Info("Dispose headerGrid: HashCode= " + (headerGrid != null ? headerGrid.GetHashCode() : 0));

                try
                {
                    // ClearGrid runs while both grids are still alive, so column events and fields
                    // are detached before the grids are disposed. Any failure here is logged and
                    // disposal continues.
                    ClearGrid();
                    AppUtils.Logger.Info("ClearGrid ist OK");
                    this.gridControl.Dispose();
                    this.gridControl = null;
                    this.headerGrid.Dispose();
                    this.headerGrid = null;
                    AppUtils.Logger.Info("Dispose Grid/Header ist OK");
                }
                catch (Exception x)
                {
                    AppUtils.Logger.Info("Dispose Grid/Header ist fehlerhaft: " + x.ToString());
                }

                if (this.headerCellViewer != null)
                {
                    this.headerCellViewer.Dispose();
                    this.headerCellViewer = null;
                }
                if (this.headerControl != null)
                {
                    this.headerControl.Dispose();
                    this.headerControl = null;
                }
                if (this.headerControlFix != null)
                {
                    this.headerControlFix.Dispose();
                    this.headerControlFix = null;
                }
                if (this.footerControl != null) 
                {
                    this.footerControl.Dispose();
                    this.footerControl = null;
                }
                if (this.valuePainter != null)
                {
                    // The painter's RepaintEnabledChanged handler is removed before the painter is
                    // disposed.
                    this.valuePainter.RepaintEnabledChanged -= new EventDelegate<PainterBase, bool>(this.contentPainter_RepaintEnabledChanged);
                    this.valuePainter.Dispose();
                    this.valuePainter = null;
                }

                base.Dispose(disposing);

                if (this.gdiGraphics != null)
                {
                    this.gdiGraphics.Dispose();
                }

                if (this.gdiHeaderGraphics != null)
                {
                    this.gdiHeaderGraphics.Dispose();
                }

                if (this.governanceData != null)
                {
                    this.governanceData = null;
                }
                this.fieldCellRelation = null;
                this.minMaxList = null;
                this.initialRowListBeforeSort = null;
                // The flag is set only at the very end. A repeated call after a completed dispose
                // skips the whole body.
                this.disposed = true;

                AppUtils.Logger.Info("Dispose QuotePanel ist fertig");
            }
        }
        #endregion

        #region --- Drag & Drop ---

        /// <summary>
        /// Drops at the end: the index equals the row count, which resolves to no destination row.
        /// </summary>
        public bool AddRowsFromDataObject(DataObject dataObject)
        {
            return AddRowsFromDataObject(dataObject, gridControl.HeaderRows.Count);
        }
        
        /// <summary>
        /// Uses the destination's RowIndex, so a non-null destination must implement IQuotelistRow.
        /// A null destination appends.
        /// </summary>
        public bool AddRowsFromDataObject(DataObject dataObject, Row destinationRow)
        {
            int rowIndex = destinationRow != null ? (destinationRow as IQuotelistRow).RowIndex : gridControl.HeaderRows.Count;
            return AddRowsFromDataObject(dataObject, rowIndex);
        }
        
        /// <summary>
        /// Returns false for a null data object. Three formats are checked in order: a single
        /// IQuotelistRow, a List&lt;Row&gt;, then FieldLists. Rows from this panel's own grid are
        /// moved; rows from another grid are added at rowIndex. An index outside 0..Count-1, such
        /// as Count itself, gives a null destination row for the move. The return value is true
        /// when any of the three formats was present.
        /// </summary>
        public bool AddRowsFromDataObject(DataObject dataObject, int rowIndex)
        {
            if (dataObject == null)
            {
                return false;
            }
            List<Row> rows = new List<Row>();
            bool ownRow;
            Row destinationRow = rowIndex >= 0 && rowIndex < gridControl.HeaderRows.Count ? gridControl.HeaderRows[rowIndex] : null;
            bool anyDrop = false;

            if (dataObject.GetDataPresent(typeof(IQuotelistRow)))
            {
                // A row counts as this panel's own when its grid's hash code equals that of this
                // panel's GridControl.
                ownRow = (dataObject.GetData(typeof(IQuotelistRow)) as Row).GridControl.GetHashCode().Equals(GridControl.GetHashCode());
                rows.Add(dataObject.GetData(typeof(IQuotelistRow)) as Row);
                if (ownRow)
                {
                    MoveSelectedRows(rows, destinationRow);
                }
                else
                {
                    AddRows(rows, rowIndex);
                }
                
                anyDrop = true;
            }
            else if (dataObject.GetDataPresent(typeof(List<Row>)))
            {
                rows = dataObject.GetData(typeof(List<Row>)) as List<Row>;
                // An empty list moves and adds nothing, but it still counts as a drop. It
                // therefore still raises OnInstrumentsChanged.
                if (rows.Count > 0)
                {
                    ownRow = rows[0].GridControl.GetHashCode().Equals(GridControl.GetHashCode());
                    if (ownRow)
                    {
                        MoveSelectedRows(rows, destinationRow);
                    }
                    else
                    {
                        AddRows(rows, rowIndex);
                    }
                }
                anyDrop = true;
            }
            else if (dataObject.GetDataPresent(typeof(FieldLists)))
            {
                // Each instrument in the field list becomes a new value row, inserted at rowIndex.
                AddRows(GetRowListFromFieldList((FieldLists)dataObject.GetData(typeof(FieldLists))), rowIndex);
                anyDrop = true;
            }
            // The event is raised once per successful drop, whatever the format and however many
            // rows it carried.
            if (anyDrop && OnInstrumentsChanged != null)
            {
                // based on Drag'n Drop
                OnInstrumentsChanged(this, new EventArgs());
            }
            return anyDrop;
        }


        /// <summary>
        /// Answers only whether the dragged rows come from this panel's grid, using the same hash
        /// code comparison as the drop. Here List&lt;Row&gt; is checked before a single row. An
        /// empty list, any other format or a null data object gives false.
        /// </summary>
        public bool DragDropFromOwnGrid(DataObject dataObject)
        {
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(typeof(List<Row>)))
                {
                    List<Row> rows = dataObject.GetData(typeof(List<Row>)) as List<Row>;
                    if (rows.Count > 0)
                    {
                        return (dataObject.GetData(typeof(List<Row>)) as List<Row>)[0].GridControl.GetHashCode().Equals(GridControl.GetHashCode());
                    }
                }
                else if (dataObject.GetDataPresent(typeof(IQuotelistRow)))
                {
                    return (dataObject.GetData(typeof(IQuotelistRow)) as Row).GridControl.GetHashCode().Equals(GridControl.GetHashCode());
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one unattached value row per instrument, copying the grid's selectability.
        /// Duplicate instruments give duplicate rows, and an empty list gives no rows.
        /// </summary>
        private List<Row> GetRowListFromFieldList(FieldLists list)
        {
            List<Row> rows = new List<Row>();
            foreach (string instrument in list.Instruments)
            {
                QuotelistValueRow row = new QuotelistValueRow();
                row.CanBeSelected = gridControl.CanBeSelected;
                row.Instrument = instrument;
                rows.Add(row);
            }
            return rows;
        }

        #endregion

    }
}
