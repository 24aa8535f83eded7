/*
 * Manages a quote panel made of a main grid (gridControl) and a separate header grid. Every column
 * added to the main grid is cloned into the header grid, and column events copy title, sortability
 * and field changes between grids that share the same column Index. Row selection is mirrored so
 * that selecting in one grid clears the other. Mouse down records a press point; a later move with
 * the left button held can start a drag that carries the selected rows, and a drop adds columns,
 * rows or coded fields depending on the data format. Mouse up on a column header can open the
 * field editor, and elsewhere it finishes a queued row move.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Xceed.Grid;

using Raldator.Gdi;
using Raldator.Common.Data;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Web;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;

using MarketManager.Ui.Controls;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Style;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;

using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.CellEditors;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel : FieldsControl, IConnectableControl, ISupportInitialize, IControlType, IReportControl, IReportOwner, IFixHeaderTable, ISupportQuotePanelScrollOnRowSelection, IIgnoreApplyAppearance, ITooltipTableContainer
    {
        /// <summary>
        /// Hidden from designer serialization, so the flag is not written into form designer code.
        /// GridDragEnter reads the backing field and gives every drag the effect None while it is
        /// false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanDragDrop
        {
            get { return canDragDrop; }
            set { canDragDrop = value; }
        }

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                // The base window-creation parameters are kept and passed through
                // GdiGraphics.ModifyCreateParamsForPersistentGdiDc each time the window handle is
                // created.
                CreateParams cp = base.CreateParams;
                GdiGraphics.ModifyCreateParamsForPersistentGdiDc(cp);
                return cp;
            }
        }

        public Size RequiredBounds
        {
            get
            {
                // Width is the sum of the visible column widths only. For example, visible columns
                // of 80 and 120 plus a hidden one of 50 give 200.
                int requiredWidth = 0;
                foreach(Columns.QuoteListColumn column in gridControl.Columns)
                {
                    if (column.Visible) requiredWidth += column.Width;
                }
                
                // Height covers only the fixed upper and lower parts: visible header rows, the
                // column manager row whenever it is not null, and the header and footer controls
                // when visible. Each of those two controls adds its splitter's height along with
                // its own.
                int requiredHeight = 0;
                foreach(Row row in gridControl.HeaderRows)
                {
                    if (row.Visible) requiredHeight += row.Height;
                }

                if (columnManagerRow != null) requiredHeight += columnManagerRow.Height;
                if (headerControl != null && headerControl.Visible) { requiredHeight += headerControl.Height; requiredHeight += topSplitter.Height; }
                if (footerControl != null && footerControl.Visible) { requiredHeight += footerControl.Height; requiredHeight += bottomSplitter.Height; }

                return new Size(requiredWidth, requiredHeight);
            }
        }


        /// <summary>
        /// Connected means a field set exists and is not disconnected. With Fields null this is
        /// false, and both Connect and Disconnect then do nothing.
        /// </summary>
        public bool IsConnected { get { return Fields != null && !Fields.IsDisconnected; } }

        /// <summary>
        /// Resumes the panel's subscriptions (IConnectableControl).
        /// </summary>
        public void Connect()
        {
            // ReConnect is called only on a disconnected field set, so a second Connect in a row
            // does nothing.
            if (Fields != null && Fields.IsDisconnected)
                Fields.ReConnect();
        }

        /// <summary>
        /// Suspends the panel's subscriptions (IConnectableControl).
        /// </summary>
        public void Disconnect()
        {
            if (IsConnected)
                Fields.Disconnect();
        }

        /// <summary>
        /// Hands the recap on to OnRecapReceivedQuotePanel (ExportHelper exports then).
        /// </summary>
        protected override void OnRecapReceived()
        {
            // The base handling runs before subscribers of OnRecapReceivedQuotePanel are called
            // with this panel as the argument.
            base.OnRecapReceived();
            if (OnRecapReceivedQuotePanel != null)
                OnRecapReceivedQuotePanel(this);
        }

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set
            {
                // Each assignment rebuilds row alternation, even when the value is unchanged.
                alternateRowsColored = value;
                RebuildRowAlternate();
            }
        }

        public bool GridVisible
        {
            get { return gridVisible; }
            set 
            { 
                // The flag is pushed into the cell viewer of every column in both the main grid
                // and the header grid, so the two grids draw with the same setting. Each
                // CellViewerManager is used as a BaseCellViewer.
                gridVisible = value;
                
                foreach (Columns.QuoteListColumn column in gridControl.Columns)
                {
                    (column.CellViewerManager as BaseCellViewer).GridVisible = value;
                }

                foreach (Columns.QuoteListColumn column in headerGrid.Columns)
                {
                    (column.CellViewerManager as BaseCellViewer).GridVisible = value;
                }
            }
        }

        public bool RowHeightOptimized
        {
            get { return rowHeightOptimized; }
            set
            {
                // Row heights are re-initialized on every assignment.
                rowHeightOptimized = value;
                InitRowsHeight();
            }
        }

        public bool HeaderBoxFix
        {
            get { return headerBoxFix; }
            set
            {
                // HeaderBoxFix and ColumnHeaderFix both rebuild the header panel through
                // InitHeaderPanel(true) on each assignment, so the layout follows the new
                // combination at once.
                headerBoxFix = value;
                InitHeaderPanel(true);
            }
        }

        public bool ColumnHeaderFix
        {
            get { return columnHeaderFix; }
            set
            {
                columnHeaderFix = value;
                InitHeaderPanel(true);
            }
        }

        public int SortTimerInterval
        {
            get { return sortTimerInterval; }
            set
            {
                // The interval is given in seconds and the timer takes milliseconds, so 5 becomes
                // 5000. An existing timer is stopped and restarted, so the countdown begins again
                // from the change. While SORT_TIMER is null only the value is stored, for OnLoad
                // to use.
                sortTimerInterval = value;
                if (SORT_TIMER != null)
                {
                    SORT_TIMER.Stop();
                    SORT_TIMER.Interval = SortTimerInterval * 1000;
                    SORT_TIMER.Start();
                }
            }
        }

        public bool IsDisplayed
        {
            get { return isDisplayed; }
            set
            {
                // Work happens only on a real change, and only a change to true calls Refresh.
                // Hiding the panel triggers no repaint.
                if (isDisplayed != value)
                {
                    isDisplayed = value;
                    if (isDisplayed)
                    {
                        Refresh();
                    }
                }
            }
        }

        #region EVENT

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Timers are wired only when MainUi.Instance exists. Each Tick handler is removed
            // before it is added, so repeated loads leave a single subscription.
            if (MainUi.Instance != null)
            {
                if (repaintTimer != null)
                {
                    // The repaint timer ticks every 100 ms. It starts only when the value painter
                    // exists and has repainting enabled, while the sort timer below always starts.
                    repaintTimer.Interval = 100;

                    // EVENT
                    repaintTimer.Tick -= new EventHandler(repaintTimer_Tick);
                    repaintTimer.Tick += new EventHandler(repaintTimer_Tick);

                    if( valuePainter != null && valuePainter.RepaintEnabled)
                        repaintTimer.Start();
                }

                if (SORT_TIMER != null)
                {
                    SORT_TIMER.Interval = SortTimerInterval * 1000;

                    // EVENT
                    SORT_TIMER.Tick -= new EventHandler(SORT_TIMER_Tick);
                    SORT_TIMER.Tick += new EventHandler(SORT_TIMER_Tick);
                    SORT_TIMER.Start();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            //It Must cause to invalidator Row's Graphics
            if (gdiGraphics != null)
            {
                // The cached gdiGraphics is disposed and cleared on every resize, so nothing keeps
                // drawing through an object built for the old size.
                gdiGraphics.Dispose();
                gdiGraphics = null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The clip rectangle of the current paint is recorded before the base paint runs, so
            // it is already set while base painting happens.
            m_clipRectangle = e.ClipRectangle;
            base.OnPaint(e);
        }

        /// <summary>
        /// Background erasing is skipped entirely, and only what is drawn in OnPaint appears.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnScroll(System.Windows.Forms.ScrollEventArgs se)
        {
            base.OnScroll(se);
        }

        #endregion

        #region HeaderGrid

        // set params of ColumnHeaderCellViewer for title disposal
        public void SetColumnManagerRowProperties(bool singleLine, bool endEllipsis)
        {
            // Creates the shared header cell viewer on first use, as quoteGrid_ColumnAdded does.
            // Settings made before any column exists are therefore kept, and that single viewer is
            // given to every non-comment column added later.
            if (headerCellViewer == null)
            {
                headerCellViewer = new ColumnHeaderCellViewer(ValuePainter);
            }
            this.headerCellViewer.SingleLine = singleLine;
            this.headerCellViewer.EndEllipsis = endEllipsis;
        }

        /// <summary>
        /// Header viewers and the field editor are created once and shared by all columns. Each
        /// QuoteListColumn added to the main grid gets a clone appended to the header grid, so
        /// matching columns sit at the same Index. Handlers on the original forward title, visible
        /// index, visibility, sortability and field-id changes.
        /// </summary>
        protected virtual void quoteGrid_ColumnAdded(object sender, ColumnAddedEventArgs e)
        {
            if (headerCellViewer == null)
            {
                headerCellViewer = new ColumnHeaderCellViewer(ValuePainter);
            }

            if (commentHeaderCellViewer == null)
            {
                commentHeaderCellViewer = new CommentHeaderCellViewer(ValuePainter);
            }

            if (headerFieldListCellEditor == null)
            {
                headerFieldListCellEditor = new FieldEditor();
            }

            QuoteListColumn qpc = e.Column as QuoteListColumn;
            if (qpc != null)
            {
                // The clone gets its handlers before it is added to the header grid, so its events
                // are live from the moment it joins that grid.
                QuoteListColumn qpcGridClone = qpc.Clone();
                AddHeaderColumnEvents(qpcGridClone);
                headerGrid.Columns.Add(qpcGridClone);

                // EVENTS
                qpc.TitleChanged += new EventHandler(column_TitleChanged);
                qpc.VisibleIndexChanged += new EventHandler(column_VisibleIndexChanged);
                qpc.VisibleChanged += new EventHandler(column_VisibleChanged);
                qpc.CanBeSortedChanged += new EventHandler(quoteListColumn_CanBeSortedChanged);
                qpc.OnFieldIdChanged += QuotePanel_OnFieldIdChanged;

                // Comment columns get the comment header viewer and no cell editor. All other
                // columns get the normal header viewer plus the field-list editor. Each choice is
                // applied to the cell in both column manager rows, which are looked up by the
                // column's FieldName.
                if (qpc.ColumnType == HeadingsManager.QuotelistColumnType.Comment)
                {
                    columnManagerRow.Cells[e.Column.FieldName].CellViewerManager = commentHeaderCellViewer;
                    columnManagerRowHeader.Cells[e.Column.FieldName].CellViewerManager = commentHeaderCellViewer;
                }
                else
                {
                    columnManagerRow.Cells[e.Column.FieldName].CellViewerManager = headerCellViewer;
                    columnManagerRowHeader.Cells[e.Column.FieldName].CellViewerManager = headerCellViewer;
                    columnManagerRow.Cells[e.Column.FieldName].CellEditorManager = headerFieldListCellEditor;
                    columnManagerRowHeader.Cells[e.Column.FieldName].CellEditorManager = headerFieldListCellEditor;  
                }

                columnManagerRow.Cells[e.Column.FieldName].HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
                columnManagerRowHeader.Cells[e.Column.FieldName].HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;

                (columnManagerRowHeader.Cells[e.Column.FieldName] as QuotelistColumnManagerCell).OnCellDoubleClick += new QuotelistColumnManagerCell.CellDoubleClickHandler(columnManagerCell_OnCellDoubleClick);
                (columnManagerRow.Cells[e.Column.FieldName] as QuotelistColumnManagerCell).OnCellDoubleClick += new QuotelistColumnManagerCell.CellDoubleClickHandler(columnManagerCell_OnCellDoubleClick);
            }
        }

        void quoteListColumn_CanBeSortedChanged(object sender, EventArgs e)
        {
            // The header grid column is found by the sender's Index, which relies on both grids
            // holding matching columns at the same index. column_TitleChanged copies the title the
            // same way.
            Column scrListCol = sender as Column;
            if (scrListCol != null)
            {
                headerGrid.Columns[scrListCol.Index].CanBeSorted = scrListCol.CanBeSorted;
            }
        }

        void column_TitleChanged(object sender, EventArgs e)
        {
            Column scrListCol = sender as Column;
            if (scrListCol != null)
            {
                headerGrid.Columns[scrListCol.Index].Title = scrListCol.Title;
            }
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this twice for one column leaves
        /// one subscription each. Header clones get the width handler that main-grid columns do
        /// not, and they get no title handler.
        /// </summary>
        private void AddHeaderColumnEvents(Column column)
        {
            // to prevent the tied event calling
            column.VisibleIndexChanged -= new EventHandler(column_VisibleIndexChanged);
            column.WidthChanged -= new EventHandler(HeaderColumn_WidthChanged);
            column.VisibleChanged -= new EventHandler(column_VisibleChanged);
            column.CanBeSortedChanged -= new EventHandler(quoteListColumn_CanBeSortedChanged);
            ((QuoteListColumn)column).OnFieldIdChanged -= QuotePanel_OnFieldIdChanged;

            //EVENTS
            column.VisibleIndexChanged += new EventHandler(column_VisibleIndexChanged);
            column.WidthChanged += new EventHandler(HeaderColumn_WidthChanged);
            column.VisibleChanged += new EventHandler(column_VisibleChanged);
            column.CanBeSortedChanged += new EventHandler(quoteListColumn_CanBeSortedChanged);
            ((QuoteListColumn)column).OnFieldIdChanged += QuotePanel_OnFieldIdChanged;
        }

        /// <summary>
        /// Removes the handlers set in quoteGrid_ColumnAdded and AddHeaderColumnEvents, including
        /// the double-click handler on the column's cell in columnManagerRowHeader. That cell is
        /// found by FieldName, so this must run while the cell still exists.
        /// </summary>
        private void RemoveHeaderColumnEvents(Column column)
        {
            // EVENTS
            (columnManagerRowHeader.Cells[column.FieldName] as QuotelistColumnManagerCell).OnCellDoubleClick -= new QuotelistColumnManagerCell.CellDoubleClickHandler(columnManagerCell_OnCellDoubleClick);

            column.TitleChanged -= new EventHandler(column_TitleChanged);
            column.VisibleIndexChanged -= new EventHandler(column_VisibleIndexChanged);
            column.WidthChanged -= new EventHandler(HeaderColumn_WidthChanged);
            column.VisibleChanged -= new EventHandler(column_VisibleChanged);
            column.CanBeSortedChanged -= new EventHandler(quoteListColumn_CanBeSortedChanged);
            ((QuoteListColumn)column).OnFieldIdChanged -= QuotePanel_OnFieldIdChanged;
        }

        void QuotePanel_OnFieldIdChanged(QuoteListColumn column, string fieldId)
        {
            // Whether a main-grid column or its header clone raises the change, the new field is
            // applied to the main grid column at the same Index.
            ReplaceColumnField(gridControl.Columns[column.Index] as QuoteListColumn, fieldId);
        }

        
        void headerGrid_SelectedRowsChanged(object sender, EventArgs e)
        {
            // Selecting in the header grid clears every selection in the main grid. The main
            // grid's handler is detached while clearing, so the deselection does not bounce back
            // and clear the header grid. It is reattached only after HeaderGrid_SelectedRowChanged
            // has run.
            gridControl.SelectedRowsChanged -= new EventHandler(gridControl_SelectedRowsChanged);
            gridControl.SuspendLayout();
            foreach (Row row in gridControl.SelectedRows)
            {
                row.IsSelected = false;
            }
            gridControl.ResumeLayout();
            HeaderGrid_SelectedRowChanged();
            gridControl.SelectedRowsChanged += new EventHandler(gridControl_SelectedRowsChanged);
        }

        void gridControl_SelectedRowsChanged(object sender, EventArgs e)
        {
            // This mirrors the handler above with the grids swapped: the header grid's handler is
            // detached while its selection is cleared and while Grid_SelectedRowChanged runs.
            headerGrid.SelectedRowsChanged -= new EventHandler(headerGrid_SelectedRowsChanged);
            headerGrid.SuspendLayout();
            foreach (Row row in headerGrid.SelectedRows)
            {
                row.IsSelected = false;
            }
            headerGrid.ResumeLayout();
            Grid_SelectedRowChanged();
            headerGrid.SelectedRowsChanged += new EventHandler(headerGrid_SelectedRowsChanged);
        }

        /// <summary>
        /// This and Grid_SelectedRowChanged are empty hooks for subclasses. Each runs while the
        /// opposite grid's selection handler is detached, so selection changes made inside it do
        /// not trigger the mirroring.
        /// </summary>
        protected virtual void HeaderGrid_SelectedRowChanged()
        { }

        protected virtual void Grid_SelectedRowChanged()
        { }

 
        void gridControl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Forwards main-grid wheel events to GridMouseWheel subscribers, with the panel as the
            // sender.
            if (GridMouseWheel != null)
                GridMouseWheel(this, e);
        }
        
        #endregion

        #region DRAG DROP

        public Row GetDestinationRow(DragEventArgs e)
        {
            Row destRow = null;
            // The drag position comes in screen coordinates and is converted to grid client
            // coordinates before hit-testing. A value cell resolves to its parent row and a row to
            // itself. Anything else, such as a column header or empty space, gives null.
            Point ptLoc = gridControl.PointToClient(new Point(e.X, e.Y));
            VisualGridElement visualGridElement = gridControl.GetVisualGridElementAtPoint(ptLoc);

            if (visualGridElement is QuotelistValueCell)
            {
                destRow = (visualGridElement as QuotelistValueCell).ParentRow;
            }
            else if (visualGridElement is Row)
            {
                destRow = visualGridElement as Row;
            }

            return destRow;
        }

        protected virtual void GridDragDrop(DragEventArgs e)
        {
            // One action is chosen in this order: a field list dropped on a column header adds
            // columns; otherwise AddRowsFromDataObject tries the data as rows; failing that, the
            // remaining formats are tried in turn. Only the first matching format is used.
            Point ptLoc = gridControl.PointToClient(new Point(e.X, e.Y));
            VisualGridElement visualGridElement = gridControl.GetVisualGridElementAtPoint(ptLoc);
            Row destRow = GetDestinationRow(e);

            // ADD COLUMN
            if (destRow == null && visualGridElement is QuotelistColumnManagerCell
                  && e.Data.GetDataPresent(typeof(FieldMetaDataList)) && CanManualAddColumns
                  && !DragDropFromOwnGrid(e.Data as DataObject))
            {
                // This branch needs a drop on a header cell (so no row), manual column adding
                // allowed, and data not dragged from this panel's own grid. An empty list falls
                // through to the row handling below.
                FieldMetaDataList fieldMetaDataList = (FieldMetaDataList)e.Data.GetData(typeof(FieldMetaDataList));

                if (fieldMetaDataList.Count > 0)
                {
                    // Columns are inserted from the header's visible index upward, one per field
                    // in list order. A list of three dropped on the column at visible index 2
                    // lands at 2, 3 and 4.
                    int visibleIndex = (visualGridElement as QuotelistColumnManagerCell).ParentColumn.VisibleIndex;
                    foreach (FieldMetaData fieldMetaData in fieldMetaDataList)
                    {
                        AddColumn(fieldMetaData.Id, visibleIndex++);
                    }

                    return;
                }
            }

            // ADD ROW
            bool isRowsAdded = AddRowsFromDataObject(e.Data as DataObject, destRow);
            // Data that AddRowsFromDataObject did not take as rows is tried as a column or as
            // coded fields.
            if (!isRowsAdded)
            {
                if (e.Data.GetDataPresent(typeof(LayoutElement)))
                {
                    LayoutElement LE = e.Data.GetData(typeof(LayoutElement)) as LayoutElement;
                }
                else if (e.Data.GetDataPresent(typeof(FieldMetaDataList)))
                {
                    FieldMetaDataList fieldMetaDataList = (FieldMetaDataList)e.Data.GetData(typeof(FieldMetaDataList));
                    if (fieldMetaDataList.Count > 0)
                    {
                        // Only the first entry of the list is used here, unlike the header-cell
                        // branch above, which adds every entry.
                        FieldMetaData fieldMetaData = fieldMetaDataList[0];
                        AddColumnFromFieldMetaData(visualGridElement, fieldMetaData);
                    }
                }
                else if (e.Data.GetDataPresent(typeof(FieldMetaData)))
                {
                    FieldMetaData fieldMetaData = (FieldMetaData)e.Data.GetData(typeof(FieldMetaData));
                    AddColumnFromFieldMetaData(visualGridElement, fieldMetaData);
                }
                else if (e.Data.GetDataPresent(typeof(string)))
                {
                    FieldLists dataToDrop = new FieldLists();
                    string data = (string)e.Data.GetData(typeof(string));
                    // Plain text is read as codes separated by line breaks or semicolons; line
                    // breaks are first turned into semicolons so a single Split handles both.
                    data = data.Replace("\r\n", ";");
                    String[] codes = data.Split(';');

                    // Empty elements after the split are skipped, so text ending in a line break
                    // or ';' gives no empty code. For example "A\r\nB\r\n" becomes "A;B;" and
                    // splits to {"A","B",""}, and only A and B are looked up.
                    for (int i = 0; i < codes.Length; i++)
                    {
                        if (codes[i].Length == 0) continue;
                        // Each code is looked up in FieldServer.FieldCache with the second key
                        // "49", and the result is added as returned.
                        Field fld = FieldServer.FieldCache[codes[i], "49"];
                        dataToDrop.Add(fld);
                    }

                    // The fields are inserted at the target row's RowIndex. When the drop is not
                    // over an IQuotelistRow they go in at 0.
                    int destVisibleIndex = 0;
                    if (destRow != null && destRow is IQuotelistRow)
                    {
                        IQuotelistRow qpr = destRow as IQuotelistRow;
                        destVisibleIndex = qpr.RowIndex;
                    }

                    AddFromFieldList(dataToDrop, destVisibleIndex);
                }
            }
        }

        private void AddColumnFromFieldMetaData(VisualGridElement gridElement, FieldMetaData fieldMetaData)
        {
            // The new column takes the visible index of the header or value cell under the drop,
            // landing in that column's place. Any other element adds nothing.
            if (gridElement is Xceed.Grid.ColumnManagerCell)
            {
                int visibleIndex = (gridElement as Xceed.Grid.ColumnManagerCell).ParentColumn.VisibleIndex;
                AddColumn(fieldMetaData.Id, visibleIndex);
            }
            else if (gridElement is QuotelistValueCell)
            {
                int visibleIndex = (gridElement as QuotelistValueCell).ParentColumn.VisibleIndex;
                AddColumn(fieldMetaData.Id, visibleIndex);
            }
        }

        protected virtual void GridDragEnter(DragEventArgs e)
        {
            // Sets the effect of a drag entering the grid. A disabled panel and unsupported data
            // get None. A FieldLists object counts only when it holds at least one instrument.
            if( !canDragDrop)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (e.Data.GetDataPresent(typeof(FieldMetaData))
                || e.Data.GetDataPresent(typeof(Field))
                || (e.Data.GetDataPresent(typeof(FieldLists)) && (e.Data.GetData(typeof(FieldLists)) as FieldLists).Instruments.Length > 0)
                || e.Data.GetDataPresent(typeof(LayoutElement))
                || e.Data.GetDataPresent(typeof(IQuotelistRow))
                || e.Data.GetDataPresent(typeof(List<Row>))
                || e.Data.GetDataPresent(typeof(string)))
            {
                // Supported data defaults to Copy. Rows (a single IQuotelistRow or a List<Row>)
                // get Move when they come from this same grid, which is judged by comparing the
                // hash code of the source row's GridControl with that of this panel's GridControl.
                bool isInSameGrid = false;

                if (e.Data.GetDataPresent(typeof(IQuotelistRow)))
                {
                    isInSameGrid = ((e.Data.GetData(typeof(IQuotelistRow)) as Row).GridControl).GetHashCode().Equals(GridControl.GetHashCode());
                }
                else if (e.Data.GetDataPresent(typeof(List<Row>)))
                {
                    // For a list only the first row is checked. The drag started in
                    // quoteGrid_GridMouseMove always carries at least one row.
                    isInSameGrid = ((e.Data.GetData(typeof(List<Row>)) as List<Row>)[0].GridControl).GetHashCode().Equals(GridControl.GetHashCode());
                }
                else if (e.Data.GetDataPresent(typeof(string)))
                {
                    // Text always counts as coming from outside, so it is copied.
                    isInSameGrid = false;
                }

                if (isInSameGrid)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void quoteGrid_GridMouseMove(MouseEventArgs e)
        {
            // Serves both drag start and tooltips, and the header grid routes its moves here too.
            // Any exception is logged at info level and swallowed, so a failing move never
            // propagates to the grid.
            try
            {
                // GridMouseDown clears m_mouseLocation for a press on a column header, and
                // GridMouseUp clears it on other releases, so neither case starts a row drag.
                if (m_mouseLocation != Point.Empty && MouseButtons == MouseButtons.Left)
                {
                    // Both axes must move more than 3 pixels from the press point. From (100,100),
                    // a move to (104,104) starts a drag, but (110,102) does not, because Y moved
                    // only 2.
                    if (Math.Abs(m_mouseLocation.X - e.X) > 3 && Math.Abs(m_mouseLocation.Y - e.Y) > 3)
                    {
                        DataObject dataObject = new DataObject();
                        List<Row> rows = new List<Row>();
                        foreach (Row row in gridControl.SelectedRows)
                        {
                            rows.Add(row);
                        }
                        // With no selected rows no drag starts. Otherwise the data carries the
                        // rows as List<Row> plus whatever FillDataObject adds, and is offered as
                        // Move or Copy.
                        if (rows.Count > 0)
                        {
                            dataObject.SetData(typeof(List<Row>), rows);
                            FillDataObject(dataObject);

                            DoDragDrop(dataObject, DragDropEffects.Move | DragDropEffects.Copy);
                        }
                    }
                }

                VisualGridElement visualGridElement = gridControl.GetVisualGridElementAtPoint(e.Location);

                // Tooltip handling runs on every move, dragging or not, whenever a tooltip object
                // exists. CreateGdiGraphics is called first each time.
                if (toolTip != null)
                {
                    CreateGdiGraphics();

                    if (visualGridElement is QuotelistValueCell)
                    {
                        QuotelistValueCell cell = (QuotelistValueCell)visualGridElement;
                        QuotelistValueRow row = (QuotelistValueRow)cell.ParentRow;
                        // A value row whose instrument is unavailable gets a row tooltip at the
                        // mouse location instead of a cell tooltip. Text rows get their own
                        // tooltip, and any other element clears it.
                        if (row != null && !row.InstrumentAvailable)
                        {
                            row.Location = e.Location;
                            toolTip.SetCell(row);
                        }
                        else
                        {
                            toolTip.SetCell(cell);
                        }
                    }
                    else if( visualGridElement is QuotelistTextRow)
                    {
                        toolTip.SetCell(visualGridElement as QuotelistTextRow);
                    }
                    else
                    {
                        toolTip.Cell = null;
                    }
                }
            }
            catch(Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        #endregion DRAG DROP

        void gridControl_UserDragged(object sender, UserDraggedEventArgs eventArgs)
        {
            // Forwards the grid's UserDragged event to the panel's subscribers, with the panel as
            // the sender.
            if (UserDragged != null)
                UserDragged(this, eventArgs);
        }
        #region MOUSE EVENTS

        /// <summary>
        /// Header-grid presses and releases use the shared handlers with headerGrid passed in, so
        /// hit-testing runs against that grid.
        /// </summary>
        private void headerGrid_GridMouseDown(MouseEventArgs e) { GridMouseDown(e, headerGrid); }

        private void headerGrid_GridMouseUp(MouseEventArgs e) { GridMouseUp(e, headerGrid); }

        private void headerGrid_GridMouseMove(MouseEventArgs e) { quoteGrid_GridMouseMove(e); }

        private void quoteGrid_GridMouseDown(MouseEventArgs e) { GridMouseDown(e, gridControl); }

        private void GridMouseDown(MouseEventArgs e, QuoteGrid grid)
        {
            // The press point is stored twice. m_mouseLocation is the drag origin and may be
            // cleared, while m_mouseDownLocation stays so GridMouseUp can tell a click (same
            // point) from a movement. Any queued row move is discarded on every press.
            m_mouseLocation = new Point(e.X, e.Y);
            m_mouseDownLocation = new Point(e.X, e.Y);
            rowsToMoveList.Clear();

            if (e.Button == MouseButtons.Right)
            {
                // A right press on a column header remembers the matching main-grid column in
                // selectedColumn, looked up by field name. This works because the header grid's
                // columns share their field names.
                VisualGridElement visualGridElement = grid.GetVisualGridElementAtPoint(e.Location);

                if (visualGridElement is ColumnManagerCell)
                {
                    ColumnManagerCell columnManagerCell = visualGridElement as ColumnManagerCell;
                    selectedColumn = gridControl.Columns[columnManagerCell.FieldName] as QuoteListColumn;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Column widths are saved on every left press, before any resize that may follow.
                SaveColumnWidths();

                VisualGridElement visualGridElement = grid.GetVisualGridElementAtPoint(e.Location);
                lastGridElementOnLeftMouseDown = visualGridElement;
                if (visualGridElement is ColumnManagerCell)
                {
                    // A left press on a header clears the drag origin, so moving with the button
                    // held starts no row drag.
                    m_mouseLocation = Point.Empty;
                }

            }
            // The tooltip is closed on every press, whatever button was used.
            CloseToolTip();
        }

        private void quoteGrid_GridMouseUp(MouseEventArgs e) { GridMouseUp(e, gridControl); }

        private void GridMouseUp(MouseEventArgs e, QuoteGrid grid)
        {
            // mouseupCell is reset first, so it is null unless the release lands on a value cell.
            mouseupCell = null;
            if (grid == null) return;
            VisualGridElement gridElement = grid.GetVisualGridElementAtPoint(e.Location);

            if (gridElement is ValueCell)
            {
                mouseupCell = gridElement as ValueCell;
            }

            if (e.Button == MouseButtons.Right)
            {
                if (gridElement is ColumnManagerCell)
                {
                    ColumnManagerCell columnManagerCell = gridElement as ColumnManagerCell;
                    selectedColumn = gridControl.Columns[columnManagerCell.FieldName] as QuoteListColumn;
                }
                else
                {
                    // A right click on a cell shown by VrLogoCellViewer or PdfCellViewer clears
                    // selection on the main grid's header rows and then selects that cell's row,
                    // provided the grid allows selection.
                    if ((gridElement is ValueCell)
                        && (gridElement as Cell).CellViewerManager is VrLogoCellViewer)
                    {
                        gridControl.SuspendLayout();
                        foreach (Row row in gridControl.HeaderRows)
                        {
                            row.IsSelected = false;
                        }
                        gridControl.ResumeLayout();
                        (gridElement as Cell).ParentRow.IsSelected = gridControl.CanBeSelected;
                    }
                    else if ((gridElement is ValueCell) && (gridElement as Cell).CellViewerManager is PdfCellViewer)
                    {
                        headerGrid.SuspendLayout();
                        foreach (Row row in gridControl.HeaderRows)
                        {
                            row.IsSelected = false;
                        }
                        headerGrid.ResumeLayout();
                        (gridElement as Cell).ParentRow.IsSelected = gridControl.CanBeSelected;
                    }
                }

                OnMouseUp(e);//Show Ctx Menu
            }
            else
            {
                // The field editor is considered only for a left click on a column header whose
                // release point equals its press point. The grid must allow the editor, and
                // IsParentDZIndexList must be false.
                if (e.Button == MouseButtons.Left && gridElement is ColumnManagerCell && gridControl.CanShowFieldEditor
                    && !IsParentDZIndexList && m_mouseDownLocation == e.Location)
                {
                    ColumnManagerCell cmc = gridElement as ColumnManagerCell;

                    // For a sortable column the click must be at least 25 pixels left of the
                    // header's right edge. On a 100-wide header, a click 30 px from the right
                    // opens the editor but one 10 px from the right does not. Unsortable columns
                    // open it anywhere, provided the main-grid column allows it.
                    if ((!cmc.ParentColumn.CanBeSorted || gridElement.Bounds.Right - e.Location.X >= 25) && (gridControl.Columns[cmc.ParentColumn.Index] as QuoteListColumn).CanShowFieldEditor)
                    {
                        ShowFieldCellEditor(gridElement);
                    }
                    // Returning here skips both closing the tooltip and moving rows.
                    return;
                }
                else
                {
                    // Any other release ends a possible drag by clearing its origin.
                    m_mouseLocation = Point.Empty;

                    if (rowsToMoveList.Count > 0)
                    {
                        // Queued rows move to the row under the cursor, meaning a cell's parent
                        // row or the row itself, or with a null target when neither is there.
                        Row posRow = null;
                        if (gridElement is Cell)
                        {
                            posRow = (gridElement as Cell).ParentRow;
                        }
                        else if (gridElement is Row)
                        {
                            posRow = gridElement as Row;
                        }
                        MoveSelectedRows(rowsToMoveList, posRow);
                    }
                    CloseToolTip();
                }
            }
        }

        #endregion MOUSE EVENTS
    }
}
