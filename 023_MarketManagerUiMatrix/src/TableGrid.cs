/*
 * Implements a table control that a parent container hosts and draws: header rows and header
 * columns sit in front of value rows and value columns, and the two are kept in separate row and
 * column collections. Mouse and key handlers form a small state machine in currentEvent: a press
 * arms a gesture, a move past a 3-pixel threshold turns it into a column move or a drag-drop, and
 * the release finishes a resize, move, sort or rubber-band selection. Painting is deferred.
 * SuspendPaint and ResumePaint nest through canPaintCounter, single cells are queued in
 * updateCells, and a 50 ms timer either repaints the whole control or hands the queued cells to
 * the parent container. Adding or deleting rows and columns creates or disposes their cells,
 * raises before-remove and after-add events, recomputes the visible range and reports the new
 * table size. Selected content can be exported to a DataObject for drag-drop and to report grid
 * objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using MarketManager.Data.Fields;
using MarketManager.Data.DataExchange;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.Comparer;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Matrix.BaseComponents;
using Base = MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.ColumnAndRowAppearance;
using Raldator.Gdi;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Grid control whose cells are reached through row and column objects. Most public changes
    /// follow one pattern: suspend painting, change the collections, call InitVisibleRange and
    /// SetNewSize, raise events, then resume painting. Resuming repaints the whole control once the
    /// outermost suspension ends.
    /// </summary>
    public class TableGrid : TableManager, IReportControl, ITableControl, IBufferedGraphicsControl, IFillDataObjectControl, IIgnoreApplyAppearance, IPainterConsumer
    {
        /// <summary>
        /// Holds both the header columns and the value columns; the Columns and HeaderColumns
        /// properties read from it, and it takes part in hit testing, autosizing and border
        /// settings.
        /// </summary>
        private ColumnCollection columnCollection;
        /// <summary>
        /// Holds both the header rows and the value rows; the Rows and HeaderRows properties read
        /// from it.
        /// </summary>
        private RowCollection rowCollection;
        /// <summary>
        /// The cell where the first header row meets the first header column. AddHeaderRow and
        /// AddHeaderColumn refresh it whenever both exist, and GetHeaderCell(-1, -1) returns it.
        /// </summary>
        private HeaderManagerCell cornerCell;

        /// <summary>
        /// Scroll offset counted in visible value rows and columns. InitVisibleRange uses it to
        /// pick the first value row and column to lay out, and the Offset setter clamps it to zero
        /// or more.
        /// </summary>
        private CellIndex offset;
        /// <summary>
        /// Pixel form of offset, rebuilt by InitOffsetPoint from the heights and splits of the rows
        /// and columns scrolled past. It is passed to the collections so they can shift their
        /// elements.
        /// </summary>
        private Point offsetPoint;

        /// <summary>
        /// Drag threshold in pixels, despite the name. A press on a header, row or cell only
        /// becomes a move or drag-drop once the pointer has moved more than 3 pixels from the press
        /// point on either axis.
        /// </summary>
        private const int pointsForColumnWidthChange = 3;
        /// <summary>
        /// Lower bound for a column width set by dragging a header edge, so a column dragged past
        /// its own left edge stays 7 pixels wide instead of vanishing.
        /// </summary>
        private const int minColumnWidth = 7;
        
        private const bool debug = false;

        /// <summary>
        /// Area touched by the column-move feedback. PaintMoveColumn repaints it to erase the
        /// previous marker and then grows it to cover the new one, so every pointer move clears
        /// exactly what it drew before.
        /// </summary>
        private GdiRectangle tempRect;
        /// <summary>
        /// Tick interval in milliseconds for updateTimer, which decides how long queued cell
        /// repaints can wait before they reach the screen.
        /// </summary>
        private const int updateInterval = 50;

        /// <summary>
        /// Last appearance given to ApplyAppearance.
        /// </summary>
        private IAppearance appearance;

        #region EventHandler declaration

        public delegate void OnTableSizeChangedHandler(Size size);
        public delegate void OnSelectedCellChangedHandler(MatrixCell cell);
        public delegate void OnSelectedCellBeforeChangingHandler(Matrix.BaseComponents.ValueCell cell);
        public delegate void OnCellClickHandler(List<MatrixCell> selectedCells, MouseEventArgs e);

        /// <summary>
        /// Raised with GetTableSize by SetNewSize, AutoSizeColumns, _AutoSizeColumns and
        /// CheckTableSize, so listeners can resize scroll areas to fit the table.
        /// </summary>
        public event OnTableSizeChangedHandler OnTableSizeChanged;
        /// <summary>
        /// Raised by the CurrentCell setter after the current cell has changed, and only when the
        /// new cell is not null.
        /// </summary>
        public event OnSelectedCellChangedHandler OnSelectedCellChanged;
        /// <summary>
        /// Raised with the outgoing cell when CurrentCell changes. DoMouseUp also raises it when a
        /// release falls outside an existing rectangle selection.
        /// </summary>
        public event OnSelectedCellBeforeChangingHandler OnSelectedCellBeforeChanging;
        /// <summary>
        /// Raised with the live selectedCells list on a left double-click and at the end of each
        /// mouse release that gets past the early returns in DoMouseUp.
        /// </summary>
        public event OnCellClickHandler OnCellClick;

        public delegate void PaintControlHandler(GdiGraphics graphics);
        public delegate void PaintTableCellDel(MatrixCell cell, GdiGraphics graphics);
        public delegate void AfterPaintCellsHandler(GdiGraphics graphics, object cells);

        /// <summary>
        /// Raised at the end of PaintWholeControl, after cells and border lines, while painting is
        /// still counted as in progress, so listeners can draw on top before the single flush.
        /// </summary>
        public event PaintControlHandler OnPaintControl;
        /// <summary>
        /// Raised after each batch of cells painted by PaintCellsInternal. The cells argument is
        /// typed object because two overloads pass either a List&lt;MatrixCell&gt; or a
        /// List&lt;ValueCell&gt;.
        /// </summary>
        public event AfterPaintCellsHandler OnAfterPaintCells;

        public delegate void BeforeColumnSortDirectionChangedHandler(BaseComponents.Column column, SortDirection oldSortDirection);
        public delegate void ColumnSortDirectionChangedHandler(BaseComponents.Column column, SortDirection newSortDirection);
        public delegate void AddTableElementsHandler(AddRemoveTableElementsHelper addRemoveTableElementsHelper);
        public delegate void RemoveTableElementsHandler(AddRemoveTableElementsHelper addRemoveTableElementsHelper);
        public delegate void DoubleClickInTextRowHandler(BaseComponents.TextCell textCell);
        public delegate void BeforeColumnFieldIdChangedHandler(BaseComponents.Column column, string oldFieldId);
        public delegate void AfterColumnFieldIdChangedHandler(BaseComponents.Column column, string newFieldId);

        /// <summary>
        /// Raised from the column property handler before a column's sort direction changes, after
        /// the other sortable columns have been reset to no sort.
        /// </summary>
        public event BeforeColumnSortDirectionChangedHandler OnBeforeSortDirectionChanged;
        /// <summary>
        /// Raised when a column's sort direction has changed, except for the resets made while
        /// another column takes over sorting.
        /// </summary>
        public event ColumnSortDirectionChangedHandler OnSortDirectionChanged;

        /// <summary>
        /// Raised after rows or columns are added. The constructor subscribes the virtual
        /// HandleAfterElementsAddToMatrix, so a subclass sees every add without subscribing itself.
        /// </summary>
        public event AddTableElementsHandler HandleAfterElementsAdd;
        /// <summary>
        /// Raised before rows or columns are removed, while their cells still exist. DeleteColumns
        /// raises it once for the whole batch and stops the per-column raises.
        /// </summary>
        public event RemoveTableElementsHandler HandleBeforeElementsRemove;
        /// <summary>
        /// Raised on a left double-click in a text row, with that row's single spanning text cell.
        /// </summary>
        public event DoubleClickInTextRowHandler OnDoubleClickInTextRow;
        /// <summary>
        /// Relayed from a column's BeforeFieldIdChanged property event with the field id it still
        /// has.
        /// </summary>
        public event BeforeColumnFieldIdChangedHandler OnBeforeColumnFieldIdChanged;
        /// <summary>
        /// Relayed from a column's AfterFieldIdChanged property event with the new field id.
        /// </summary>
        public event AfterColumnFieldIdChangedHandler OnAfterColumnFieldIdChanged;

        #endregion


        /// <summary>
        /// When true, the right mouse button clears and builds a selection the same way the left
        /// one does.
        /// </summary>
        private bool rightClickSelection = false;
        /// <summary>
        /// Default cell size. New rows take its height and new columns its width, and GetTableSize
        /// and GetLastVisiblePoint fall back to it when a table has no rows or columns.
        /// </summary>
        private Size cellSize = new Size(50, 20);

		#region variables for mouseproperties
		// contains the mouse location
		protected Point m_mouseLocation = Point.Empty;
		// contains the location of the mouse down event
        protected Point m_mouseDownLocation = Point.Empty;
		#endregion

        /// <summary>
        /// Frame around the current rectangle selection, built in DoMouseUp from the first and last
        /// selected cells. While it is non-empty, a later release doesn't rebuild the selection.
        /// Most structural changes clear it through SetSelectedFrameToEmpty.
        /// </summary>
        private Rectangle selectionRect = Rectangle.Empty;

        /// <summary>
        /// Allows the dashed rubber-band frame while dragging. DoMouseDown sets it only for plain
        /// selection presses and clears it for resize and column-move gestures, and every release
        /// clears it.
        /// </summary>
        private bool canDrawReversibleFrame = true;

        /// <summary>
        /// Backing field for CanDragDrop.
        /// </summary>
        private bool canDragDrop = false;

        /// <summary>
        /// Plain paint flag kept beside the counter. SuspendPaint clears it, the outermost
        /// ResumePaint sets it, ApplyAppearance toggles it directly, and ClearSelectedRows checks
        /// it before touching row flags.
        /// </summary>
        protected bool canPaint = true;
        /// <summary>
        /// Nesting depth of paint suspension. Painting entry points return or skip flushing while
        /// it is above zero, and painting methods raise it themselves so the per-cell flushes
        /// inside give way to one flush of the whole control.
        /// </summary>
        protected int canPaintCounter = 0;

        /// <summary>
        /// Table or Matrix layout. The ColumnWidthType setter also switches selectedType and column
        /// autosize behaviour to match.
        /// </summary>
        private ColumnWidthType columnWidthType = ColumnWidthType.Table;

        /// <summary>
        /// Cells currently selected, in the order they were added. Selection helpers keep each
        /// cell's IsSelected style property in step with this list.
        /// </summary>
        private List<MatrixCell> selectedCells = new List<MatrixCell>();
        /// <summary>
        /// Cell that last received a press. It owns the open cell editor and is the source of the
        /// selected-cell events.
        /// </summary>
        private Matrix.BaseComponents.ValueCell currentCell = null;
        /// <summary>
        /// Rows selected while in Rows mode. InitDataObject and GetSelectedObjects sort it with
        /// header rows first.
        /// </summary>
        private List<Matrix.BaseComponents.Row> selectedRows = new List<Matrix.BaseComponents.Row>();
        /// <summary>
        /// Anchor for Shift selection. DoKeyDown copies the last press location here while Shift is
        /// down, and DoKeyUp clears it when Shift is released.
        /// </summary>
        private Point mLocationForShift = Point.Empty;
        /// <summary>
        /// Current mouse gesture. DoMouseDown arms a Before state, DoMouseMove promotes it once the
        /// threshold is passed, and DoMouseUp completes it and returns it to None.
        /// </summary>
        private MatrixEvents currentEvent = MatrixEvents.None;
        /// <summary>
        /// When true, a border is painted; PaintHollowRectangle then leaves one pixel after the
        /// last cell for the border line.
        /// </summary>
        private bool paintBorder = true;
        /// <summary>
        /// How clicks select: whole rows, single cells, or a rectangle built from a rubber-band
        /// drag on release.
        /// </summary>
        private SelectedType selectedType = SelectedType.Cells;
        /// <summary>
        /// Queue of cells waiting for repaint, used as a set with null values. Each access locks on
        /// the dictionary, duplicates are ignored, and UpdateControl empties it on a timer tick.
        /// </summary>
        private Dictionary<MatrixCell, object> updateCells = new Dictionary<MatrixCell, object>();
        /// <summary>
        /// WinForms timer that calls UpdateControl every updateInterval; its ticks run on the UI
        /// thread.
        /// </summary>
        private Timer updateTimer = new Timer();
        /// <summary>
        /// Area waiting for a repaint. The next tick consumes it when its width or height is not
        /// zero, then resets it to an empty rectangle.
        /// </summary>
        private Rectangle paintRectangle = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// When set, the next tick repaints the whole control and drops the queued cells and the
        /// pending area, since a full repaint covers them. SizeChanged sets it.
        /// </summary>
        internal bool scrolled = false;
        /// <summary>
        /// Turned off while DeleteColumns runs, so the per-column add and remove events give way to
        /// the single batch event.
        /// </summary>
        private bool canSendAddRemoveEvents = true;

        #region selectable Options

        private bool canSortColumns = true;

        private bool canAutoSizeColumns = true;
        private bool canAutoSizeRows = true;

        /// <summary>
        /// Allows the resize cursor over header edges, and with it the width drag that starts when
        /// the cursor is shown.
        /// </summary>
        public bool CanColumnWidthManuallChange = true;
        /// <summary>
        /// When false, presses only build a data object and releases skip all selection work;
        /// SetPropertiesForOnlyDisplayTable clears it.
        /// </summary>
        public bool CanMarkSelectedElement = true;
        /// <summary>
        /// Allows arming a column move by pressing a value column's header.
        /// </summary>
        public bool CanMoveColumns = true;
        public bool CanMoveRows = true;
        /// <summary>
        /// Allows the drag-drop of selected cells; when false, a drag that passes the threshold
        /// simply ends the gesture.
        /// </summary>
        public bool CanMove = true;
        /// <summary>
        /// Set to true whenever a row or cell drag-drop starts.
        /// </summary>
        public bool IsElementMove = false;

        #endregion

        public Infragistics.Win.UltraWinToolTip.UltraToolTipInfo UltraToolTipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();

        /// <summary>
        /// One-shot request to fill the background on the next PaintWholeControl(graphics, rect),
        /// which resets it afterwards. SizeChanged and splits or a non-zero location set it.
        /// </summary>
        private bool paintBackground = true;

        #region MinRowHeights optimized/normal
        /// <summary>
        /// Lower bound for row height when rows use the compact height; MinRowHeight chooses
        /// between this and the normal bound.
        /// </summary>
        private int minRowHeightOptimized = 14;
        /// <summary>
        /// Lower bound for row height in normal mode; InitMinRowHeight replaces both bounds.
        /// </summary>
        private int minRowHeightNormal = 20;
        #endregion

        /// <summary>
        /// Backing field for IsDisplayed, whose setter pairs each change with a SuspendPaint or a
        /// ResumePaint.
        /// </summary>
        private bool isDisplayed = true;
        /// <summary>
        /// Re-entrance guard used while one column's sort change resets every other column, so
        /// those resets raise no sort events.
        /// </summary>
        private bool resetColumnSort = false;

        /// <summary>
        /// Backing field for UseBufferedGdiGraphics.
        /// </summary>
        private bool useBufferedGdiGraphics = true;

        public TableGrid(Point location, Size size)
            : base(location, size)
        {
            // Paint stays suspended while the collections and handlers are set up; the matching
            // ResumePaint below brings the counter back to zero.
            SuspendPaint();
            offset = new CellIndex(0, 0);
            columnCollection = new ColumnCollection(this);
            rowCollection = new RowCollection(this);
            RowHeightOptimized = false;
            // No parent exists yet, so GetVisibleRectangle is empty and the header rows and
            // columns get a zero-sized range here.
            InitVisibleRange();
            // Event-Handler registrieren
            Columns.OnPositionChanging += new BaseTableElementCollection<Column>.PositionChangingHandler(OnColumnPositionChanging);
            // Wires the virtual add and remove hooks to the public events, so subclasses are told
            // about every batch even with no outside subscriber.
            HandleAfterElementsAdd += new AddTableElementsHandler(HandleAfterElementsAddToMatrix);
            HandleBeforeElementsRemove += new RemoveTableElementsHandler(HandleBeforeElementsRemoveToMatrix);

            // Counter returns to zero here. The whole-control repaint this requests does nothing
            // while no parent container is set.
            ResumePaint();

            // Starts the deferred-paint loop: every 50 ms UpdateControl repaints whatever has been
            // queued since the last tick.
            updateTimer.Interval = updateInterval;
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            updateTimer.Start();

            // The BorderType setter also pushes the matching single-line border flags into both
            // collections.
            BorderType = BorderType.AllLines;
            // Places header columns at Location.X and header rows at Location.Y, with the value
            // collections starting right after them.
            LocationChanged();
            // An empty size would only give an empty visible range, so SizeChanged runs only when
            // there is something to lay out.
            if (!Size.IsEmpty)
            {
                SizeChanged();
            }

            // Table mode also switches to row selection and makes value columns start at position
            // 0.
            ColumnWidthType = MarketManager.Ui.Matrix.ColumnWidthType.Table;
        }

        /// <summary>
        /// Creates an empty grid at the origin; with its empty size the constructor above skips
        /// SizeChanged.
        /// </summary>
        public TableGrid()
            : this(new Point(0, 0), new Size(0, 0))
        {
        }

        /// <summary>
        /// The painter collection is assigned after the main constructor; its setter registers this
        /// grid as a painter consumer.
        /// </summary>
        public TableGrid(Painters painterCollection, Point location, Size size)
            : this(location, size)
        {
            PainterCollection = painterCollection;
        }

        /// <summary>
        /// Empty hook raised before rows or columns are removed; override it to react while their
        /// cells still exist.
        /// </summary>
        protected virtual void HandleBeforeElementsRemoveToMatrix(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
        {
        }

        /// <summary>
        /// Empty hook raised after rows or columns are added; override it to react to new elements.
        /// </summary>
        protected virtual void HandleAfterElementsAddToMatrix(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
        {
        }

        /// <summary>
        /// Clears the parent's cell tooltip when the grid loses focus.
        /// </summary>
        public void DoLeave(EventArgs e)
        {
            ParentContainer.CellToolTip.ResetCell();
        }

        /// <summary>
        /// Clears the parent's cell tooltip when the pointer leaves, so no stale tooltip stays
        /// behind.
        /// </summary>
        public void DoMouseLeave(object sender, EventArgs e)
        {
            ParentContainer.CellToolTip.ResetCell();
        }

        /// <summary>
        /// Each tick drives one round of deferred painting.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            UpdateControl();
        }

        /// <summary>
        /// Runs on every timer tick. A pending full repaint wins over everything else. Otherwise a
        /// pending area is painted first, then the queued cells that are actually on screen. While
        /// painting is suspended, or the grid has no value columns, the queue is left for a later
        /// tick.
        /// </summary>
        private void UpdateControl()
        {
            // A hidden grid keeps its queue and pending area until it is shown again.
            if (!Visible) return;
            if (scrolled)
            {
                // Full repaint after a resize or scroll; queued cells are dropped because they are
                // already covered.
                PaintWholeControl();
                scrolled = false;
                PaintRectangle = new Rectangle(0, 0, 0, 0);
                updateCells.Clear();
            }
            else
            {
                // A pending area counts when either its width or its height is not zero.
                if (paintRectangle.Width != 0 || paintRectangle.Height != 0)
                {
                    PaintWholeControl(paintRectangle);
                    PaintRectangle = new Rectangle(0, 0, 0, 0);
                }
                // While suspended, the queued cells stay put and are painted on the first tick
                // after ResumePaint.
                if (canPaintCounter > 0) return;
                if (Columns.Count == 0)
                {
                    return;
                }
                // Same lock that PaintCell and PaintCells take when they queue cells.
                lock (updateCells)
                {
                    List<MatrixCell> matrixCells = new List<MatrixCell>();
                    foreach (MatrixCell cell in updateCells.Keys)
                    {
                        // Cells without a column belong to no layout position and are skipped.
                        if (cell is BaseComponents.ValueCell && ((BaseComponents.ValueCell)cell).Column == null)
                        {
                            // Dummy ValueCell which has no column...
                        }
                        else if (cell is HeaderManagerCell)
                        {
                            // Header cells are painted without any visibility check.
                            matrixCells.Add(cell);
                        }
                        else if (cell is BaseComponents.ValueCell && Columns.IsDisplayed(((BaseComponents.ValueCell)cell).Column) && Rows.IsDisplayed(((BaseComponents.ValueCell)cell).Row))
                        {
                            matrixCells.Add(cell);
                        }
                        else if (cell is BaseComponents.TextCell && Rows.IsDisplayed(((BaseComponents.TextCell)cell).Row))
                        {
                            matrixCells.Add(cell);
                        }
                        else if (cell is SpacerCell && Rows.IsDisplayed(((SpacerCell)cell).Row))
                        {
                            matrixCells.Add(cell);
                        }
                    }
                    // Only the cells still displayed in their row, and for value cells also in
                    // their column, reach the parent container.
                    if (matrixCells.Count > 0 && ParentContainer != null)
                    {
                        ParentContainer.PaintCellsInternal(this, matrixCells);
                    }
                    // Cleared even for cells filtered out, so off-screen cells are not retried on
                    // later ticks.
                    updateCells.Clear();
                }
            }
        }

        /// <summary>
        /// Releasing a key without Shift held drops the range anchor.
        /// </summary>
        public void DoKeyUp(KeyEventArgs e)
        {
            if (!e.Shift)
            {
                mLocationForShift = Point.Empty;
            }
        }

        /// <summary>
        /// Pressing Shift fixes the last press location as the anchor that the next click will
        /// extend from.
        /// </summary>
        public void DoKeyDown(KeyEventArgs e)
        {
            if (e.Shift)
            {
                mLocationForShift = m_mouseDownLocation;
            }
        }

        /// <summary>
        /// On focus, copies the whole control from the back buffer to the screen, unless painting
        /// is suspended.
        /// </summary>
        public void DoGotFocus(EventArgs e, GdiGraphics gdiGraphics)
        {
            Flush(gdiGraphics);
        }

        /// <summary>
        /// Handles a press. It switches the current cell and its editor, then either arms a header
        /// gesture (width drag, column move or sort click) or updates the selection according to
        /// selectedType. It finally records the press location, keeping the old one when Shift
        /// extends a range.
        /// </summary>
        public void DoMouseDown(MouseEventArgs e, GdiGraphics gdiGraphics)
        {
            // A grid with neither rows nor columns ignores presses.
            if (Rows.Count == 0 && Columns.Count == 0) return;
            // The editor of the previous current cell is closed before the current cell switches.
            CloseCellEditor();

            // A change here raises OnSelectedCellBeforeChanging and OnSelectedCellChanged; a press
            // in empty space sets null.
            CurrentCell = GetCellForPoint(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Only the left button opens an editor; for a complex cell, the child cell under
                // the pointer gets it.
                OpenCellEditor(e.Location);
            }

            if (currentCell is HeaderManagerCell)
            {
                // DoMouseMove shows the VSplit cursor only near a header's left or right edge, so
                // this press starts a width gesture.
                if (ParentContainer.Cursor == Cursors.VSplit)
                {
                    #region Table-Mode resizeable Columns
                    // The pointer was near the header's left edge, so the column to the left is
                    // the one to resize. Example: header spanning 100 to 200, press at 101: 197 >
                    // 101, so the cell at x 97, the left neighbour, becomes current.
                    if (((HeaderManagerCell)currentCell).ColumnTo.Right - 3 > e.Location.X)
                    {
                        CurrentCell = GetCellForPoint(new Point(e.X - 3 - 1, e.Y));
                    }
                    // A double-click on an edge fits the column width to its content and arms
                    // nothing.
                    if (e.Clicks == 2 && e.Button == MouseButtons.Left && canAutoSizeColumns)
                    {
                        AutoSizeColumn(currentCell.Column, true);
                        currentEvent = MatrixEvents.None;
                    }
                    else
                    {
                        // Arms a width drag; DoMouseUp applies the horizontal distance travelled
                        // to the column.
                        currentEvent = MatrixEvents.ColumnWidthChangeEvent;
                    }
                    m_mouseDownLocation = new Point(e.X, e.Y);
                    // No rubber-band frame during a width drag.
                    canDrawReversibleFrame = false;
                    #endregion

                    // The selection logic below is skipped for edge presses.
                    return;
                }
                else if (CanMoveColumns && Columns.Contains(currentCell.Column))
                {
                    // Arms a possible column move: after the drag threshold DoMouseMove turns it
                    // into a move, and a release before that sorts instead.
                    currentEvent = MatrixEvents.BeforeColumnMoveEvent;
                    // Starting area for the move feedback, so the first PaintMoveColumn erases
                    // around the pressed header.
                    tempRect = currentCell.RelativeRectangle;
                    m_mouseDownLocation = new Point(e.X, e.Y);
                    canDrawReversibleFrame = false;
                }
            }

            // Display-only tables skip selection. The data object is still built, which also
            // records it as this grid's last data object.
            if (!CanMarkSelectedElement)
            {
                DataObject dataObject = new DataObject();
                InitDataObject(dataObject);
                return;
            }
            // A plain press on a cell, with the left button or any button when RightClickSelection
            // is on, starts a new selection; Shift or Ctrl keep the old one so it can be extended
            // or toggled.
            if (!IsKeyPressed(Keys.Shift) && !IsKeyPressed(Keys.Control) && ((RightClickSelection || e.Button == MouseButtons.Left) && CurrentCell != null))
            {
                ClearSelectedRows();
                ClearSelectedCells();
            }
            // A double-click with a listener selects exactly the clicked cell and reports it at
            // once.
            if (e.Clicks == 2 && e.Button == MouseButtons.Left && OnCellClick != null)
            {
                ClearSelectedCells();
                if (currentCell != null)
                {
                    AddSelectedCell(currentCell);
                    OnCellClick(selectedCells, e);
                    // Double-clicking a text row also raises OnDoubleClickInTextRow and ends the
                    // gesture without any row or cell selection.
                    if (currentCell != null && (currentCell.Row.RowType == RowType.TextRow))
                    {
                        if (OnDoubleClickInTextRow != null)
                        {
                            OnDoubleClickInTextRow(GetTextCell(currentCell.Row.Index));
                        }
                        currentEvent = MatrixEvents.None;
                        return;
                    }
                }
            }

            // Selection only runs when no header gesture was armed above, so pressing a header
            // leaves the selection unchanged.
            if (currentEvent == MatrixEvents.None)
            {
                switch (selectedType)
                {
                    case SelectedType.Rows:
                        // A right-click in Rows mode keeps the selected rows and rebuilds
                        // selectedCells from them across every column, so a context action sees
                        // full rows.
                        if (e.Button == MouseButtons.Right && !RightClickSelection)
                        {
                            InitSelectedCells(selectedRows, Columns.GetAllColumns());
                        }
                        else
                        {
                            // Header rows are searched only when no value row is hit.
                            Matrix.BaseComponents.Row row = GetRowForPoint(e.Location);
                            List<Matrix.BaseComponents.Row> clickedRows = new List<Matrix.BaseComponents.Row>();
                            if (row != null)
                            {
                                // Shift selects every row between the anchor row and the clicked
                                // row, both included. Example: anchor on row 7, click on row 3,
                                // giving rows 3 to 7.
                                if (IsKeyPressed(Keys.Shift))
                                {
                                    Matrix.BaseComponents.Row shiftRow = GetRowForPoint(mLocationForShift);
                                    if (shiftRow != null)
                                    {
                                        int from = Math.Min(row.Index, shiftRow.Index);
                                        int to = Math.Max(row.Index, shiftRow.Index);
                                        for (int i = from; i <= to; i++)
                                        {
                                            clickedRows.Add(Rows[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    clickedRows.Add(row);
                                }
                            }
                            // The graphics passed in may already be disposed; the parent's current
                            // graphics is used instead.
                            gdiGraphics = CheckGdiGraphics(gdiGraphics);
                            // Passing true allows Ctrl-click to toggle an already selected row
                            // off.
                            SetSelectedRows(gdiGraphics, clickedRows, true);
                            // Arms a row drag-drop that starts once the pointer passes the
                            // threshold.
                            currentEvent = MatrixEvents.BeforeRowsMoveEvent;
                        }
                        break;
                    case SelectedType.Cells:
                        // Cells mode selects the cells in the rectangle between the press and the
                        // Shift anchor, or just the cell under a plain press; only the left button
                        // may toggle cells off.
                        if (e.Button == MouseButtons.Left || RightClickSelection)
                        {
                            List<MatrixCell> cells = GetCells(e.Location, IsKeyPressed(Keys.Shift) ? mLocationForShift : e.Location);
                            SetSelectedCells(gdiGraphics, cells, e.Button == MouseButtons.Left);
                            // Queues the affected cells for the next timer tick.
                            PaintCells(cells);
                            // Arms a drag-drop of the selected cells.
                            currentEvent = MatrixEvents.BeforeCellsMoveEvent;
                        }
                        break;
                    case SelectedType.Rectangle:
                        // In Rectangle mode SetSelectedCells changes nothing, because it only acts
                        // in Cells mode; the real selection is built on release from the dragged
                        // frame.
                        List<MatrixCell> cells1 = GetCells(e.Location, IsKeyPressed(Keys.Shift) ? mLocationForShift : e.Location);
                        SetSelectedCells(gdiGraphics, cells1, true);
                        PaintCells(cells1);
                        break;
                }

                // Records the new press point and clears the last pointer location so the rubber
                // band starts fresh; with Shift the previous press point is put back so repeated
                // Shift-clicks keep the same origin.
                Point tmpPoint = m_mouseDownLocation;
                m_mouseLocation = Point.Empty;
                m_mouseDownLocation = new Point(e.X, e.Y);
                canDrawReversibleFrame = true;
                if (IsKeyPressed(Keys.Shift))
                {
                    m_mouseDownLocation = tmpPoint;
                }
            }
        }

        /// <summary>
        /// Returns the given graphics, or the parent container's graphics when the given one has
        /// been disposed.
        /// </summary>
        public GdiGraphics CheckGdiGraphics(GdiGraphics gdiGraphics)
        {
            if (gdiGraphics.IsDisposed)
            {
                return ParentContainer.GdiGraphics;
            }
            else return gdiGraphics;
        }

        /// <summary>
        /// Handles a release. It completes the gesture stored in currentEvent. A width drag, a
        /// column move and a row drag return early. Otherwise the rubber-band frame is erased, and
        /// in Rectangle mode the selection is rebuilt from the rectangle between press and release.
        /// </summary>
        public void DoMouseUp(MouseEventArgs e, GdiGraphics gdiGraphics)
        {
            // Hides the cell tooltip as soon as the button is released.
            ParentContainer.CellToolTip.Cell = null;
            if (Rows.Count == 0 && Columns.Count == 0) return;
            switch (currentEvent)
            {
                // Completes a width drag. Example: width 80, press at x 300, release at 250 gives
                // 30; release at 200 gives -20, raised to minColumnWidth 7.
                case MatrixEvents.ColumnWidthChangeEvent:
                    #region Table-Mode resizeable Columns
                    if (currentCell is HeaderManagerCell && currentCell != null)
                    {
                        Column column = ((HeaderManagerCell)currentCell).ColumnTo;
                        int newWidth = column.Width + e.Location.X - m_mouseDownLocation.X;
                        newWidth = Math.Max(newWidth, minColumnWidth);
                        // The width is stored as an explicit width and flagged as such before it
                        // is applied to the column.
                        column.ColumnProperty.ExplicitWidth = newWidth;
                        column.ColumnProperty.IsExcplicitWidth = true;
                        column.Width = newWidth;
                    }
                    currentEvent = MatrixEvents.None;
                    selectionRect = Rectangle.Empty;
                    // The whole control is repainted because every column after the resized one
                    // has moved.
                    PaintWholeControl();
                    #endregion
                    return;
                case MatrixEvents.ColumnMoveEvent:
                    // The drop target is whatever cell lies under the release point.
                    Matrix.BaseComponents.ValueCell cell = GetCellForPoint(e.Location);
                    // Suspended so the move and the range recalculation lead to one repaint at
                    // ResumePaint.
                    SuspendPaint();
                    if (cell is HeaderManagerCell && currentCell != cell)
                    {
                        // Dropping on a header's right half means inserting after it. Moving
                        // rightwards subtracts one because removing the moved column shifts later
                        // indexes down. Example: column 2 dropped on the right half of column 5
                        // gives 5+1-1 = 5; column 5 dropped on the left half of column 2 gives
                        // 2+0-0 = 2.
                        int newIndex = (cell.Column.Index + (e.X > cell.Left + cell.Column.Width / 2 ? 1 : 0) - (currentCell.Column.Index < cell.Column.Index ? 1 : 0));
                        if (newIndex != currentCell.Column.Index)
                        {
                            Columns.MoveColumn(currentCell.Column, newIndex);
                        }
                    }
                    InitVisibleRange();
                    ResumePaint();

                    // Erases the last marker drawn by PaintMoveColumn and pushes the result to the
                    // screen.
                    PaintPartOfControl(gdiGraphics, (Rectangle)tempRect);
                    Flush(gdiGraphics);
                    currentEvent = MatrixEvents.None;
                    canDrawReversibleFrame = false;
                    selectionRect = Rectangle.Empty;
                    return;
                // A header was pressed but not dragged past the threshold, so the release counts
                // as a click: with the left button and sorting allowed, the column's sort
                // direction moves on to its next value.
                case MatrixEvents.BeforeColumnMoveEvent:
                    currentEvent = MatrixEvents.None;
                    m_mouseLocation = new Point(e.X, Math.Min(e.Y, Size.Height));
                    selectionRect = Rectangle.Empty;
                    if (canSortColumns && currentCell is HeaderManagerCell && currentCell != null && e.Button == MouseButtons.Left)
                    {
                        // The old and new directions are not used here; the column's property
                        // change events drive the sort handlers.
                        SortDirection oldSortDirection, newSortDirection;
                        ((HeaderManagerCell)currentCell).ColumnTo.ChangeSortDirection(out oldSortDirection, out newSortDirection);
                    }
                    break;
                // A row drag-drop has finished; the drop is handled elsewhere, so no selection
                // work or click event follows.
                case MatrixEvents.RowsMoveEvent:
                    currentEvent = MatrixEvents.None;
                    m_mouseLocation = new Point(e.X, Math.Min(e.Y, Size.Height));
                    return;
                // Reached for None and for presses that never passed the drag threshold; the
                // release point is clamped to the control height.
                default:
                    currentEvent = MatrixEvents.None;
                    m_mouseLocation = new Point(e.X, Math.Min(e.Y, Size.Height));
                    break;
            }
            // Display-only tables stop here, so OnCellClick is not raised for them.
            if (!CanMarkSelectedElement)
            {
                return;
            }
            // Draws the reversible frame once more over the last drawn one to erase it; with Shift
            // held it stays on screen.
            if (columnWidthType == ColumnWidthType.Matrix && canDrawReversibleFrame)
            {
                m_mouseLocation = new Point(e.X, Math.Min(e.Y, Size.Height));
                if (!IsKeyPressed(Keys.Shift))
                {
                    DrawReversibleFrame();
                }
            }
            // With a rectangle selection present, a release to the left or right of it, or above
            // it, announces that the current cell is about to change.
            if (selectionRect != Rectangle.Empty)
            {
                if (selectionRect.Right < e.X || selectionRect.Left > e.X || (selectionRect.Top > e.Y && selectionRect.Bottom > e.Y))
                {
                    if (m_mouseDownLocation != Point.Empty)
                    {
                        if (currentCell != null && OnSelectedCellBeforeChanging != null)
                        {
                            OnSelectedCellBeforeChanging(currentCell);
                        }
                    }
                }
            }
            // No existing frame, so a left release builds the selection from the dragged
            // rectangle, clamped to the visible cells by GetRectangleForPoints.
            if (selectionRect == Rectangle.Empty)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Rectangle rect = GetRectangleForPoints(m_mouseDownLocation, m_mouseLocation);
                    List<Matrix.BaseComponents.Row> clickedRows = GetAllRowsForRectangle(rect);
                    List<Matrix.BaseComponents.Column> clickedColumns = columnCollection.GetAllColumnsForRectangle(rect);
                    // Rectangle mode keeps the block of cells between the rows and columns
                    // crossed, or drops the selection when the drag began beyond the last visible
                    // cell.
                    if (selectedType == SelectedType.Rectangle)
                    {
                        Point lastVisiblePoint = GetLastVisiblePoint();
                        if (rect.Left > lastVisiblePoint.X ||
                            rect.Top > lastVisiblePoint.Y)
                        {
                            ClearSelectedCells();
                        }
                        else
                        {
                            InitSelectedCells(clickedRows, clickedColumns);
                        }
                    }

                    // Frames the block from the first to the last selected cell's location, so the
                    // next release takes the existing-frame branch above.
                    if (selectedType == SelectedType.Rectangle && selectedCells.Count > 0)
                    {
                        int count = selectedCells.Count - 1;
                        selectionRect = GetRectangleForPoints(selectedCells[0].RelativeLocation, selectedCells[count].RelativeLocation);
                    }
                }
            }
            // The rubber band stays off until the next selection press.
            canDrawReversibleFrame = false;
            // Listeners get the final selection after every completed release that reaches this
            // point.
            if (OnCellClick != null)
            {
                OnCellClick(selectedCells, e);
            }
        }

        /// <summary>
        /// Handles pointer movement. Armed gestures are promoted once the pointer passes the
        /// threshold: a header press turns into a column move with live feedback, and a row or cell
        /// press starts a drag-drop. With no gesture it tracks the rubber band, sets the resize
        /// cursor near header edges and updates the cell tooltip.
        /// </summary>
        public void DoMouseMove(MouseEventArgs e, GdiGraphics gdiGraphics)
        {
            bool breakOut = false;
            switch (currentEvent)
            {
                // Example: press at (100, 10), pointer at (104, 10): a distance of 4 is more than
                // 3, so the move starts; at (103, 12) nothing happens yet.
                case MatrixEvents.BeforeColumnMoveEvent:
                    if (Math.Abs(e.X - m_mouseDownLocation.X) > pointsForColumnWidthChange ||
                        Math.Abs(e.Y - m_mouseDownLocation.Y) > pointsForColumnWidthChange)
                    {
                        currentEvent = MatrixEvents.ColumnMoveEvent;
                        // First marker drawn right away, so the move shows at the same moment it
                        // starts.
                        PaintMoveColumn(gdiGraphics, e.Location);
                    }
                    break;
                case MatrixEvents.ColumnMoveEvent:
                    PaintMoveColumn(gdiGraphics, e.Location);
                    break;
                // Rows mode drag: InitDataObject puts the sorted selected rows and their cells
                // into the data object before the parent starts drag-drop.
                case MatrixEvents.BeforeRowsMoveEvent:
                    if (Math.Abs(e.X - m_mouseDownLocation.X) > pointsForColumnWidthChange ||
                        Math.Abs(e.Y - m_mouseDownLocation.Y) > pointsForColumnWidthChange)
                    {
                        DataObject dataObject = new DataObject();
                        InitDataObject(dataObject);
                        // Marks that an element drag is in progress.
                        IsElementMove = true;
                        currentEvent = MatrixEvents.RowsMoveEvent;
                        ParentContainer.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                    break;
                case MatrixEvents.BeforeCellsMoveEvent:
                    if (Math.Abs(e.X - m_mouseDownLocation.X) > pointsForColumnWidthChange ||
                        Math.Abs(e.Y - m_mouseDownLocation.Y) > pointsForColumnWidthChange)
                    {
                        // With CanMove off, the gesture is dropped so later moves don't try again.
                        if (CanMove)
                        {
                            DataObject dataObject = new DataObject();
                            InitDataObject(dataObject);
                            IsElementMove = true;
                            currentEvent = MatrixEvents.CellsMoveEvent;
                            ParentContainer.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                        }
                        else
                        {
                            currentEvent = MatrixEvents.None;
                        }
                    }
                    break;
                // Reached with no armed gesture and during a width drag.
                default:
                    // The rubber band only follows the pointer after a plain selection press on a
                    // grid that allows marking.
                    if (m_mouseDownLocation != Point.Empty &&
                        canDrawReversibleFrame &&
                        CanMarkSelectedElement)
                    {
                        // An empty last location means no frame has been drawn yet, so there is
                        // nothing to erase.
                        if (m_mouseLocation != Point.Empty)
                        {
                            DrawReversibleFrame();
                        }
                        // Draws the frame at the new location after erasing the old one, keeping
                        // exactly one frame visible.
                        m_mouseLocation = e.Location;
                        DrawReversibleFrame();
                    }

                    #region Table-Mode resizeable Columns
                    // During a width drag the resize cursor stays regardless of the pointer
                    // position.
                    breakOut = currentEvent == MatrixEvents.ColumnWidthChangeEvent;
                    // Edge detection only happens above the first value row, in the header area,
                    // and only when manual width changes are allowed.
                    if (e.Y < Rows.BeginAbsolutePosition && CanColumnWidthManuallChange)
                    {
                        Matrix.BaseComponents.ValueCell cell1 = GetCellForPoint(e.Location);
                        if (cell1 is HeaderManagerCell)
                        {
                            // Within 3 pixels of a header cell's right edge or left edge counts as
                            // being on a column boundary.
                            if (((HeaderManagerCell)cell1).ColumnTo.Right - 3 <= e.X ||
                                ((HeaderManagerCell)cell1).ColumnFrom.Left + 3 >= e.X)
                            {
                                breakOut = true;
                            }
                        }
                    }
                    #endregion
                    if (breakOut)
                    {
                        ParentContainer.Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        ParentContainer.Cursor = Cursors.Default;
                    }
                    // The tooltip follows the cell under the pointer, and null clears it.
                    MatrixCell cell2 = GetCellForPoint(e.Location);
                    if (cell2 != null && cell2.CellViewer != null)
                    {
                        // A viewer may return a different cell for the point, such as a child part
                        // of the cell.
                        ParentContainer.CellToolTip.Cell = cell2.CellViewer.GetTooltipCell(cell2, e.Location);
                    }
                    else
                    {
                        ParentContainer.CellToolTip.Cell = cell2;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the parent's cell tooltip when the control is left.
        /// </summary>
        internal void DoControlLeave(EventArgs e)
        {
            ParentContainer.CellToolTip.ResetCell();
        }

        /// <summary>
        /// Draws the dashed rubber band between the press point and the last pointer location, in
        /// Rectangle mode only. The frame is drawn in screen coordinates, so the parent's origin is
        /// added. Calling it again with the same points erases it, which is how DoMouseMove and
        /// DoMouseUp remove the old frame.
        /// </summary>
        private void DrawReversibleFrame()
        {
            if (selectedType == SelectedType.Rectangle)
            {
                Point location = ParentContainer.PointToScreen(new Point(0, 0));
                Rectangle rect = GetRectangleForPoints(m_mouseDownLocation, m_mouseLocation);
                rect.X += location.X;
                rect.Y += location.Y;

                ControlPaint.DrawReversibleFrame(
                    rect,
                    Color.Black,
                    FrameStyle.Dashed
                );
            }
        }


        /// <summary>
        /// For Base - Use
        /// </summary>
        /// <param name="point"></param>
        public void InitPosition(Point point)
        {
            // A text row makes its single spanning cell current without touching the selection.
            // Any other row selects the cell at the point, clearing the old selection unless Ctrl
            // is held. currentCell is set directly, so no selected-cell events are raised and no
            // editor is closed.
            Matrix.BaseComponents.Row row = GetRowForPoint(point);
            if (row != null && row.RowType == RowType.TextRow)
            {
                currentCell = GetTextCell(row.Index);
            }
            else
            {
                Matrix.BaseComponents.Column col = columnCollection.GetColumnForPoint(point);
                if (row != null && col != null)
                {
                    InitSelectedCells(row, col);
                    currentCell = row.Cells[col];
                }
            }
        }


        /// <summary>
        /// Normalises two points into a rectangle clamped to the area from 0 to the last visible
        /// point. Example: points (300, 40) and (120, 90) with last visible point (250, 200) give x
        /// 120 to 250 and y 40 to 90, so (120, 40, 130, 50).
        /// </summary>
        private Rectangle GetRectangleForPoints(Point p1, Point p2)
        {
            Point lastVisiblePoint = GetLastVisiblePoint();
            int x1 = Math.Min(p1.X, p2.X);
            x1 = x1 < 0 ? 0 : x1 > lastVisiblePoint.X ? lastVisiblePoint.X : x1;
            int x2 = Math.Min(Math.Max(p1.X, p2.X), lastVisiblePoint.X);
            int y1 = Math.Min(p1.Y, p2.Y);
            y1 = y1 < 0 ? 0 : y1 > lastVisiblePoint.Y ? lastVisiblePoint.Y : y1;
            int y2 = Math.Min(Math.Max(p1.Y, p2.Y), lastVisiblePoint.Y);
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Text and spacer rows hold a single cell across all columns, so for them the column index
        /// is ignored.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetValueCell(int rowIndex, int columnIndex)
        {
            // An out-of-range row index fails in the Rows indexer before any type check.
            switch (Rows[rowIndex].RowType)
            {
                case RowType.TextRow:
                    return GetTextCell(rowIndex);
                case RowType.SpacerRow:
                    return GetSpacerCell(rowIndex);
            }
            return Rows[rowIndex].GetCellForColumn(Columns[columnIndex]);
        }

        /// <summary>
        /// Same lookup as the index overload, starting from row and column objects.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetValueCell(Matrix.BaseComponents.Row row, Matrix.BaseComponents.Column column)
        {
            switch (row.RowType)
            {
                case RowType.TextRow:
                    return GetTextCell(row.Index);
                case RowType.SpacerRow:
                    return GetSpacerCell(row.Index);
            }
            return row.GetCellForColumn(column);
        }

        /// <summary>
        /// The spanning text cell is stored under the complex column covering columns 0 to Count-1;
        /// every other row type returns null.
        /// </summary>
        public Matrix.BaseComponents.TextCell GetTextCell(int rowIndex)
        {
            if (Rows[rowIndex].RowType == RowType.TextRow)
            {
                return Rows[rowIndex].GetCellForColumn(Columns.GetComplexColumn(0, Columns.Count - 1)) as Matrix.BaseComponents.TextCell;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Like GetTextCell but for spacer rows; every other row type returns null.
        /// </summary>
        public Matrix.BaseComponents.SpacerCell GetSpacerCell(int rowIndex)
        {
            if (Rows[rowIndex].RowType == RowType.SpacerRow)
            {
                return Rows[rowIndex].GetCellForColumn(Columns.GetComplexColumn(0, Columns.Count - 1)) as Matrix.BaseComponents.SpacerCell;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sorts a cell into a category. The order of checks matters: header membership is tested
        /// before the cell's own type, so a text or spacer cell inside a header row or column
        /// reports as a header cell. A non-null cell that is not a ValueCell reports as ValueCell.
        /// </summary>
        public CellType GetCellType(MatrixCell cell)
        {
            if (cell == null)
            {
                return CellType.None;
            }
            else
            {
                Matrix.BaseComponents.ValueCell valueCell = cell as Matrix.BaseComponents.ValueCell;
                if (valueCell != null)
                {
                    // A cell in both a header row and a header column is the corner.
                    if (rowCollection.HeaderRows.Contains(valueCell.Row) && columnCollection.HeaderColumns.Contains(valueCell.Column))
                    {
                        return CellType.CornerCell;
                    }
                    else if (rowCollection.HeaderRows.Contains(valueCell.Row))
                    {
                        return CellType.ColumnHeaderCell;
                    }
                    else if (columnCollection.HeaderColumns.Contains(valueCell.Column))
                    {
                        return CellType.RowHeaderCell;
                    }
                    else if (cell is Matrix.BaseComponents.TextCell)
                    {
                        return CellType.TextCell;
                    }
                    else if (cell is Matrix.BaseComponents.SpacerCell)
                    {
                        return CellType.SpacerCell;
                    }
                    else
                    {
                        return CellType.ValueCell;
                    }
                }
                else return CellType.ValueCell;
            }
        }

        /// <summary>
        /// Returns the cell of the column header row for the column at that index.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetColumnHeader(int colIndex)
        {
            return ColumnManagerRow.Cells[Columns[colIndex]];
        }

        /// <summary>
        /// Null when there is no row with the column header id.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetColumnHeader(Matrix.BaseComponents.Column column)
        {
            if (ColumnManagerRow != null)
            {
                return ColumnManagerRow.Cells[column];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cell of the row header column, the header column with id rowHeader, for the
        /// row at that index.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetRowHeader(int rowIndex)
        {
            return Rows[rowIndex].Cells[RowManagerColumn];
        }

        /// <summary>
        /// Finds the cell mirrored across the diagonal by swapping row and column indexes. A column
        /// header at header row r and column c maps to value row c in header column r, and a row
        /// header maps back the other way. Value cell (2, 5) maps to (5, 2) when that cell exists.
        /// Corner, text and spacer cells, and indexes out of range, give null.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetSymmetricCell(Matrix.BaseComponents.ValueCell cell)
        {
            if (cell == null) return null;
            int rowIndex = cell.Row.Index;
            int columnIndex = cell.Column.Index;
            switch (GetCellType(cell))
            {
                case CellType.ColumnHeaderCell:
                    if (rowCollection.Rows.Count > columnIndex && columnCollection.HeaderColumns.Count > rowIndex)
                    {
                        return rowCollection.Rows[columnIndex].Cells[columnCollection.HeaderColumns[rowIndex]];
                    }
                    break;
                case CellType.RowHeaderCell:
                    if (rowCollection.HeaderRows.Count > columnIndex && columnCollection.Columns.Count > rowIndex)
                    {
                        return rowCollection.HeaderRows[columnIndex].Cells[columnCollection.Columns[rowIndex]];
                    }
                    break;
                case CellType.ValueCell:
                    if (Rows.Count > columnIndex && Columns.Count > rowIndex)
                    {
                        return Rows[columnIndex].Cells[Columns[rowIndex]];
                    }
                    break;
            }
            return null;

        }

        /// <summary>
        /// Index -1 stands for the header side: (-1, c) gives column c's column header cell, (r,
        /// -1) gives row r's row header cell, and (-1, -1) gives the corner cell. Any other
        /// combination, or an index at or past the count, gives null.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetHeaderCell(int rowIndex, int columnIndex)
        {
            if (rowIndex < Rows.Count && columnIndex < Columns.Count)
            {
                if (rowIndex == -1 && columnIndex >= 0 && ColumnManagerRow != null)
                {
                    return ColumnManagerRow.Cells[Columns[columnIndex]];
                }
                if (rowIndex >= 0 && columnIndex == -1 && RowManagerColumn != null)
                {
                    return Rows[rowIndex].Cells[RowManagerColumn];
                }
                if (rowIndex == -1 && columnIndex == -1)
                {
                    return cornerCell;
                }
            }
            return null;
        }

        /// <summary>
        /// A missing row or column falls back to the first header column or first header row; with
        /// both missing it returns the top-left header cell, or null when no headers exist.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetHeaderCell(Matrix.BaseComponents.Row row, Matrix.BaseComponents.Column column)
        {
            if (row != null && column != null)
            {
                return row.Cells[column];
            }
            else if (row != null && HeaderColumns.Count > 0)
            {
                return row.Cells[HeaderColumns[0]];
            }
            else if (column != null && HeaderRows.Count > 0)
            {
                return HeaderRows[0].Cells[column];
            }
            else if (HeaderRows.Count > 0 && HeaderColumns.Count > 0)
            {
                return HeaderRows[0].Cells[HeaderColumns[0]];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A column counts as fully visible when its right edge lies left of the rectangle's right
        /// edge.
        /// </summary>
        private bool IsColumnHorizontalFullVisible(Rectangle rect, int columnIndex)
        {
            return Columns[columnIndex].Right < rect.Right;
        }

        /// <summary>
        /// Asks the row itself whether it lies fully inside the rectangle vertically.
        /// </summary>
        private bool IsRowVerticalFullVisible(Rectangle rect, int rowIndex)
        {
            return Rows[rowIndex].IsFullVerticalVisible(rect);
        }

        /// <summary>
        /// Fits column widths to the given width and rows to the given height inside one paint
        /// suspension, so the two passes lead to a single repaint.
        /// </summary>
        public void OptimizeTableSize(Size size, int? maxRowHeight)
        {
            SuspendPaint();
            columnCollection.OptimizeColumnWidths(size.Width, false);
            rowCollection.AutoSizeRows(false, size.Height);
            ResumePaint();
        }

        /// <summary>
        /// Spreads the space left over between the table and the control height evenly across all
        /// header and value rows. Example: control height 200, rows spanning 170, one header row
        /// and four value rows: 30 / 5 gives each row 6 more pixels. The remainder of the integer
        /// division is dropped, and a negative difference shrinks rows.
        /// </summary>
        public void OptimizeRowHeights(int controlHeight)
        {
            SuspendPaint();
            Rows.SuspendAddRemove();
            HeaderRows.SuspendAddRemove();
            if (Rows.LastRow != null)
            {
                // rowSplitter wurden bereits in der Hï¿½he subtrahiert...
                int minusPixel = controlHeight - (Rows.LastRow.AbsoluteBottom - HeaderRows.BeginAbsolutePosition);
                int totalRowCount = Rows.Count + rowCollection.HeaderRows.Count;
                int addHeight = totalRowCount > 0 ? (minusPixel / totalRowCount) : 0;
                int absolutePosition = Rows.BeginAbsolutePosition;
                foreach (Matrix.BaseComponents.Row row in rowCollection.HeaderRows)
                {
                    row.Height += addHeight;
                    absolutePosition = row.AbsoluteBottom;
                }
                // Once the header rows have grown, value rows start at the new bottom of the last
                // header row.
                Rows.BeginAbsolutePosition = HeaderRows.Count > 0 ? HeaderRows.LastRow.AbsoluteBottom : HeaderRows.BeginAbsolutePosition;
                foreach (Matrix.BaseComponents.Row row in Rows)
                {
                    row.Height += addHeight;
                }
            }
            HeaderRows.ResumeAddRemove();
            Rows.ResumeAddRemove();
            ResumePaint();
        }

        protected void OnPaintInternal(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Asks the parent container to repaint this grid within the given rectangle; without a
        /// parent nothing happens.
        /// </summary>
        public void PaintWholeControl(Rectangle rect)
        {
            if (ParentContainer != null)
            {
                ParentContainer.PaintTable(this, rect);
            }
        }

        /// <summary>
        /// Repaints from the grid's location across the parent's whole available size.
        /// </summary>
        public void PaintWholeControl(GdiGraphics graphics)
        {
            PaintWholeControl(graphics, new Rectangle(Location, ParentContainer.AvailableSize));
        }

        /// <summary>
        /// Empty while the grid is not yet in a parent; otherwise the area from Location to the
        /// parent's available size.
        /// </summary>
        private Rectangle GetVisibleRectangle()
        {
            // Falls noch nicht in Parent...
            if (ParentContainer != null)
            {
                return GetVisibleRectangle(Location, ParentContainer.AvailableSize);
            }
            else
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Clips a rectangle to the parent's client size. Example: rectangle (10, 10, 500, 300) in
        /// a 400 by 200 parent gives size 390 by 190.
        /// </summary>
        private Rectangle GetVisibleRectangle(Rectangle rect)
        {
            return new Rectangle(rect.Location, new Size(
                Math.Min(ParentContainer.Width - rect.X, rect.Width), Math.Min(ParentContainer.Height - rect.Y, rect.Height)));
        }

        /// <summary>
        /// Reduces the size by the location offset. Example: location (20, 30) and size 400 by 300
        /// give (20, 30, 380, 270).
        /// </summary>
        private Rectangle GetVisibleRectangle(Point location, Size size)
        {
            return new Rectangle(location, new Size(size.Width - location.X, size.Height - location.Y));
        }


        public override void Refresh(GdiGraphics graphics)
        {
            PaintWholeControl(graphics, new Rectangle(Location, ParentContainer.AvailableSize));
        }

        /// <summary>
        /// Repaints the grid's own bounds through the parent; without a parent nothing happens.
        /// </summary>
        public void PaintWholeControl()
        {
            if (ParentContainer != null)
            {
                Rectangle rect = new Rectangle(Location, Size);
                ParentContainer.PaintTable(this, rect);
            }
        }

        /// <summary>
        /// Splits or a non-zero location always need the background filled. Otherwise it is filled
        /// only on the first paint after a request, because the flag is cleared afterwards.
        /// </summary>
        public virtual void PaintWholeControl(GdiGraphics graphics, Rectangle rect)
        {
            if (canPaintCounter > 0) return;
            if (columnCollection.HasSplit() || Rows.HasSplit() || !Location.IsEmpty)
            {
                paintBackground = true;
            }
            PaintWholeControl(graphics, rect, paintBackground);
            paintBackground = false;
        }

        /// <summary>
        /// Paints background, cells and border lines, raises OnPaintControl and then flushes. The
        /// counter goes up during the work so the inner per-cell flushes are skipped. The final
        /// Flush only copies to the screen when no outer suspension is still active.
        /// </summary>
        public virtual void PaintWholeControl(GdiGraphics graphics, Rectangle rect, bool paintBackground)
        {
            if (canPaintCounter > 0) return;

            Rectangle visibleRect = GetVisibleRectangle(rect);
            canPaintCounter++;
            if (columnCollection.HasSplit() || Rows.HasSplit() || !Location.IsEmpty || paintBackground || (ParentContainer != null && ParentContainer.OnlyOnePaintControl))
            {
                PaintBackground(graphics, visibleRect);
            }
            PaintPartOfControl(graphics, visibleRect);
            PaintBorderLines(graphics);
            if (OnPaintControl != null)
            {
                OnPaintControl(graphics);
            }
            canPaintCounter--;
            Flush(graphics);
        }

        /// <summary>
        /// Draws the grid lines. The line positions and continuous spans come from InitLines for
        /// the on-screen columns and rows. Every vertical line is drawn across every vertical span,
        /// and every horizontal line across every horizontal span. Text and spacer rows are then
        /// repainted, because their single cell spans all columns and would otherwise be crossed by
        /// vertical lines.
        /// </summary>
        private void PaintBorderLines(GdiGraphics graphics)
        {
            if (borderType == BorderType.None) return;
            Matrix.BaseComponents.Column[] jcolumns = columnCollection.AllJustVisibleColumns;
            Matrix.BaseComponents.Row[] jrows = rowCollection.AllJustVisibleRows;
            if (jcolumns.Length == 0 || jrows.Length == 0) return;
            int width = jcolumns[jcolumns.Length - 1].Right;
            int height = jrows[jrows.Length - 1].Bottom;

            List<int> pointsX = new List<int>();
            List<KeyValuePair<int, int>> linesX = new List<KeyValuePair<int, int>>();
            List<int> pointsY = new List<int>();
            List<KeyValuePair<int, int>> linesY = new List<KeyValuePair<int, int>>();

            BaseTableElement[] arr = jcolumns;
            // The first and last of all visible columns decide whether the outer edges get lines;
            // a column only partly scrolled into view keeps its cut edge.
            InitLines(arr, ref pointsX, ref linesX, GetSingleBorderType(borderType, false), columnCollection.AllVisibleColumns[0], columnCollection.AllVisibleColumns[columnCollection.AllVisibleColumns.Length - 1]);
            arr = jrows;
            InitLines(arr, ref pointsY, ref linesY, GetSingleBorderType(borderType, true), rowCollection.AllVisibleRows[0], rowCollection.AllVisibleRows[rowCollection.AllVisibleRows.Length - 1]);

            foreach (int px in pointsX)
            {
                foreach (KeyValuePair<int, int> py in linesY)
                {
                    DrawLine(graphics, new Point(px, py.Key), new Point(px, py.Value), PainterColors.TableGrid);
                }
            }
            foreach (int py in pointsY)
            {
                foreach (KeyValuePair<int, int> px in linesX)
                {
                    DrawLine(graphics, new Point(px.Key, py), new Point(px.Value, py), PainterColors.TableGrid);
                }
            }
            foreach (Matrix.BaseComponents.Row row in rowCollection.AllJustVisibleRows)
            {
                if (row.RowType == RowType.SpacerRow ||
                    row.RowType == RowType.TextRow)
                {
                    PaintCellsInternal(graphics, row.Cells.AllCells);
                }
            }

        }

        /// <summary>
        /// Collects where lines go (points) and the continuous spans they are drawn across (lines),
        /// split wherever a gap lies between neighbours. Example with all flags: elements [0,50],
        /// [50,100], [110,160] give points 0, 50, 100, 110, 160 and spans (0,100) and (110,160).
        /// </summary>
        private void InitLines(BaseTableElement[] baseElementsArray, ref List<int> points,
                ref List<KeyValuePair<int, int>> lines, SingleBorderType borderType,
                BaseTableElement firstElement, BaseTableElement lastElement)
        {
            if (baseElementsArray.Length == 0 || borderType == SingleBorderType.None) return;
            int tempPosition = baseElementsArray[0].Relative.Begin;
            int lastPosition = tempPosition;
            for (int i = 0; i < baseElementsArray.Length; i++)
            {
                // The leading line is only drawn for the overall first element, not for one that
                // is merely first on screen.
                if ((borderType & SingleBorderType.FirstLine) == SingleBorderType.FirstLine && baseElementsArray[i] == firstElement)
                {
                    points.Add(tempPosition);
                }
                if ((borderType & SingleBorderType.InnerLines) == SingleBorderType.InnerLines && baseElementsArray[i] != firstElement)
                {
                    // A gap before this element (a split) adds the previous element's end as an
                    // extra line.
                    if (i > 0 && baseElementsArray[i - 1].Relative.End < baseElementsArray[i].Relative.Begin)
                    {
                        lastPosition = baseElementsArray[i - 1].Relative.End;
                        points.Add(lastPosition);
                    }
                    points.Add(baseElementsArray[i].Relative.Begin);
                }
                // Closes the span reaching up to the gap and starts the next one at this element.
                if (tempPosition < lastPosition)
                {
                    lines.Add(new KeyValuePair<int, int>(tempPosition, lastPosition));
                    tempPosition = baseElementsArray[i].Relative.Begin;
                }
                if (i == baseElementsArray.Length - 1)
                {
                    lastPosition = baseElementsArray[baseElementsArray.Length - 1].Relative.End;
                    // && binds tighter than ||: the trailing line is drawn when LastLine is set
                    // and this is the overall last element, or whenever the last element on screen
                    // is not the overall last.
                    if ((borderType & SingleBorderType.LastLine) == SingleBorderType.LastLine && baseElementsArray[i] == lastElement ||
                        baseElementsArray[i] != lastElement)
                    {
                        points.Add(lastPosition);
                    }
                }
                if (tempPosition < lastPosition)
                {
                    lines.Add(new KeyValuePair<int, int>(tempPosition, lastPosition));
                    tempPosition = baseElementsArray[i].Relative.Begin;
                }
            }
        }

        private void PaintBackground(GdiGraphics graphics, Rectangle rect)
        {
            FillRectangle(graphics, rect, PainterColors.Default);
        }

        /// <summary>
        /// Paints every header and value cell intersecting the rectangle. The text-row complex
        /// column is removed from the column list because text and spacer rows add their single
        /// spanning cell themselves. Afterwards the area past the last cell and the strips after
        /// fixed rows and columns are filled with the default colour.
        /// </summary>
        private void PaintPartOfControl(GdiGraphics graphics, Rectangle rect)
        {
            canPaintCounter++;

            List<Matrix.BaseComponents.MatrixCell> allCellsToPaint = new List<MatrixCell>();
            int rowIndex;
            List<Matrix.BaseComponents.Column> columns = HeaderColumns.GetColumnsForRectangle(rect);
            columns.AddRange(Columns.GetColumnsForRectangle(rect).ToArray());
            List<Matrix.BaseComponents.Column> columnsWithoutTextRowColumn = new List<Column>();
            foreach (Matrix.BaseComponents.Column column in columns)
            {
                if (column.Id != TextRowColumnId)
                {
                    columnsWithoutTextRowColumn.Add(column);
                }
            }
            List<Matrix.BaseComponents.Row> rows = HeaderRows.GetRowsForRectangle(rect);
            rows.AddRange(Rows.GetRowsForRectangle(rect));
            foreach (Matrix.BaseComponents.Row row in rows)
            {
                rowIndex = row.Index;
                switch (row.RowType)
                {
                    case RowType.ValueRow:
                    case RowType.HeaderRow:
                        // Passing true limits the cells to visible ones.
                        allCellsToPaint.AddRange(row.GetCells(columnsWithoutTextRowColumn, true).ToArray());
                        break;
                    case RowType.TextRow:
                        allCellsToPaint.Add(GetTextCell(rowIndex));
                        break;
                    case RowType.SpacerRow:
                        allCellsToPaint.Add(GetSpacerCell(rowIndex));
                        break;
                }
            }
            PaintCellsInternal(graphics, allCellsToPaint);

            // Clears whatever lies below or right of the last cell, left over from larger layouts.
            PaintHollowRectangle(graphics, Rows.LastVisibleIndex, Columns.LastVisibleIndex, rect);
            // FixedIndex is the index of the last fixed column, or negative without one; the strip
            // after it is FixedSplit pixels wide and runs down to the last visible row.
            if (Columns.FixedIndex >= 0)
            {
                int left = Columns[Columns.FixedIndex].Right;
                int bottom = Rows.LastVisibleRow != null ? Rows.LastVisibleRow.Bottom : 0;
                Rectangle fixedRect = new Rectangle(left - 1, 0, Columns.FixedSplit, bottom);
                FillRectangle(graphics, fixedRect, PainterColors.Default);
            }
            if (Rows.FixedIndex >= 0)
            {
                int top = Rows[Rows.FixedIndex].Bottom;
                int right = Columns.LastVisibleColumn != null ? Columns.LastVisibleColumn.Right : 0;
                Rectangle fixedRect = new Rectangle(0, top - 1, right, Rows.FixedSplit);
                FillRectangle(graphics, fixedRect, PainterColors.Default);
            }
            canPaintCounter--;
        }

        /// <summary>
        /// Lays out which elements are on screen. Header rows and columns always start at index 0
        /// with no offset. Value rows and columns start at the visible element chosen by Offset,
        /// shifted by offsetPoint. An offset past the visible count leaves that axis as it was. The
        /// open editor is then moved or hidden.
        /// </summary>
        public void InitVisibleRange()
        {
            Rectangle rect = GetVisibleRectangle();
            rowCollection.HeaderRows.InitJustVisibleRows(0, rect.Height, 0);
            columnCollection.HeaderColumns.InitJustVisibleElements(0, rect.Width, 0);
            if (Rows.VisibleRows.Count > offset.RowIndex)
            {
                Rows.InitJustVisibleRows(Rows.VisibleRows[Offset.RowIndex].Index, rect.Height, offsetPoint.Y);
            }
            if (Columns.VisibleColumns.Count > offset.ColumnIndex)
            {
                Columns.InitJustVisibleElements(Columns.VisibleColumns[Offset.ColumnIndex].Index, rect.Width, offsetPoint.X);
            }

            ReplaceCellEditor();
        }

        /// <summary>
        /// Draws on the parent's graphics; without a parent nothing happens.
        /// </summary>
        public void DrawLine(Point p1, Point p2, PainterColors colors)
        {
            if (ParentContainer != null)
            {
                DrawLine(ParentContainer.GdiGraphics, p1, p2, colors);
            }
        }

        /// <summary>
        /// Draws through the painter this grid's painter collection assigns to it.
        /// </summary>
        public void DrawLine(GdiGraphics graphics, Point p1, Point p2, PainterColors colors)
        {
            painterCollection.GetPainter(this).DrawLine(graphics, p1, p2, colors);
        }

        /// <summary>
        /// Draws on the parent's graphics; without a parent nothing happens.
        /// </summary>
        public void DrawRectangle(Rectangle rect, PainterColors colors)
        {
            if (ParentContainer != null)
            {
                DrawRectangle(ParentContainer.GdiGraphics, rect, colors);
            }
        }

        protected internal void DrawRectangle(GdiGraphics graphics, Rectangle rect, PainterColors colors)
        {
            painterCollection.GetPainter(this).DrawRectangle(graphics, rect, colors);
        }

        /// <summary>
        /// Fills on the parent's graphics; without a parent nothing happens.
        /// </summary>
        public void FillRectangle(Rectangle rect, PainterColors colors)
        {
            if (ParentContainer != null)
            {
                FillRectangle(ParentContainer.GdiGraphics, rect, colors);
            }
        }

        /// <summary>
        /// Does nothing when there is no painter collection or no painter for this grid.
        /// </summary>
        public void FillRectangle(GdiGraphics graphics, Rectangle rect, PainterColors colors)
        {
            if (painterCollection != null)
            {
                var painter = painterCollection.GetPainter(this);
                if (painter != null)
                {
                    painter.FillRectangle(graphics, rect, colors);
                }
            }
        }

        /// <summary>
        /// Header cells go through the same deferred queue as other cells; subclasses can override
        /// this.
        /// </summary>
        protected virtual void PaintHeaderCells(GdiGraphics gdiGraphics, List<MatrixCell> headerCells)
        {
            PaintCells(gdiGraphics, headerCells);
        }

        /// <summary>
        /// Queues all value-row cells of the column, but only when painting is not suspended and a
        /// parent exists.
        /// </summary>
        public void PaintColumn(Matrix.BaseComponents.Column column)
        {
            if (canPaintCounter == 0 && ParentContainer != null)
            {
                PaintCells(GetCellsForColumn(column));
            }
        }

        /// <summary>
        /// Routes a single cell repaint through the parent container; without a parent nothing
        /// happens.
        /// </summary>
        public void PaintCell(MatrixCell cell)
        {
            if (ParentContainer != null)
            {
                ParentContainer.PaintCell(this, cell);
            }
        }

        /// <summary>
        /// Doesn't paint: adds the cell to updateCells so the next timer tick paints it. A cell
        /// already queued or a null cell is ignored.
        /// </summary>
        protected internal virtual void PaintCell(GdiGraphics gdiGraphics, MatrixCell cell)
        {
            lock (updateCells)
            {
                if (cell != null && !updateCells.ContainsKey(cell))
                {
                    updateCells.Add(cell, null);
                }
            }
        }

        /// <summary>
        /// Paints the cells at once. The counter is raised so each cell skips its own flush.
        /// Listeners are called afterwards, and one whole-control flush follows when this is the
        /// outermost paint.
        /// </summary>
        internal void PaintCellsInternal(GdiGraphics gdiGraphics, List<MatrixCell> cells)
        {
            if (cells.Count > 0)
            {
                canPaintCounter++;
                foreach (MatrixCell cell in cells)
                {
                    PaintCellInternal(gdiGraphics, cell);
                }
                if (OnAfterPaintCells != null)
                {
                    OnAfterPaintCells(gdiGraphics, cells);
                }

                canPaintCounter--;
                if (canPaintCounter == 0)
                {
                    Flush(gdiGraphics);
                }
            }
        }

        /// <summary>
        /// Same as the MatrixCell overload for value-cell lists, which can't be passed as
        /// List&lt;MatrixCell&gt;.
        /// </summary>
        internal void PaintCellsInternal(GdiGraphics gdiGraphics, List<Matrix.BaseComponents.ValueCell> cells)
        {
            if (cells.Count > 0)
            {
                canPaintCounter++;
                foreach (MatrixCell cell in cells)
                {
                    PaintCellInternal(gdiGraphics, cell);
                }
                if (OnAfterPaintCells != null)
                {
                    OnAfterPaintCells(gdiGraphics, cells);
                }

                canPaintCounter--;
                if (canPaintCounter == 0)
                {
                    Flush(gdiGraphics);
                }
            }
        }

        /// <summary>
        /// Outside a batch, only the cell's own rectangle is copied to the screen.
        /// </summary>
        private void PaintCellInternal(GdiGraphics gdiGraphics, MatrixCell cell)
        {
            cell.PaintCell(gdiGraphics);
            if (canPaintCounter == 0)
            {
                Flush(gdiGraphics, cell);
            }
        }

        /// <summary>
        /// Fills the part of the rectangle below and to the right of the last visible cell, but
        /// only when that last row or column is actually shown (-1 also counts). With no value cell
        /// at that corner, the header cell is used, so an empty value area falls back to the header
        /// edge.
        /// </summary>
        private void PaintHollowRectangle(GdiGraphics gdiGraphics, int rowIndexEnd, int colIndexEnd, Rectangle rect)
        {
            bool paint = false;
            if (Columns.VisibleColumns.Count > 0 && (colIndexEnd == -1 || colIndexEnd >= Columns.VisibleColumns[Columns.VisibleColumns.Count - 1].Index))
            {
                colIndexEnd = Columns.VisibleColumns[Columns.VisibleColumns.Count - 1].Index;
                paint = true;
            }
            if (Rows.VisibleRows.Count > 0 && (rowIndexEnd == -1 || rowIndexEnd >= Rows.VisibleRows[Rows.VisibleRows.Count - 1].Index))
            {
                rowIndexEnd = Rows.VisibleRows[Rows.VisibleRows.Count - 1].Index;
                paint = true;
            }
            if (paint)
            {
                Matrix.BaseComponents.ValueCell valueCell = null;
                if (rowIndexEnd >= 0 && colIndexEnd >= 0)
                {
                    valueCell = GetValueCell(rowIndexEnd, colIndexEnd);
                }
                if (valueCell == null)
                {
                    valueCell = GetHeaderCell(rowIndexEnd, colIndexEnd);
                }
                if (valueCell != null)
                {
                    // Leaves one pixel past the cell for the border line when borders are on.
                    // Example: cell bottom 180, rectangle bottom 300: the fill runs from y 181 to
                    // 300.
                    int bottomBorder = paintBorder ? 1 : 0;
                    if (rect.Bottom > valueCell.RelativeRectangle.Bottom)
                    {
                        // The GdiRectangle constructor takes left, top, right and bottom edges,
                        // not a size.
                        GdiRectangle rect1 = new GdiRectangle(rect.X, valueCell.RelativeRectangle.Bottom + bottomBorder, rect.Right, rect.Bottom);
                        PaintBackground(gdiGraphics, (Rectangle)rect1);
                    }
                    if (rect.Right > valueCell.RelativeRectangle.Right)
                    {
                        GdiRectangle rect1 = new GdiRectangle(valueCell.RelativeRectangle.Right + bottomBorder, rect.Y, rect.Right, rect.Bottom);
                        PaintBackground(gdiGraphics, (Rectangle)rect1);
                    }
                }
                else
                {
                    PaintBackground(gdiGraphics, rect);
                }
            }
        }

        private void Flush(GdiGraphics gdiGraphics, Matrix.BaseComponents.Row row)
        {
            gdiGraphics.Flush(new GdiRectangle(0, row.Top, Width, row.Bottom), (GdiPoint)new Point(0, row.Top), false);
        }

        private void Flush(GdiGraphics gdiGraphics, Matrix.BaseComponents.Column column)
        {
            gdiGraphics.Flush(new GdiRectangle(column.Left, 0, column.Right, Height), (GdiPoint)new Point(column.Left, 0), false);
        }

        /// <summary>
        /// Copies just the cell's rectangle from the buffer to the screen.
        /// </summary>
        private void Flush(GdiGraphics gdiGraphics, MatrixCell cell)
        {
            gdiGraphics.Flush(cell.RelativeRectangle, (GdiPoint)cell.RelativeLocation, false);
        }

        /// <summary>
        /// Copies the grid's whole area to the screen, but only when no paint is in progress; the
        /// last argument is true for an unbuffered graphics.
        /// </summary>
        private void Flush(GdiGraphics gdiGraphics)
        {
            if (canPaintCounter == 0)
            {
                gdiGraphics.Flush(new GdiRectangle(Left, Top, Right, Bottom), (GdiPoint)Location, !gdiGraphics.IsBuffered);
            }
        }

        /// <summary>
        /// Routes a batch of cells through the parent container; without a parent nothing happens.
        /// </summary>
        public void PaintCells(List<MatrixCell> cells)
        {
            if (ParentContainer != null)
            {
                ParentContainer.PaintCells(this, cells);
            }
        }

        /// <summary>
        /// Queues each cell for the timer. The lock is also taken inside PaintCell; the lock is
        /// re-entrant on the same thread, so this nesting doesn't block.
        /// </summary>
        protected internal virtual void PaintCells(GdiGraphics gdiGraphics, List<MatrixCell> cells)
        {
            lock (updateCells)
            {
                foreach (MatrixCell cell in cells)
                {
                    PaintCell(gdiGraphics, cell);
                }
            }
        }

        /// <summary>
        /// Draws the column-move feedback. The area of the previous feedback is repainted first.
        /// tempRect is then set to the pressed header moved by the drag distance. Over a header, a
        /// 3-pixel line at the left or right edge shows the drop position; elsewhere a 20-pixel
        /// cross shows there is no target. Everything drawn goes into tempRect so the next call
        /// erases it.
        /// </summary>
        private void PaintMoveColumn(GdiGraphics gdiGraphics, Point point)
        {
            int minX = tempRect.Left;
            int maxX = tempRect.Right;
            int minY = tempRect.Top;
            int maxY = tempRect.Bottom;
            Matrix.BaseComponents.ValueCell valueCell = GetCellForPoint(point);

            if (valueCell != null)
            {
                int xPos = valueCell.Left;
                // The marker sits on the right edge when the pointer is in the header's right
                // half, matching the insert-after rule in DoMouseUp.
                if (point.X > valueCell.Left + valueCell.Column.Width / 2)
                {
                    xPos = valueCell.Right;
                }
                int addX = point.X - m_mouseDownLocation.X;
                int addY = point.Y - m_mouseDownLocation.Y;
                // When the old area reaches past the last visible column or row, the empty space
                // there is filled as well, since no cell repaints it.
                if (Columns.LastVisibleColumn == null ||
                    tempRect.Right > Columns.LastVisibleColumn.Right ||
                    Rows.LastVisibleRow == null ||
                    tempRect.Bottom > Rows.LastVisibleRow.Bottom)
                {
                    // Falls nicht im Board enthalten...
                    PaintHollowRectangle(gdiGraphics, Rows.LastVisibleIndex, Columns.LastVisibleIndex, (Rectangle)tempRect);
                }

                PaintPartOfControl(gdiGraphics, (Rectangle)tempRect);
                PaintBorderLines(gdiGraphics);

                tempRect = new GdiRectangle(
                    currentCell.Left + addX, currentCell.Top + addY, currentCell.Right + addX, currentCell.Bottom + addY);
                minX = tempRect.Left;
                maxX = tempRect.Right;
                minY = tempRect.Top;
                maxY = tempRect.Bottom;

                if (valueCell is HeaderManagerCell)
                {
                    using (GdiPen curPen = new GdiPen(GdiPen.PenStyle.Solid, 3, Color.Black))
                    {
                        gdiGraphics.Pen = curPen;
                        gdiGraphics.DrawLine(xPos - 1, valueCell.Top, xPos - 1, valueCell.Bottom);
                        minX = Math.Min(minX, xPos - 1);
                        maxX = Math.Max(maxX, xPos - 1);
                        minY = Math.Min(minY, valueCell.Top);
                        maxY = Math.Max(maxY, valueCell.Bottom);
                        gdiGraphics.Pen = null;
                    }
                }
                else
                {
                    using (GdiPen curPen = new GdiPen(GdiPen.PenStyle.Solid, 1, Color.Black))
                    {
                        gdiGraphics.Pen = curPen;
                        gdiGraphics.DrawLine(point.X - 10, point.Y - 10, point.X + 10, point.Y + 10);
                        gdiGraphics.DrawLine(point.X - 10, point.Y + 10, point.X + 10, point.Y - 10);
                        minX = Math.Min(minX, point.X - 10);
                        maxX = Math.Max(maxX, point.X + 10);
                        minY = Math.Min(minY, point.Y - 10);
                        maxY = Math.Max(maxY, point.Y + 10);
                        gdiGraphics.Pen = null;
                    }
                }

                // Plus one, because the edges are exclusive in this edge-based rectangle.
                tempRect = new GdiRectangle(minX, minY, maxX + 1, maxY + 1);
                Flush(gdiGraphics);
            }
        }

        /// <summary>
        /// Deletes a set of columns with a single before-remove event listing all of them, then
        /// removes each with per-column events off. Deleting from the last one backwards keeps the
        /// indexes valid when the set is the grid's own collection.
        /// </summary>
        public void DeleteColumns(Matrix.BaseComponents.Columns columns)
        {
            SuspendPaint();
            columns.SuspendAddRemove();
            canSendAddRemoveEvents = false;
            if (HandleBeforeElementsRemove != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper();
                addRemoveTableElementsHelper.Columns.AddRange(columns.ToArray());
                HandleBeforeElementsRemove(addRemoveTableElementsHelper);
            }
            for (int i = columns.Count - 1; i >= 0; i--)
            {
                DeleteColumn(columns[i]);
            }
            canSendAddRemoveEvents = true;
            columns.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Removes a column's cell from every header and value row, disposing it and removing it
        /// from the selection. The column is then taken out of whichever collection holds it.
        /// Removing a header column moves the value columns' start to the right edge of the new
        /// last header column. The current cell and frame are cleared and the size is reported.
        /// </summary>
        public void DeleteColumn(Matrix.BaseComponents.Column column)
        {
            SuspendPaint();
            if (canSendAddRemoveEvents && HandleBeforeElementsRemove != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(column);
                HandleBeforeElementsRemove(addRemoveTableElementsHelper);
            }
            foreach (Matrix.BaseComponents.Row row in rowCollection.HeaderRows)
            {
                DeleteCell(row, column);
            }
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                DeleteCell(row, column);
            }
            if (HeaderColumns.Contains(column))
            {
                HeaderColumns.DeleteColumn(column);
                if (HeaderColumns.LastColumn != null)
                {
                    Columns.BeginAbsolutePosition = HeaderColumns.LastColumn.AbsoluteRight;
                }
                else
                {
                    Columns.BeginAbsolutePosition = HeaderColumns.BeginAbsolutePosition;
                }
            }
            else
            {
                Columns.DeleteColumn(column);
            }
            InitVisibleRange();
            currentCell = null;
            SetSelectedFrameToEmpty();
            ResumePaint();
            SetNewSize();
        }

        /// <summary>
        /// An index at or past the count is ignored.
        /// </summary>
        public void DeleteColumn(int columnIndex)
        {
            if (columnIndex >= Columns.Count) return;
            DeleteColumn(Columns[columnIndex]);
        }

        /// <summary>
        /// Removes a header column by index; an index at or past the count is ignored.
        /// </summary>
        public void DeleteHeaderColumn(int columnIndex)
        {
            if (columnIndex >= HeaderColumns.Count) return;
            DeleteColumn(HeaderColumns[columnIndex]);
        }

        /// <summary>
        /// Rows with no cell for the column are skipped.
        /// </summary>
        private void DeleteCell(Matrix.BaseComponents.Row row, Matrix.BaseComponents.Column column)
        {
            Matrix.BaseComponents.ValueCell cell;
            if (row.Cells.TryGetValue(column, out cell))
            {
                DeleteCell(cell);
            }
        }

        /// <summary>
        /// Removes the cell from its row and from the selection, then disposes it.
        /// </summary>
        private void DeleteCell(Matrix.BaseComponents.ValueCell cell)
        {
            cell.Row.Cells.Remove(cell.Column);
            if (selectedCells.Contains(cell))
            {
                selectedCells.Remove(cell);
            }
            cell.Dispose();
            cell = null;
        }

        public void DeleteRow(int rowIndex)
        {
            DeleteRow(Rows[rowIndex]);
        }

        /// <summary>
        /// Deletes a row with its cells. A selected row is unselected first, and the current cell
        /// is cleared when it sat in that row. Deleting a header row moves the value rows' start to
        /// the new last header row's bottom.
        /// </summary>
        public void DeleteRow(Matrix.BaseComponents.Row row)
        {
            SuspendPaint();
            if (selectedRows.Contains(row))
            {
                selectedRows.Remove(row);
                if (currentCell != null && currentCell.Row == row)
                {
                    currentCell = null;
                }
                SetSelectedFrameToEmpty();
            }
            if (canSendAddRemoveEvents && HandleBeforeElementsRemove != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(row);
                HandleBeforeElementsRemove(addRemoveTableElementsHelper);
            }
            foreach (Matrix.BaseComponents.ValueCell cell in row.Cells.AllCells)
            {
                DeleteCell(cell);
            }
            if (HeaderRows.Contains(row))
            {
                HeaderRows.DeleteRow(row.Index);
                if (HeaderRows.LastRow != null)
                {
                    Rows.BeginAbsolutePosition = HeaderRows.LastRow.AbsoluteBottom;
                }
                else
                {
                    Rows.BeginAbsolutePosition = HeaderRows.BeginAbsolutePosition;
                }
            }
            else
            {
                Rows.DeleteRow(row.Index);
            }
            InitVisibleRange();
            ResumePaint();
            SetNewSize();
        }

        /// <summary>
        /// Inserts a header row at the given position. The row created at index 0 gets the
        /// column-header id. Table mode with sorting gets a sortable header viewer. One header cell
        /// is created for each header column and each value column; they are found later through
        /// row.Cells. Value rows then start under the last header row.
        /// </summary>
        public Matrix.BaseComponents.Row AddHeaderRow(int index)
        {
            SuspendPaint();
            Matrix.BaseComponents.Row row = new Matrix.BaseComponents.Row(this);
            row.Height = cellSize.Height;
            rowCollection.HeaderRows.AddRow(row, index);
            if (row.Index == 0)
            {
                // erste Zeile ist zwangsweise die Spaltenheader-Zeile
                HeaderRows.AddIdToElement(row, ColumnHeaderId);
            }
            // The viewer is chosen once, here; changing CanSortColumns later doesn't replace it.
            if (columnWidthType == ColumnWidthType.Table && CanSortColumns)
            {
                row.CellViewer = new SortableHeaderCellViewer(PainterCollection);
            }
            else
            {
                row.CellViewer = new StandardHeaderCellViewer(PainterCollection);
            }
            PainterCollection.AddPainterConsumer(row.CellViewer);
            row.CellEditor = new DummyCellEditor();
            // Value rows begin right below the last header row.
            Rows.BeginAbsolutePosition = rowCollection.HeaderRows.LastRow.Bottom;
            for (int i = 0; i < columnCollection.HeaderColumns.Count; i++)
            {
                HeaderManagerCell headerCell = new HeaderManagerCell(row, columnCollection.HeaderColumns[i]);
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                BaseComponents.ValueCell valueCell = new HeaderManagerCell(row, Columns[i]);
            }
            // Adding the first header row beside existing header columns creates the corner cell.
            if (HeaderColumns.Count > 0)
            {
                cornerCell = rowCollection.HeaderRows[0].Cells[HeaderColumns[0]] as HeaderManagerCell;
            }
            if (canSendAddRemoveEvents && HandleAfterElementsAdd != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(row);
                HandleAfterElementsAdd(addRemoveTableElementsHelper);
            }
            // The row type is set only after the add event has been raised.
            row.RowType = RowType.HeaderRow;
            ResumePaint();
            return row;
        }

        /// <summary>
        /// Inserts a header column with the default width, builds its cells in every row, refreshes
        /// the corner cell, and moves the value columns' start after the last header column.
        /// </summary>
        public Matrix.BaseComponents.Column AddHeaderColumn(int columnIndex)
        {
            SuspendPaint();
            Matrix.BaseComponents.Column column = columnCollection.HeaderColumns.AddColumn(columnIndex, cellSize.Width);
            AddColumnInternal(column);
            if (HeaderRows.Count > 0)
            {
                cornerCell = rowCollection.HeaderRows[0].Cells[HeaderColumns[0]] as HeaderManagerCell;
            }
            Columns.BeginAbsolutePosition = columnCollection.HeaderColumns.LastColumn.AbsoluteRight;
            ResumePaint();
            return column;
        }

        /// <summary>
        /// Inserts a value column described by a ColumnProperty; an index past the count appends.
        /// </summary>
        public Matrix.BaseComponents.Column AddColumn(int columnIndex, ColumnProperty cp)
        {
            SuspendPaint();
            SetSelectedFrameToEmpty();
            columnIndex = columnIndex > Columns.Count ? Columns.Count : columnIndex;
            // Width rule: invisible gives 0, explicit gives ExplicitWidth, a positive Width is
            // taken as is, otherwise the default width. Example: visible, not explicit, Width 0
            // gives 50.
            int width = !cp.Visible ? 0 : cp.IsExcplicitWidth ? cp.ExplicitWidth : cp.Width > 0 ? cp.Width : CellSize.Width;

            Matrix.BaseComponents.Column column = Columns.AddColumn(columnIndex, width);
            column.ColumnProperty = cp;

            column.CanAutoSizeChange = canAutoSizeColumns;
            // Property changes on the column are routed to column_OnColumnPropertyChanged.
            column.OnColumnPropertyChanged += new Column.ColumnPropertyChangedHandler(column_OnColumnPropertyChanged);
            AddColumnInternal(column);
            ResumePaint();
            return column;
        }

        /// <summary>
        /// Builds the new column's cells: a header cell in every header row, carrying the column
        /// name in the column-header row, and a value cell in every value row. It then updates the
        /// layout and size and raises the add event.
        /// </summary>
        private void AddColumnInternal(Matrix.BaseComponents.Column column)
        {
            foreach (Matrix.BaseComponents.Row row in rowCollection.HeaderRows)
            {
                HeaderManagerCell cell = new HeaderManagerCell(row, column);
                if (row.Id == ColumnHeaderId)
                {
                    cell.Text = column.ColumnProperty.ColumnName;
                }
            }
            for (int i = 0; i < Rows.Count; i++)
            {
                BaseComponents.ValueCell cell = new BaseComponents.ValueCell(Rows[i], column);
            }
            InitVisibleRange();
            SetNewSize();
            if (canSendAddRemoveEvents && HandleAfterElementsAdd != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(column);
                HandleAfterElementsAdd(addRemoveTableElementsHelper);
            }
        }

        public Matrix.BaseComponents.Column AddColumn(int columnIndex)
        {
            return AddColumn(columnIndex, cellSize.Width);
        }

        public Matrix.BaseComponents.Column AddColumn(int columnIndex, int width)
        {
            return AddColumn(columnIndex, width, 0);
        }

        public Matrix.BaseComponents.Column AddColumn(int columnIndex, int width, int split)
        {
            return AddColumn(columnIndex, width, 0, true);
        }

        /// <summary>
        /// Inserts a value column with a fresh ColumnProperty and no header text. Cells are created
        /// in every header and value row, then layout, size and the add event follow. An index past
        /// the count appends.
        /// </summary>
        public Matrix.BaseComponents.Column AddColumn(int columnIndex, int width, int split, bool calculatePosition)
        {
            SuspendPaint();
            SetSelectedFrameToEmpty();
            columnIndex = columnIndex > Columns.Count ? Columns.Count : columnIndex;
            Matrix.BaseComponents.Column column = Columns.AddColumn(columnIndex, width);
            column.ColumnProperty = new ColumnProperty();
            column.CanAutoSizeChange = canAutoSizeColumns;
            column.OnColumnPropertyChanged += new Column.ColumnPropertyChangedHandler(column_OnColumnPropertyChanged);
            foreach (Matrix.BaseComponents.Row row in rowCollection.HeaderRows)
            {
                HeaderManagerCell cell = new HeaderManagerCell(row, column);
            }
            for (int i = 0; i < Rows.Count; i++)
            {
                BaseComponents.ValueCell cell = new BaseComponents.ValueCell(Rows[i], Columns[columnIndex]);
            }
            InitVisibleRange();
            ResumePaint();
            SetNewSize();
            if (canSendAddRemoveEvents && HandleAfterElementsAdd != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(column);
                HandleAfterElementsAdd(addRemoveTableElementsHelper);
            }
            return column;
        }

        /// <summary>
        /// Inserts a text row: a header cell for each header column plus one text cell on the
        /// complex column spanning every value column. The complex column is created only once and
        /// marked with the text-row id, so later text rows share it. ResumePaint comes before
        /// AddRowToTable, which suspends painting again itself.
        /// </summary>
        public Matrix.BaseComponents.Row AddTextRow(int rowIndex, bool paint)
        {
            SuspendPaint();
            rowIndex = rowIndex > Rows.Count ? Rows.Count : rowIndex;
            Matrix.BaseComponents.Row row = new Matrix.BaseComponents.Row(this, RowType.TextRow);
            row.Height = cellSize.Height;
            row.CellViewer = new CellViewer(PainterCollection);
            PainterCollection.AddPainterConsumer(row.CellViewer);

            for (int i = 0; i < columnCollection.HeaderColumns.Count; i++)
            {
                HeaderManagerCell cell = new HeaderManagerCell(row, columnCollection.HeaderColumns[i]);
            }
            Matrix.BaseComponents.Column column = Columns.GetComplexColumn(0, Columns.Count - 1);
            if (column == null)
            {
                column = Columns.AddComplexColumn(0, Columns.Count - 1);
                column.Id = TextRowColumnId;
            }
            TextCell textCell = new TextCell(row, column);
            ResumePaint();
            AddRowToTable(row, rowIndex, paint);
            return row;
        }

        /// <summary>
        /// Inserts a spacer row built like a text row but holding a SpacerCell; once added, its
        /// height is fixed at 3 pixels through equal minimum, maximum and height.
        /// </summary>
        public Matrix.BaseComponents.Row AddSpacerRow(int rowIndex, bool paint)
        {
            SuspendPaint();
            rowIndex = rowIndex > Rows.Count ? Rows.Count : rowIndex;
            Matrix.BaseComponents.Row row = new Matrix.BaseComponents.Row(this, RowType.SpacerRow);
            row.CellViewer = new SpacerCellViewer(PainterCollection);

            for (int i = 0; i < columnCollection.HeaderColumns.Count; i++)
            {
                HeaderManagerCell cell = new HeaderManagerCell(row, columnCollection.HeaderColumns[i]);
            }
            Matrix.BaseComponents.Column column = Columns.GetComplexColumn(0, Columns.Count - 1);
            if (column == null)
            {
                column = Columns.AddComplexColumn(0, Columns.Count - 1);
                column.Id = TextRowColumnId;
            }
            SpacerCell spacerCell = new SpacerCell(row, column);
            ResumePaint();
            AddRowToTable(row, rowIndex, paint);
            row.MinHeight = row.MaxHeight = 3;
            row.Height = 3;
            return row;
        }

        /// <summary>
        /// Adds a built row to the value rows, refreshes the visible range and size, and raises the
        /// add event. With paint false, ResumePaint doesn't trigger the repaint.
        /// </summary>
        private void AddRowToTable(Matrix.BaseComponents.Row row, int rowIndex, bool paint)
        {
            SuspendPaint();
            Rows.AddRow(row, rowIndex);
            if (ParentContainer != null)
            {
                Rows.InitJustVisibleRows(Offset.RowIndex, ParentContainer.AvailableSize.Height, offsetPoint.Y);
            }
            InitVisibleRange();
            SetNewSize();
            if (canSendAddRemoveEvents && HandleAfterElementsAdd != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(row);
                HandleAfterElementsAdd(addRemoveTableElementsHelper);
            }
            ResumePaint(paint);
        }

        public Matrix.BaseComponents.Row AddValueRow(bool paint)
        {
            return AddValueRow(Rows.Count, paint);
        }

        /// <summary>
        /// Inserts a value row with a header cell per header column and a value cell per value
        /// column. Once a parent exists, the height is recomputed from the tallest fitted font in
        /// the row, using GetOptimizeRowHeight and MinRowHeight.
        /// </summary>
        public virtual Matrix.BaseComponents.Row AddValueRow(int rowIndex, bool paint)
        {
            rowIndex = rowIndex > Rows.Count ? Rows.Count : rowIndex;
            Matrix.BaseComponents.Row row = new Matrix.BaseComponents.Row(this, RowType.ValueRow);
            row.Height = cellSize.Height;
            for (int i = 0; i < columnCollection.HeaderColumns.Count; i++)
            {
                HeaderManagerCell cell = new HeaderManagerCell(row, columnCollection.HeaderColumns[i]);
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                BaseComponents.ValueCell cell = new BaseComponents.ValueCell(row, Columns[i]);
            }
            AddRowToTable(row, rowIndex, paint);
            if (ParentContainer != null)
            {
                row.Height = GetOptimizeRowHeight(RowHeightOptimized, row.GetFittedFontHeight(ParentContainer.GdiGraphics, painterCollection, this), MinRowHeight);
            }
            return row;
        }

        /// <summary>
        /// Deletes a value row by index. The remove event lists the row and every header and value
        /// column. Selected cells in it are unselected and repainted, all its cells are disposed,
        /// and then the row is removed. An index at or past the count is ignored.
        /// </summary>
        public void DeleteRowFromTable(int rowIndex)
        {
            if (rowIndex >= Rows.Count) return;
            SuspendPaint();
            if (selectedRows.Contains(Rows[rowIndex]))
            {
                selectedRows.Remove(Rows[rowIndex]);
            }
            if (canSendAddRemoveEvents && HandleBeforeElementsRemove != null)
            {
                AddRemoveTableElementsHelper addRemoveTableElementsHelper = new AddRemoveTableElementsHelper(Rows[rowIndex]);
                if (columnCollection.HeaderColumns.Count > 0)
                {
                    addRemoveTableElementsHelper.Columns.AddRange(columnCollection.HeaderColumns.ToArray());
                }
                addRemoveTableElementsHelper.Columns.AddRange(columnCollection.Columns.ToArray());
                HandleBeforeElementsRemove(addRemoveTableElementsHelper);
            }
            foreach (Matrix.BaseComponents.ValueCell valueCell in Rows[rowIndex].Cells.AllCells)
            {
                if (selectedCells.Contains(valueCell))
                {
                    RemoveSelectedCell(valueCell);
                }
                valueCell.Dispose();
            }
            Rows[rowIndex].Cells.Clear();
            Rows.DeleteRow(rowIndex);
            InitVisibleRange();
            ResumePaint();
            SetNewSize();
        }

        /// <summary>
        /// Empties the grid: value rows, value columns, header columns and then header rows, with
        /// one repaint at the end.
        /// </summary>
        public void DeleteTable()
        {
            SuspendPaint();
            DeleteRows(Rows);
            DeleteColumns(Columns);
            DeleteColumns(HeaderColumns);
            DeleteRows(HeaderRows);
            ResumePaint();
            SetNewSize();
        }

        /// <summary>
        /// Resets the row scroll offset before removing the rows, so the offset can't point past
        /// the now empty list.
        /// </summary>
        public void DeleteAllValueRows()
        {
            Offset.RowIndex = 0;
            DeleteRows(Rows);
        }

        /// <summary>
        /// Deletes rows from the last one backwards, so each index stays valid while the list
        /// shrinks.
        /// </summary>
        internal void DeleteRows(Matrix.BaseComponents.Rows rows)
        {
            SuspendPaint();
            rows.SuspendAddRemove();
            for (int i = rows.Count - 1; i >= 0; i--)
            {
                DeleteRow(rows[i]);
            }
            rows.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Takes rows out of the collection by their current index only; their cells are not
        /// disposed and no events are raised.
        /// </summary>
        internal void DeleteRows(Matrix.BaseComponents.Rows rows, List<Matrix.BaseComponents.Row> deleteRows)
        {
            SuspendPaint();
            rows.SuspendAddRemove();
            foreach (Matrix.BaseComponents.Row row in deleteRows)
            {
                rows.DeleteRow(row.Index);
            }
            rows.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Every delete shifts the later rows, so the row at fromIndex is deleted once per row in
        /// the range.
        /// </summary>
        internal void DeleteRows(Matrix.BaseComponents.Rows rows, int fromIndex, int toIndex)
        {
            SuspendPaint();
            rows.SuspendAddRemove();
            // Example: range 2 to 4 deletes at index 2 three times, removing the rows that were at
            // 2, 3 and 4; only collection entries go, so cells aren't disposed and no events are
            // raised.
            for (int i = fromIndex; i <= toIndex; i++)
            {
                rows.DeleteRow(fromIndex);
            }
            rows.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Removes value columns first, then header columns, inside one paint suspension.
        /// </summary>
        private void DeleteAllColumns()
        {
            SuspendPaint();
            DeleteColumns(Columns);
            DeleteColumns(HeaderColumns);
            ResumePaint();
        }

        /// <summary>
        /// Reacts to one property change of the value column at columnIndex. Each event maps to a
        /// repaint, a relayout or a relayed public event.
        /// </summary>
        private void column_OnColumnPropertyChanged(int columnIndex, ColumnPropertyEvent args)
        {
            switch (args)
            {
                case ColumnPropertyEvent.TextAlignmentChanged:
                case ColumnPropertyEvent.FormatChanged:
                case ColumnPropertyEvent.TextOptionsChanged:
                    // Text options go to the column's viewer, and the column's visible value cells
                    // are queued for repaint.
                    if (Columns[columnIndex].CellViewer != null)
                    {
                        Columns[columnIndex].CellViewer.TextOptions = Columns[columnIndex].ColumnProperty.TextOptions;
                    }
                    List<MatrixCell> cellsToPaint = new List<MatrixCell>();
                    foreach (BaseComponents.Row row in Rows.JustVisibleRows)
                    {
                        if (row.RowType == RowType.ValueRow)
                        {
                            cellsToPaint.Add(row.Cells[Columns[columnIndex]]);
                        }
                    }
                    PaintCells(cellsToPaint);
                    break;
                // Moves every column after this one to its new position.
                case ColumnPropertyEvent.WidthChanged:
                    Columns.ResizeColumns(columnIndex);
                    break;
                case ColumnPropertyEvent.VisibleChanged:
                    Columns.InitVisibleColumns();
                    // A column made visible with width 0 gets the default width before autosizing.
                    if (Columns[columnIndex].Visible && Columns[columnIndex].Width == 0)
                    {
                        Columns[columnIndex].Width = cellSize.Width;
                    }
                    columnCollection.AutoSizeElement(Columns[columnIndex], false);
                    Columns.ResizeColumns(columnIndex);
                    break;
                case ColumnPropertyEvent.ColumnNameChanged:
                    if (ColumnManagerRow != null)
                    {
                        // Writes the new name into the column-header row's cell and queues that
                        // cell.
                        ColumnManagerRow.Cells[Columns[columnIndex]].Value = Columns[columnIndex].ColumnProperty.ColumnName;
                        PaintCell(ColumnManagerRow.Cells[Columns[columnIndex]]);
                    }
                    break;
                case ColumnPropertyEvent.SortDirectionChanged:
                    // Sort events caused by resets inside BeforeSortDirectionChanged are kept from
                    // listeners.
                    if (OnSortDirectionChanged != null && !resetColumnSort)
                    {
                        OnSortDirectionChanged(Columns[columnIndex], Columns[columnIndex].ColumnProperty.SortDirection);
                    }
                    PaintWholeControl();
                    break;
                case ColumnPropertyEvent.BeforeSortDirectionChanged:
                    // Only one column sorts at a time: every other sortable column is reset to no
                    // sort. The flag stops those resets, which come back into this handler, from
                    // cascading or reaching listeners.
                    if (!resetColumnSort)
                    {
                        resetColumnSort = true;
                        foreach (Column column in Columns)
                        {
                            if (column != Columns[columnIndex])
                            {
                                if (column.ColumnProperty.AllowSorting)
                                {
                                    column.ColumnProperty.SortDirection = SortDirection.None;
                                }
                            }
                        }
                        resetColumnSort = false;
                    }
                    // The direction passed is the one the column still has before the change.
                    if (OnBeforeSortDirectionChanged != null && !resetColumnSort)
                    {
                        OnBeforeSortDirectionChanged(Columns[columnIndex], Columns[columnIndex].ColumnProperty.SortDirection);
                    }
                    break;
                case ColumnPropertyEvent.ExplicitWidthChanged:
                    // Applies the stored explicit width right away.
                    Columns[columnIndex].Width = Columns[columnIndex].ColumnProperty.ExplicitWidth;
                    break;
                case ColumnPropertyEvent.IsExplicitWidthChanged:
                    // Turning the explicit flag on applies the stored explicit width; turning it
                    // off leaves the width as it is.
                    if (Columns[columnIndex].ColumnProperty.IsExcplicitWidth)
                    {
                        Columns[columnIndex].Width = Columns[columnIndex].ColumnProperty.ExplicitWidth;
                    }
                    break;
                case ColumnPropertyEvent.BeforeFieldIdChanged:
                    if (OnBeforeColumnFieldIdChanged != null)
                    {
                        OnBeforeColumnFieldIdChanged(Columns[columnIndex], Columns[columnIndex].ColumnProperty.FieldID);
                    }
                    break;
                case ColumnPropertyEvent.AfterFieldIdChanged:
                    if (OnAfterColumnFieldIdChanged != null)
                    {
                        OnAfterColumnFieldIdChanged(Columns[columnIndex], Columns[columnIndex].ColumnProperty.FieldID);
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts the scroll offset to pixels by adding the height and split of each visible row
        /// and column scrolled past after the fixed ones. FixedIndex is -1 when nothing is fixed.
        /// Example: no fixed rows, row offset 2, rows 20 high with split 1: 21 + 21 gives 42. The
        /// loops stop at the end of the visible lists.
        /// </summary>
        public void InitOffsetPoint()
        {
            offsetPoint.Y = 0;
            offsetPoint.X = 0;
            for (int i = 0; i < offset.RowIndex && i + Rows.FixedIndex + 1 < Rows.VisibleRows.Count; i++)
            {
                offsetPoint.Y += Rows.VisibleRows[i + Rows.FixedIndex + 1].Height + Rows.VisibleRows[i + Rows.FixedIndex + 1].Split;
            }
            for (int i = 0; i < offset.ColumnIndex && i + Columns.FixedIndex + 1 < Columns.VisibleColumns.Count; i++)
            {
                offsetPoint.X += Columns.VisibleColumns[i + Columns.FixedIndex + 1].Width + Columns.VisibleColumns[i + Columns.FixedIndex + 1].Split;
            }
        }

        /// <summary>
        /// Collects the column's cells over all value rows; text and spacer rows add their single
        /// spanning cell instead.
        /// </summary>
        public List<MatrixCell> GetCellsForColumn(Matrix.BaseComponents.Column column)
        {
            List<MatrixCell> matrixCells = new List<MatrixCell>();
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, column);
                if (valueCell != null)
                {
                    matrixCells.Add(valueCell);
                }
            }
            return matrixCells;
        }

        /// <summary>
        /// Like GetCellsForColumn but starts with the header rows; header rows lacking a cell for
        /// the column are skipped.
        /// </summary>
        internal List<MatrixCell> GetAllCellsForColumn(Matrix.BaseComponents.Column column)
        {
            List<MatrixCell> matrixCells = new List<MatrixCell>();
            foreach (Matrix.BaseComponents.Row row in HeaderRows)
            {
                BaseComponents.ValueCell valueCell;
                if (row.Cells.TryGetValue(column, out valueCell))
                {
                    matrixCells.Add(valueCell);
                }
            }
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, column);
                if (valueCell != null)
                {
                    matrixCells.Add(valueCell);
                }
            }
            return matrixCells;
        }

        private List<MatrixCell> GetCellsForColumn(int columnIndex)
        {
            return GetCellsForColumn(Columns[columnIndex]);
        }

        private List<MatrixCell> GetAllCellsForColumn(int columnIndex)
        {
            return GetAllCellsForColumn(Columns[columnIndex]);
        }

        /// <summary>
        /// Gathers each distinct viewer once: from columns first, then rows, then individual cells.
        /// </summary>
        public List<CellViewer> GetAllCellViewers()
        {
            List<CellViewer> cellViewers = new List<CellViewer>();
            foreach (Matrix.BaseComponents.Column column in columnCollection.AllColumns)
            {
                if (column.CellViewer != null && !cellViewers.Contains(column.CellViewer))
                {
                    cellViewers.Add(column.CellViewer);
                }
            }
            foreach (Matrix.BaseComponents.Row row in rowCollection.AllRows)
            {
                if (row.CellViewer != null && !cellViewers.Contains(row.CellViewer))
                {
                    cellViewers.Add(row.CellViewer);
                }

                foreach (Matrix.BaseComponents.MatrixCell cell in row.Cells.AllCells)
                {
                    if (cell.CellViewer != null && !cellViewers.Contains(cell.CellViewer))
                    {
                        cellViewers.Add(cell.CellViewer);
                    }
                }
            }
            return cellViewers;
        }

        /// <summary>
        /// Collects one cell per value column for the row; a text or spacer row returns its
        /// spanning cell once per column.
        /// </summary>
        private List<MatrixCell> GetAllValueCellsForRow(int rowIndex)
        {
            List<MatrixCell> matrixCells = new List<MatrixCell>();
            for (int i = 0; i < Columns.Count; i++)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(rowIndex, i);
                if (valueCell != null)
                {
                    matrixCells.Add(valueCell);
                }
            }
            return matrixCells;
        }

        /// <summary>
        /// Reports the table size only when both value collections can calculate positions, so
        /// batched adds and removes don't send many interim sizes.
        /// </summary>
        internal void SetNewSize()
        {
            Size size = GetTableSize();
            if (OnTableSizeChanged != null && Rows.CanCalculate && Columns.CanCalculate)
            {
                OnTableSizeChanged(size);
            }
        }

        /// <summary>
        /// Size from the grid's location to the last value row's bottom and last value column's
        /// right edge, plus one pixel for the closing line. Example: location (0, 0), last row
        /// bottom 200, last column right 300 give 301 by 201. An empty axis falls back to the
        /// default cell size.
        /// </summary>
        public Size GetTableSize()
        {
            Matrix.BaseComponents.Row row = Rows.LastRow;
            int height = row != null ? (row.AbsoluteBottom - Location.Y) : cellSize.Height;
            Matrix.BaseComponents.Column column = Columns.LastColumn;
            int width = column != null ? (column.AbsoluteRight - Location.X) : cellSize.Width;
            return new Size(width + 1, height + 1);
        }

        /// <summary>
        /// Moves the listed rows to the target index, last row first. The target is lowered by one
        /// each time the row just moved ends up with an index below it. Gesture state is reset
        /// afterwards, because this is used to finish a drop.
        /// </summary>
        public void MoveRows(List<Matrix.BaseComponents.Row> rowList, int newIndex)
        {
            SuspendPaint();
            int dif = newIndex;
            for (int i = rowList.Count - 1; i >= 0; i--)
            {
                Rows.MoveRow(rowList[i], dif);
                if (rowList[i].Index < dif)
                {
                    dif--;
                }
            }
            ResumePaint();
            currentEvent = MatrixEvents.None;
        }

        /// <summary>
        /// Searches header and value columns alike for an exact field id match.
        /// </summary>
        public List<Matrix.BaseComponents.Column> GetColumnsForFieldID(string fieldID)
        {
            List<Matrix.BaseComponents.Column> columns = new List<Matrix.BaseComponents.Column>();
            foreach (Matrix.BaseComponents.Column column in columnCollection.AllColumns)
            {
                if (column.ColumnProperty.FieldID == fieldID)
                {
                    columns.Add(column);
                }
            }
            return columns;
        }

        /// <summary>
        /// The requested size is not used; the real table size is returned.
        /// </summary>
        public virtual Size CheckSize(Size size)
        {
            return GetTableSize();
        }

        /// <summary>
        /// Collects the property objects of the value columns in column order.
        /// </summary>
        public List<ColumnProperty> GetColumnProperties()
        {
            List<ColumnProperty> columnProperties = new List<ColumnProperty>();
            foreach (Matrix.BaseComponents.Column column in columnCollection.Columns)
            {
                columnProperties.Add(column.ColumnProperty);
            }
            return columnProperties;
        }

        /// <summary>
        /// Converts columns to heading entries; each entry's VisibleIndex is the column's current
        /// index.
        /// </summary>
        public static List<QuotelistColumnProperty> GetQuotelistColumnProperties(Matrix.BaseComponents.Columns columns)
        {
            List<QuotelistColumnProperty> quotelistColumnProperties = new List<QuotelistColumnProperty>();
            foreach (Matrix.BaseComponents.Column column in columns)
            {
                QuotelistColumnProperty colProp = ColumnProperty.GetQuotelistColumnProperty(column.ColumnProperty);
                colProp.VisibleIndex = column.Index;
                quotelistColumnProperties.Add(colProp);
            }
            return quotelistColumnProperties;
        }

        public List<QuotelistColumnProperty> GetQuotelistColumnProperties()
        {
            return GetQuotelistColumnProperties(columnCollection.Columns);
        }

        /// <summary>
        /// Saves the value columns under a user heading name. When a standard heading name is
        /// given, mappings for that user heading are deleted first and then one new mapping is
        /// added.
        /// </summary>
        public void SaveUserHeading(string userHeadingName, string standardHeadingName)
        {
            HeadingsManager.HeadingsManager.Instance.SaveUserHeading(userHeadingName, GetQuotelistColumnProperties(columnCollection.Columns));
            if (!string.IsNullOrEmpty(standardHeadingName))
            {
                HeadingsManager.HeadingsManager.Instance.DeleteUserHeadingMapping(match => match.UserHeaderName.Equals(userHeadingName));
                HeadingsManager.HeadingsManager.Instance.AddUserHeadingMapping(new UserHeadingMapping(userHeadingName, standardHeadingName));
            }
        }

        /// <summary>
        /// Builds column properties from a named heading through a standard quote-list header
        /// object.
        /// </summary>
        public static List<ColumnProperty> ReadColumnsFromHeading(string heading, bool userOverridable)
        {
            List<ColumnProperty> columnProperties = new List<ColumnProperty>();
            StandardQuoteListHeader standardQuoteListHeader = new StandardQuoteListHeader();
            List<QuotelistColumnProperty> quotelistColumnProperties = standardQuoteListHeader.CreateColumnListFromHeading(heading, userOverridable);
            foreach (QuotelistColumnProperty quotelistColumnProperty in quotelistColumnProperties)
            {
                ColumnProperty columnProperty = ColumnProperty.GetColumnProperty(quotelistColumnProperty);
                columnProperties.Add(columnProperty);
            }
            return columnProperties;
        }

        /// <summary>
        /// Converts the heading entries to column properties and builds the columns from them.
        /// </summary>
        public void CreateColumns(List<QuotelistColumnProperty> qlColumnProperties, bool clearColumns)
        {
            List<ColumnProperty> columnProperties = new List<ColumnProperty>();
            foreach (QuotelistColumnProperty qlColumnProperty in qlColumnProperties)
            {
                columnProperties.Add(ColumnProperty.GetColumnProperty(qlColumnProperty));
            }
            CreateColumns(columnProperties, clearColumns);
        }

        /// <summary>
        /// Builds value columns from properties in one suspension, optionally removing the existing
        /// ones first. A column-header row is added when one of the existing or new columns has a
        /// name. New columns are appended at the end and their viewers registered with the painter
        /// collection.
        /// </summary>
        public void CreateColumns(List<ColumnProperty> columnProperties, bool clearColumns)
        {
            SuspendPaint();
            Columns.SuspendAddRemove();

            if (clearColumns)
            {
                for (int i = Columns.Count - 1; i >= 0; i--)
                {
                    DeleteColumn(i);
                }
            }
            // The header-row lookup by id gives null when no column-header row exists.
            bool createColumnHeader = HeaderRows[ColumnHeaderId] != null;
            if (!createColumnHeader)
            {
                foreach (Matrix.BaseComponents.Column column in Columns)
                {
                    if (!string.IsNullOrEmpty(column.ColumnProperty.ColumnName))
                    {
                        createColumnHeader = true;
                        break;
                    }
                }
                foreach (ColumnProperty columnProperty in columnProperties)
                {
                    if (!string.IsNullOrEmpty(columnProperty.ColumnName))
                    {
                        createColumnHeader = true;
                        break;
                    }
                }
            }

            if (createColumnHeader)
            {
                if (HeaderRows[ColumnHeaderId] == null)
                {
                    // AddHeaderRow gives the row at index 0 this id already; adding it here as
                    // well makes sure the new row carries it.
                    Matrix.BaseComponents.Row row = AddHeaderRow(0);
                    HeaderRows.AddIdToElement(row, ColumnHeaderId);
                }
            }

            int columnIndex = Columns.Count;
            foreach (ColumnProperty columnProperty in columnProperties)
            {
                AddColumn(columnIndex, columnProperty);
                // Registers the viewer of the column just created, found at its append position.
                PainterCollection.AddPainterConsumer(Columns[columnIndex].CellViewer);
                columnIndex++;
            }

            Columns.ResumeAddRemove();
            ResumePaint();
        }

        public void CreateColumnsFromHeading(string heading, bool userOverridable, bool clearColumns)
        {
            List<ColumnProperty> columnProperties = ReadColumnsFromHeading(heading, userOverridable);
            CreateColumns(columnProperties, clearColumns);
        }

        /// <summary>
        /// Turns off marking, sorting, manual width changes, the rubber band and moving of columns
        /// and rows, leaving a read-only grid.
        /// </summary>
        public void SetPropertiesForOnlyDisplayTable()
        {
            CanMarkSelectedElement = false;
            CanSortColumns = false;
            CanColumnWidthManuallChange = false;
            canDrawReversibleFrame = false;
            CanMoveColumns = false;
            CanMoveRows = false;
        }

        public void CreateBaseDisplayTable(string[][] columnInfos)
        {
            CreateBaseDisplayTable(columnInfos, AutoSizeMode.OptimizeSize, AutoSizeMode.OptimizeSize);
        }

        /// <summary>
        /// Builds a read-only table from pairs of translated header name and field id. Each column
        /// gets near-near text, no sorting, and its field id as element id. The header row gets the
        /// header font and a 14-pixel minimum. One value row without split is inserted at the top,
        /// then the table is fitted to the visible area.
        /// </summary>
        public void CreateBaseDisplayTable(string[][] columnInfos, AutoSizeMode rowsAutoSizeMode, AutoSizeMode columnsAutoSizeMode)
        {
            ColumnWidthType = MarketManager.Ui.Matrix.ColumnWidthType.Table;
            SetPropertiesForOnlyDisplayTable();
            SuspendPaint();
            List<ColumnProperty> columns = new List<ColumnProperty>();
            foreach (string[] columnInfo in columnInfos)
            {
                ColumnProperty property = new ColumnProperty();
                property.ColumnName = Translator.Translation(columnInfo[0]);
                property.FieldID = columnInfo[1];
                property.TextOptions = TextOptions.NearNear;
                property.AllowSorting = false;
                columns.Add(property);
            }
            CreateColumns(columns, true);
            foreach (Column column in Columns)
            {
                Columns.AddIdToElement(column, column.ColumnProperty.FieldID);
            }
            HeaderRows[0].StyleProperties.Add(Base.StylePropertyName.PainterFont, PainterFont.TableHeader);
            HeaderRows[0].CellViewer.TextOptions = TextOptions.NearCenter;
            HeaderRows[0].MinHeight = 14;
            Matrix.BaseComponents.Row row = AddValueRow(0, false);
            row.Split = 0;
            row.MinHeight = 14;
            rowCollection.AutoSizeMode = rowsAutoSizeMode;
            columnCollection.AutoSizeMode = columnsAutoSizeMode;
            OptimizeTableSize(GetVisibleRectangle().Size, null);
            ResumePaint();
        }

        public void SetSelectedFrameToEmpty()
        {
            selectionRect = Rectangle.Empty;
        }

        /// <summary>
        /// Applies an appearance with the paint flag cleared so the autosizing inside doesn't
        /// repaint. Text cells in header and value rows are refreshed only when the appearance
        /// supplies selection colours, content and text-row settings. The flag is then restored and
        /// the whole control repainted.
        /// </summary>
        public virtual void ApplyAppearance(IAppearance appearance)
        {
            bool baseCanPaint = canPaint;
            canPaint = false;
            this.appearance = appearance;
            if (canAutoSizeColumns)
            {
                AutoSizeColumns(false);
            }
            if (canAutoSizeRows)
            {
                AutoSizeRows();
            }
            if (appearance is ISelectionColorsAppearance && appearance is IContentAppearance && appearance is ITableTextRowAppearance)
            {
                TextRowDisplayAppearance defaultAppearance = new TextRowDisplayAppearance(appearance);
                // ï¿½ndert Ausehen aller TextCell in aktuellem Layout
                foreach (Matrix.BaseComponents.Row row in HeaderRows)
                {
                    if (row.RowType == RowType.TextRow)
                    {
                        Matrix.BaseComponents.TextCell textCell = GetTextCell(row.Index);
                        RefreshTextCellProperties(textCell, defaultAppearance, textCell.UserAppearanceSettings);
                    }
                }
                foreach (Matrix.BaseComponents.Row row in Rows)
                {
                    if (row.RowType == RowType.TextRow)
                    {
                        Matrix.BaseComponents.TextCell textCell = GetTextCell(row.Index);
                        RefreshTextCellProperties(textCell, defaultAppearance, textCell.UserAppearanceSettings);
                    }
                }
            }
            canPaint = baseCanPaint;
            PaintWholeControl();
        }

        /// <summary>
        /// Autosizes columns in one suspension. OptimizeSize mode fits them to the control width.
        /// Matrix layout gives every column the widest fitted width. Otherwise each visible column
        /// is fitted alone, header columns first, with value columns starting after the header end.
        /// </summary>
        public virtual void _AutoSizeColumns(bool forceAutosize)
        {
            SuspendPaint();

            if (columnCollection.AutoSizeMode == AutoSizeMode.OptimizeSize)
            {
                OptimizeColumnWidths(Width, forceAutosize);
            }
            else
            {
                selectionRect = Rectangle.Empty;
                if (columnWidthType == ColumnWidthType.Matrix)
                {
                    int maxColumnWidth = columnCollection.GetMaxFittedColumnWidth();
                    columnCollection.SetColumnWidth(columnCollection.AllColumns, maxColumnWidth);
                }
                else
                {
                    for (int i = 0; i < columnCollection.HeaderColumns.Count; i++)
                    {
                        if (columnCollection.HeaderColumns[i].ColumnProperty.Visible)
                        {
                            AutoSizeColumn(columnCollection.HeaderColumns[i], forceAutosize);
                        }
                    }
                    Columns.BeginAbsolutePosition = columnCollection.GetHeaderEndPosition();
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        if (Columns[i].ColumnProperty.Visible)
                        {
                            AutoSizeColumn(Columns[i], forceAutosize);
                        }
                    }
                }
            }
            InitVisibleRange();
            if (OnTableSizeChanged != null)
            {
                OnTableSizeChanged(GetTableSize());
            }
            ResumePaint();
        }

        /// <summary>
        /// Delegates to the column collection and reports the resulting table size.
        /// </summary>
        public virtual void AutoSizeColumns(bool forceAutosize)
        {
            columnCollection.AutoSizeColumns(forceAutosize);
            if (OnTableSizeChanged != null)
            {
                OnTableSizeChanged(GetTableSize());
            }
        }

        public void AutoSizeColumns()
        {
            AutoSizeColumns(true);
        }

        /// <summary>
        /// Fits one column to its content; the selection frame is cleared because cell positions
        /// shift.
        /// </summary>
        public void AutoSizeColumn(Matrix.BaseComponents.Column column, bool forceAutosize)
        {
            SetSelectedFrameToEmpty();
            columnCollection.AutoSizeElement(column, forceAutosize);
        }

        /// <summary>
        /// Autosizes columns and rows, each only when its own option allows it.
        /// </summary>
        public void AutoSizeTable()
        {
            if (canAutoSizeColumns)
            {
                AutoSizeColumns(false);
            }
            if (canAutoSizeRows)
            {
                AutoSizeRows();
            }
        }

        /// <summary>
        /// In FittedSize mode each row gets its fitted height, adjusted by GetOptimizeRowHeight and
        /// MinRowHeight, and value rows restart under the header rows. Any other mode spreads the
        /// control height over the rows. Needs a parent container for measuring in FittedSize mode.
        /// </summary>
        public void AutoSizeRows()
        {
            SuspendPaint();
            if (rowCollection.AutoSizeMode == AutoSizeMode.FittedSize)
            {
                SetSelectedFrameToEmpty();
                HeaderRows.SuspendAddRemove();
                foreach (Matrix.BaseComponents.Row row in HeaderRows)
                {
                    int height = row.GetFittedHeight(ParentContainer.GdiGraphics);
                    row.Height = GetOptimizeRowHeight(RowHeightOptimized, height, MinRowHeight);
                }
                HeaderRows.ResumeAddRemove();
                if (HeaderRows.Count > 0)
                {
                    Rows.BeginAbsolutePosition = HeaderRows.LastRow.Absolute.End;
                }
                Rows.SuspendAddRemove();
                foreach (Matrix.BaseComponents.Row row in Rows)
                {
                    int height = row.GetFittedHeight(ParentContainer.GdiGraphics);
                    row.Height = GetOptimizeRowHeight(RowHeightOptimized, height, MinRowHeight);
                }
                Rows.ResumeAddRemove();
            }
            else
            {
                OptimizeRowHeights(Height);
            }
            InitVisibleRange();
            ResumePaint();
        }

        /// <summary>
        /// Sets a visible row to the tallest fitted height among its cells in visible columns;
        /// invisible rows keep their height.
        /// </summary>
        public void AutoSizeRow(Matrix.BaseComponents.Row row)
        {
            if (row.Visible)
            {
                if (columnWidthType == ColumnWidthType.Table)
                {
                    row.Height = GetRowFittedHeight(row);
                }
                else
                {
                    row.Height = GetRowFittedHeight(row);
                }
            }
        }

        /// <summary>
        /// Fits columns to the control width without forcing columns that don't allow autosizing.
        /// </summary>
        public void OptimizeColumnWidths(int controlWidth)
        {
            SetSelectedFrameToEmpty();
            OptimizeColumnWidths(controlWidth, false);
        }

        public void OptimizeColumnWidths(int controlWidth, bool forceAutoSize)
        {
            SetSelectedFrameToEmpty();
            columnCollection.OptimizeColumnWidths(controlWidth, forceAutoSize);
        }

        /// <summary>
        /// Returns 0 when the row has no cell in a visible column.
        /// </summary>
        public int GetRowFittedHeight(Matrix.BaseComponents.Row row)
        {
            int newHeight = 0;
            foreach (Matrix.BaseComponents.ValueCell cell in row.Cells.AllCells)
            {
                if (cell.Column.Visible)
                {
                    newHeight = Math.Max(newHeight, GetFittedSize(cell).Height);
                }
            }
            return newHeight;
        }

        /// <summary>
        /// Collects the Field values of selected non-header cells in selection order, keeping
        /// duplicates.
        /// </summary>
        public virtual FieldLists GetSelectedFields()
        {
            FieldLists fields = new FieldLists();
            foreach (BaseComponents.ValueCell matrixCell in SelectedCells)
            {
                if (!(matrixCell is HeaderManagerCell))
                {
                    if (matrixCell != null && matrixCell.Value is Field)
                    {
                        fields.Add(matrixCell.Value as Field);
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Collects the distinct field metadata of selected non-header cells in selection order.
        /// </summary>
        public virtual FieldMetaDataList GetFieldMetaDataList()
        {
            FieldMetaDataList list = new FieldMetaDataList();
            foreach (BaseComponents.ValueCell matrixCell in SelectedCells)
            {
                if (!(matrixCell is HeaderManagerCell))
                {
                    if (matrixCell.Value is Field)
                    {
                        FieldMetaData metaData = (matrixCell.Value as Field).MetaData;
                        if (!list.Contains(metaData))
                        {
                            list.Add(metaData);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a row-by-column array of the selection for copying and drag-drop. A visible
        /// column-header row and row-header column are put first. Rows mode takes the selected
        /// rows, header rows first, across all visible columns. Rectangle mode takes the distinct
        /// rows and columns of the selected cells. Cells mode returns a single column instead.
        /// Returns null when nothing is selected.
        /// </summary>
        public virtual object[,] GetSelectedObjects()
        {
            if (selectedCells.Count > 0)
            {
                List<Matrix.BaseComponents.Row> rows = new List<Matrix.BaseComponents.Row>();
                List<Matrix.BaseComponents.Column> columns = new List<Matrix.BaseComponents.Column>();
                if (ColumnManagerRow != null && ColumnManagerRow.Visible)
                {
                    rows.Add(ColumnManagerRow);
                }
                if (RowManagerColumn != null && RowManagerColumn.Visible)
                {
                    columns.Add(RowManagerColumn);
                }
                if (selectedType == SelectedType.Rows)
                {
                    foreach (Matrix.BaseComponents.Row row in selectedRows)
                    {
                        if (!rows.Contains(row))
                        {
                            rows.Add(row);
                        }
                    }
                    rows.Sort(RowIndexSortComparison);
                    for (int i = 0; i < Columns.VisibleColumns.Count; i++)
                    {
                        columns.Add(Columns.VisibleColumns[i]);
                    }
                }
                else if (selectedType == SelectedType.Rectangle)
                {
                    foreach (Matrix.BaseComponents.ValueCell matrixCell in selectedCells)
                    {
                        if (!rows.Contains(matrixCell.Row))
                        {
                            rows.Add(matrixCell.Row);
                        }
                        if (!columns.Contains(matrixCell.Column))
                        {
                            columns.Add(matrixCell.Column);
                        }
                    }
                }
                else if (selectedType == SelectedType.Cells)
                {
                    return GetSelectedObjects(selectedCells);
                }

                // Text rows fill only their first slot and spacer rows an empty string; the rest
                // of those rows stays null.
                object[,] values = new object[rows.Count, columns.Count];
                int rowCount = 0;
                foreach (Matrix.BaseComponents.Row row in rows)
                {
                    int columnCount = 0;
                    switch (row.RowType)
                    {
                        case RowType.ValueRow:
                        case RowType.HeaderRow:
                            foreach (Matrix.BaseComponents.Column column in columns)
                            {
                                values[rowCount, columnCount] = GetCellObject(row.Cells[column]);
                                columnCount++;
                            }
                            break;
                        case RowType.TextRow:
                            values[rowCount, columnCount] = GetTextCell(row.Index).Text;
                            break;
                        case RowType.SpacerRow:
                            values[rowCount, columnCount] = "";
                            break;
                    }
                    rowCount++;
                }
                return values;
            }
            else return null;
        }

        /// <summary>
        /// Fills an N by 1 array from selectedCells in selection order.
        /// </summary>
        protected virtual object[,] GetSelectedObjects(List<MatrixCell> cells)
        {
            object[,] values = new object[selectedCells.Count, 1];
            int count = 0;
            foreach (MatrixCell cell in selectedCells)
            {
                values[count, 0] = GetCellObject(cell);
                count++;
            }
            return values;
        }

        /// <summary>
        /// Returns a Field value as is, so receivers get the live object; anything else becomes the
        /// text the viewer would display.
        /// </summary>
        protected virtual object GetCellObject(MatrixCell cell)
        {
            if (cell.Value is Field)
            {
                return cell.Value as Field;
            }
            else
            {
                return cell.CellViewer.GetCellText(cell);
            }
        }

        /// <summary>
        /// A cell not attached to a row and column counts as invisible.
        /// </summary>
        public bool IsCellVisible(Matrix.BaseComponents.ValueCell cell)
        {
            if (cell.Row == null || cell.Column == null)
            {
                return false;
            }
            return columnCollection.IsColumnDisplayed(cell.Column) && rowCollection.IsRowDisplayed(cell.Row);
        }

        /// <summary>
        /// Clears value, text and change state of every cell at a value row and value column,
        /// inside one paint suspension.
        /// </summary>
        public void ClearCellValues()
        {
            SuspendPaint();
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                foreach (Matrix.BaseComponents.Column column in Columns)
                {
                    row.Cells[column].Value = null;
                    row.Cells[column].Text = "";
                    row.Cells[column].FieldChange = FieldChange.Undefined;
                }
            }
            ResumePaint();
        }

        /// <summary>
        /// Rows mode only. New rows are added and flagged, and rows already selected are toggled
        /// off by Ctrl without Shift when allowed. selectedCells is then rebuilt from every cell of
        /// every selected row, and the result is flushed.
        /// </summary>
        private void SetSelectedRows(GdiGraphics gdiGraphics, List<Matrix.BaseComponents.Row> clickedRows, bool canDeselect)
        {
            if (selectedType == SelectedType.Rows)
            {
                foreach (Matrix.BaseComponents.Row newRow in clickedRows)
                {
                    if (!selectedRows.Contains(newRow))
                    {
                        selectedRows.Add(newRow);
                        newRow.IsSelected = true;
                    }
                    else
                    {
                        if (IsKeyPressed(Keys.Control) && !IsKeyPressed(Keys.Shift) && canDeselect)
                        {
                            selectedRows.Remove(newRow);
                            newRow.IsSelected = false;
                        }
                    }
                }
                ClearSelectedCells();
                foreach (Matrix.BaseComponents.Row newRow in selectedRows)
                {
                    foreach (ValueCell cell in newRow.Cells.AllCells)
                    {
                        AddSelectedCell(cell);
                    }
                }
                Flush(gdiGraphics);
            }
        }

        /// <summary>
        /// Collects the cells in the clamped rectangle between the two points; Rows mode gets an
        /// empty list.
        /// </summary>
        protected virtual List<MatrixCell> GetCells(Point point1, Point point2)
        {
            List<MatrixCell> list = new List<MatrixCell>();
            if (selectedType == SelectedType.Rectangle || selectedType == SelectedType.Cells)
            {
                return GetAllCellsForRectangle(GetRectangleForPoints(point1, point2));
            }
            return list;
        }

        /// <summary>
        /// Cells mode only. New cells are added and styled as selected, and cells already selected
        /// are toggled off by Ctrl without Shift when allowed. Null entries are skipped.
        /// </summary>
        protected void SetSelectedCells(GdiGraphics gdiGraphics, List<MatrixCell> clickedCells, bool canDeselect)
        {
            if (selectedType == SelectedType.Cells)
            {
                foreach (MatrixCell newCell in clickedCells)
                {
                    if (newCell == null)
                    {
                        continue;
                    }
                    if (!selectedCells.Contains(newCell))
                    {
                        selectedCells.Add(newCell);
                        newCell.IsSelected = true;
                        newCell.StyleProperties.Add(Base.StylePropertyName.IsSelected, true);
                    }
                    else
                    {
                        if (IsKeyPressed(Keys.Control) && !IsKeyPressed(Keys.Shift) && canDeselect)
                        {
                            selectedCells.Remove(newCell);
                            newCell.IsSelected = false;
                            newCell.StyleProperties.Remove(Base.StylePropertyName.IsSelected);
                        }
                    }
                }
                Flush(gdiGraphics);
            }
        }

        /// <summary>
        /// Reads the live modifier state instead of the event's, so the check works from any
        /// handler.
        /// </summary>
        protected bool IsKeyPressed(Keys key)
        {
            return (Control.ModifierKeys & key) == key;
        }

        /// <summary>
        /// Fills a data object for drag-drop or copy. In Rows mode the selected rows are sorted
        /// header-first, selectedCells is rebuilt from their visible value cells (text rows add
        /// their text cell, spacer rows nothing), and the row list is stored under its own type.
        /// FillDataObject then adds the common formats.
        /// </summary>
        public virtual void InitDataObject(DataObject dataObject)
        {
            if (selectedType == SelectedType.Rows)
            {
                selectedRows.Sort(RowIndexSortComparison);
                ClearSelectedCells();
                foreach (Matrix.BaseComponents.Row row in selectedRows)
                {
                    switch (row.RowType)
                    {
                        case RowType.ValueRow:
                        case RowType.HeaderRow:
                            foreach (Matrix.BaseComponents.Column column in Columns)
                            {
                                if (column.ColumnProperty.Visible)
                                {
                                    AddSelectedCell(row.Cells[column]);
                                }
                            }
                            break;
                        case RowType.TextRow:
                            AddSelectedCell(GetTextCell(row.Index));
                            break;
                        case RowType.SpacerRow:
                            break;
                    }
                }
                dataObject.SetData(typeof(List<Matrix.BaseComponents.Row>), selectedRows);
            }
            FillDataObject(dataObject);
        }

        /// <summary>
        /// Right edge of the last visible column and bottom of the last visible row, capped at the
        /// control height; missing ones fall back to the default cell size.
        /// </summary>
        private Point GetLastVisiblePoint()
        {
            int height = cellSize.Height;
            int width = cellSize.Width;
            if (Columns.LastVisibleColumn != null)
            {
                width = Columns.LastVisibleColumn.Right;
            }
            if (Rows.LastVisibleRow != null)
            {
                height = Rows.LastVisibleRow.Bottom;
            }
            return new Point(width, Math.Min(height, Size.Height));
        }

        public int GetAutoSizeColumnsWidth(bool forceAutosize)
        {
            return columnCollection.GetAutoSizeColumnsWidth(forceAutosize);
        }

        /// <summary>
        /// Reports the current table size and repaints the whole control.
        /// </summary>
        public void CheckTableSize()
        {
            if (OnTableSizeChanged != null)
            {
                OnTableSizeChanged(GetTableSize());
            }
            PaintWholeControl();
        }

        /// <summary>
        /// Column position changes are not handled here; subclasses may set handled.
        /// </summary>
        protected virtual void OnColumnPositionChanging(BaseTableElementCollection<Matrix.BaseComponents.Column> collection, out bool handled)
        {
            handled = false;
        }

        /// <summary>
        /// Opens the text-row editor with the cell's settings and text, applies them when the
        /// dialog returns OK, and disposes the editor.
        /// </summary>
        public void ShowDialogForTextRow(Matrix.BaseComponents.TextCell textCell, IConfigAppearance configAppearance, TextRowDisplayAppearance textRowAppearance)
        {
            TextRowEditor editor = new TextRowEditor(textCell.DefaultAppearance);
            editor.DefaultAppearance = textRowAppearance;
            editor.UserAppearanceSettings = textCell.UserAppearanceSettings;
            editor.RowText = textCell.Text;
            if (ThemeDialog.ShowConfigControl(editor, AppUtils.Translations["QUOTELIST_Textzeile bearbeiten"]) == DialogResult.OK)
            {
                SetCellPropertiesFromTextEditor(editor, textCell, textRowAppearance);
            }
            editor.Dispose();
            editor = null;
        }

        /// <summary>
        /// Sorts the value rows by the collection's sorted column, in that column's direction;
        /// without a sorted column nothing happens.
        /// </summary>
        public void SortGrid()
        {
            BaseComponents.Column column = columnCollection.SortedColumn;
            if (column != null)
            {
                SortGrid(column, new CellComparer(column.ColumnProperty.SortDirection));
            }
        }

        public void SortGrid(Matrix.BaseComponents.Column column, System.Collections.IComparer comparer)
        {
            SortRows(0, Rows.Count, column, comparer);
        }

        /// <summary>
        /// Sorts a range of value rows by one column's cell values. The rows and values are
        /// collected, sorted, given consecutive target indexes from rowIndexBegin, and then moved
        /// one by one. Each move puts the next row into the next slot, so positions already filled
        /// stay in place.
        /// </summary>
        public void SortRows(int rowIndexBegin, int count, Matrix.BaseComponents.Column column, System.Collections.IComparer comparer)
        {
            List<RowInfo> rowInfos = new List<RowInfo>();
            // A range outside the value rows raises ArgumentException before anything changes.
            if (rowIndexBegin < 0 || rowIndexBegin + count > Rows.Count)
            {
                throw new ArgumentException("TableGrid.SortRows: falsche Parameter: rowIndexBegin = " + rowIndexBegin.ToString() + " count: " + count.ToString());
            }
            for (int i = rowIndexBegin; i < rowIndexBegin + count; i++)
            {
                object val = GetValueCell(Rows[i], column).Value;
                rowInfos.Add(new RowInfo(Rows[i], val));
            }
            BubbleSort(rowInfos, comparer);
            for (int i = 0; i < count; i++)
            {
                rowInfos[i].NewRowIndex = i + rowIndexBegin;
            }
            SuspendPaint();
            Rows.SuspendAddRemove();
            foreach (RowInfo ri in rowInfos)
            {
                Rows.MoveRow(ri.Row, ri.NewRowIndex);
            }
            Rows.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Sorts by repeated passes until one pass makes no swap. firstInfo holds the previous
        /// element, so each element is compared with its neighbour and moved up when the comparer
        /// returns exactly -1. Example ascending: values 3, 1, 2 become 1, 3, 2 and then 1, 2, 3 in
        /// the first pass; the second pass finds nothing. Equal values never swap.
        /// </summary>
        private void BubbleSort(List<RowInfo> rowInfos, System.Collections.IComparer comparer)
        {
            if (rowInfos.Count > 0)
            {
                bool swapped = false;
                do
                {
                    swapped = false;
                    RowInfo firstInfo = rowInfos[0];
                    for (int i = 0; i < rowInfos.Count; i++)
                    {
                        int result = comparer.Compare(rowInfos[i].Value, firstInfo.Value);
                        switch (result)
                        {
                            case -1:
                                rowInfos[i - 1] = rowInfos[i];
                                rowInfos[i] = firstInfo;
                                swapped = true;
                                break;
                            case 0:
                                break;
                            case 1:
                                break;
                        }
                        firstInfo = rowInfos[i];
                    }
                } while (swapped);
            }
        }

        /// <summary>
        /// Exports the grid as one report table: column widths, then one report row per visible row
        /// or split. The last header-type row becomes the grid's header row and is kept in the row
        /// list as well.
        /// </summary>
        public virtual IReportObject[] GetReportObjects()
        {
            List<IReportObject> reportObjects = new List<IReportObject>();
            ReportGrid grid = new ReportGrid();
            List<object> reportColumns = GetReportColumns();
            InitReportColumns(reportColumns, grid);
            List<object> reportRows = GetReportRows();
            foreach (object row in reportRows)
            {
                ReportGridRow reportGridRow = GetReportGridRow(row, reportColumns);
                if (row is Matrix.BaseComponents.Row && (((Matrix.BaseComponents.Row)row).RowType == RowType.HeaderRow))
                {
                    grid.HeaderRow = reportGridRow;
                }
                grid.Rows.Add(reportGridRow);
            }
            reportObjects.Add(new ReportTable(grid, ReportControlInsertType.ToBottom, false, 0, 0));
            reportColumns.Clear();
            reportRows.Clear();
            return reportObjects.ToArray();
        }

        /// <summary>
        /// beinhaltet Split
        /// </summary>
        internal void InitReportColumns(List<object> reportColumns, ReportGrid headerGrid)
        {
            // Each grid column gets 5 extra pixels of width; an int entry is a split gap and
            // becomes an empty column of that width.
            int addSpace = 5;
            CellAppearance appearance = new CellAppearance();

            foreach (object obj in reportColumns)
            {
                if (obj is Matrix.BaseComponents.Column)
                {
                    Matrix.BaseComponents.Column column = (Matrix.BaseComponents.Column)obj;
                    headerGrid.AddColumn(new ReportGridColumn("", appearance, column.Width + addSpace));
                }
                else if (obj is int)
                {
                    headerGrid.AddColumn(new ReportGridColumn("", appearance, (int)obj));
                }
            }
        }

        /// <summary>
        /// Builds one report row. A grid row yields styled cells from its viewers, with one empty
        /// cell for each split column. An int yields a gap row of that height made of empty cells.
        /// </summary>
        public ReportGridRow GetReportGridRow(object obj, List<object> reportColumns)
        {
            ReportGridCell cell;
            ReportGridRow reportGridRow = new ReportGridRow();
            if (obj is Matrix.BaseComponents.Row)
            {
                Matrix.BaseComponents.Row row = (Matrix.BaseComponents.Row)obj;
                reportGridRow.RowHeight = row.Height;
                switch (row.RowType)
                {
                    case RowType.ValueRow:
                    case RowType.HeaderRow:
                        for (int i = 0; i < reportColumns.Count; i++)
                        {
                            CellAppearance cellAppearance = new CellAppearance();
                            if (reportColumns[i] is Matrix.BaseComponents.Column)
                            {
                                int tmpIndex = ((Matrix.BaseComponents.Column)reportColumns[i]).Index;
                                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, (Matrix.BaseComponents.Column)reportColumns[i]);
                                // Bar, image and star cells are painted into the report by a paint manager.
                                if (valueCell.CellViewer != null && (((valueCell.CellViewer is BarCellViewer) || (valueCell.CellViewer is ImageOrTextCellViewer)) || (valueCell.CellViewer is StarCellViewer)))
                                {
                                    TableCellPaintManager paintManager = new TableCellPaintManager(valueCell, "Paint", ParentContainer, valueCell.CellViewer);
                                    cell = new ReportGridCell("", cellAppearance);
                                    cell.TableCellPaintManager = paintManager;
                                    valueCell.CellViewer.ApplyBorder(cell, valueCell, borderType);
                                    reportGridRow.Cells.Add(cell);
                                }
                                else
                                {
                                    cell = new ReportGridCell();
                                    valueCell.CellViewer.ApplyCell(cell, valueCell);
                                    valueCell.CellViewer.ApplyBorder(cell, valueCell, borderType);
                                    reportGridRow.Cells.Add(cell);
                                }
                            }
                            else
                            {
                                // A split column gets an empty cell that borrows the border of the
                                // next column's cell and always has a right border.
                                cell = GetDummyReportCell();
                                if (reportColumns.Count > i + 1)
                                {
                                    int tmpIndex = ((Matrix.BaseComponents.Column)reportColumns[i + 1]).Index;
                                    Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, (Matrix.BaseComponents.Column)reportColumns[i + 1]);
                                    valueCell.CellViewer.ApplyBorder(cell, valueCell, borderType);
                                    cell.CellBorders = CellBorder.Right;
                                }
                                reportGridRow.Cells.Add(cell);
                            }
                        }
                        break;
                    case RowType.TextRow:
                        Matrix.BaseComponents.TextCell textCell = GetTextCell(row.Index);
                        cell = new ReportGridCell();
                        textCell.CellViewer.ApplyCell(cell, textCell);
                        textCell.CellViewer.ApplyBorder(cell, textCell, borderType);
                        reportGridRow.Cells.Add(cell);
                        break;
                    case RowType.SpacerRow:
                        Matrix.BaseComponents.SpacerCell spacerCell = GetSpacerCell(row.Index);
                        cell = new ReportGridCell();
                        // The spacer cell is styled as a table splitter by this grid's painter.
                        painterCollection.GetPainter(this).ApplyTableSplitter(cell);
                        spacerCell.CellViewer.ApplyBorder(cell, spacerCell, borderType);
                        reportGridRow.Cells.Add(cell);
                        break;
                }
            }
            else if (obj is int)
            {
                reportGridRow.RowHeight = (int)obj;
                CellAppearance cellAppearance = new CellAppearance();
                for (int i = 0; i < reportColumns.Count; i++)
                {
                    reportGridRow.Cells.Add(GetDummyReportCell());
                }
            }
            return reportGridRow;
        }

        /// <summary>
        /// Lets the painter apply its default look to a scratch cell, then returns a blank cell
        /// carrying only that background colour.
        /// </summary>
        internal ReportGridCell GetDummyReportCell()
        {
            ReportGridCell cell = new ReportGridCell();
            CellAppearance cellAppearance = new CellAppearance();
            PainterCollection.GetPainter(this).ApplyDefault(cell, "", 0, 0, 0, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
            cellAppearance.CellBackColor = cell.Background;
            return new ReportGridCell("", cellAppearance);
        }

        /// <summary>
        /// Visible header columns, then visible value columns. A positive split is inserted as an
        /// int before its column, so report gaps line up with the grid.
        /// </summary>
        public virtual List<object> GetReportColumns()
        {
            List<object> result = new List<object>();
            foreach (Matrix.BaseComponents.Column column in HeaderColumns)
            {
                if (column.Visible)
                {
                    if (column.Split > 0)
                    {
                        result.Add(column.Split);
                    }
                    result.Add(column);
                }
            }
            foreach (Matrix.BaseComponents.Column column in Columns)
            {
                if (column.Visible)
                {
                    if (column.Split > 0)
                    {
                        result.Add(column.Split);
                    }
                    result.Add(column);
                }
            }
            return result;
        }

        /// <summary>
        /// Visible header rows, then visible value rows. A positive split is inserted as an int
        /// height before its row.
        /// </summary>
        protected virtual List<object> GetReportRows()
        {
            List<object> result = new List<object>();
            foreach (Matrix.BaseComponents.Row row in HeaderRows)
            {
                if (row.Visible)
                {
                    if (row.Split > 0)
                    {
                        result.Add(row.Split);
                    }
                    result.Add(row);
                }
            }
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                if (row.Visible)
                {
                    if (row.Split > 0)
                    {
                        result.Add(row.Split);
                    }
                    result.Add(row);
                }
            }
            return result;
        }

        Matrix.BaseComponents.Rows ITableControl.HeaderRows
        {
            get { return rowCollection.HeaderRows; }
        }

        Matrix.BaseComponents.Columns ITableControl.HeaderColumns
        {
            get { return columnCollection.HeaderColumns; }
        }

        /// <summary>
        /// Queues the row's text cells and visible cells. The counter is raised around the call, so
        /// paint-counter checks made while queueing see a batch in progress.
        /// </summary>
        public void PaintRow(Matrix.BaseComponents.Row row)
        {
            List<MatrixCell> cells = new List<MatrixCell>();
            foreach (Matrix.BaseComponents.ValueCell cell in row.Cells.AllCells)
            {
                if (cell is Matrix.BaseComponents.TextCell || IsCellVisible(cell))
                {
                    cells.Add(cell);
                }
            }
            canPaintCounter++;
            PaintCells(cells);
            canPaintCounter--;
        }

        /// <summary>
        /// Measured by the parent; without a parent, the cell's current size.
        /// </summary>
        public Size GetFittedSize(MatrixCell cell)
        {
            if (ParentContainer != null)
            {
                return ParentContainer.GetFittedSize(this, cell);
            }
            else return cell.RelativeRectangle.Size;
        }

        public Size GetFittedSize(MatrixCell cell, string text)
        {
            return ParentContainer.GetFittedSize(this, cell, text);
        }

        /// <summary>
        /// Measures the text in a 1000 by 100 box with the shared options and the font the cell's
        /// viewer uses.
        /// </summary>
        public Size GetFittedSize(GdiGraphics gdiGraphics, MatrixCell cell, string text)
        {
            return PainterCollection.GetPainter(this).MeasureString(gdiGraphics, text, new Rectangle(0, 0, 1000, 100), 0, 0, fittedSizeTextOptions, cell.CellViewer.GetOptions(cell).Font);
        }

        /// <summary>
        /// Shared options for every GetFittedSize measurement.
        /// </summary>
        private static TextOptions fittedSizeTextOptions = new TextOptions(TextAlignment.NearNear, true, false);

        /// <summary>
        /// In Cells and Rectangle modes each cell loses its selected style and is queued for
        /// repaint; a copy is looped because RemoveSelectedCell changes the list. Rows mode only
        /// empties the list.
        /// </summary>
        public void ClearSelectedCells()
        {
            if (selectedType == SelectedType.Cells || selectedType == SelectedType.Rectangle)
            {
                foreach (MatrixCell cell in selectedCells.ToArray())
                {
                    RemoveSelectedCell(cell);
                }
            }
            selectedCells.Clear();
        }

        /// <summary>
        /// Row flags are reset only while painting is allowed; the lists are always emptied, and
        /// the cells cleared as well.
        /// </summary>
        public void ClearSelectedRows()
        {
            if (canPaint)
            {
                foreach (Matrix.BaseComponents.Row row in selectedRows)
                {
                    row.IsSelected = false;
                }
            }
            selectedRows.Clear();
            ClearSelectedCells();
        }

        /// <summary>
        /// Selects one cell, replacing the selection unless Ctrl is held.
        /// </summary>
        private void InitSelectedCells(Matrix.BaseComponents.Row row, Matrix.BaseComponents.Column column)
        {
            if (!IsKeyPressed(Keys.Control))
            {
                ClearSelectedCells();
            }
            AddSelectedCell(row.Cells[column]);
        }

        /// <summary>
        /// Selects the block of rows and columns, replacing the selection unless Ctrl is held. Text
        /// and spacer rows add their single spanning cell.
        /// </summary>
        private void InitSelectedCells(List<Matrix.BaseComponents.Row> rows, List<Matrix.BaseComponents.Column> columns)
        {
            if (!IsKeyPressed(Keys.Control))
            {
                ClearSelectedCells();
            }
            foreach (Matrix.BaseComponents.Row row in rows)
            {
                switch (row.RowType)
                {
                    case RowType.ValueRow:
                    case RowType.HeaderRow:
                        foreach (Matrix.BaseComponents.Column column in columns)
                        {
                            AddSelectedCell(row.Cells[column]);
                        }
                        break;
                    case RowType.TextRow:
                        AddSelectedCell(GetTextCell(row.Index));
                        break;
                    case RowType.SpacerRow:
                        AddSelectedCell(GetSpacerCell(row.Index));
                        break;
                }
            }
        }

        /// <summary>
        /// The selected style is removed only in the cell modes; the cell is always taken out of
        /// the list and queued.
        /// </summary>
        public void RemoveSelectedCell(MatrixCell cell)
        {
            if (selectedType == SelectedType.Cells || selectedType == SelectedType.Rectangle)
            {
                cell.StyleProperties.Remove(Base.StylePropertyName.IsSelected);
            }
            selectedCells.Remove(cell);
            PaintCell(cell);
        }

        /// <summary>
        /// Doesn't check for duplicates, so callers clear the selection first when needed.
        /// </summary>
        public void AddSelectedCell(Matrix.BaseComponents.ValueCell cell)
        {
            if (selectedType == SelectedType.Cells || selectedType == SelectedType.Rectangle)
            {
                cell.StyleProperties.Add(Base.StylePropertyName.IsSelected, true);
            }
            selectedCells.Add(cell);
            PaintCell(cell);
        }

        /// <summary>
        /// Header rows sort before value rows; rows of the same group sort by index. Example:
        /// header row 1 comes before value row 0.
        /// </summary>
        private int RowIndexSortComparison(Matrix.BaseComponents.Row lhs, Matrix.BaseComponents.Row rhs)
        {
            bool lhsIsHeader = rowCollection.HeaderRows.Contains(lhs);
            bool rhsIsHeader = rowCollection.HeaderRows.Contains(rhs);
            if ((lhsIsHeader && rhsIsHeader) || !lhsIsHeader && !rhsIsHeader)
            {
                return lhs.Index.CompareTo(rhs.Index);
            }
            else if (lhsIsHeader)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Header rows come first in the result, then value rows.
        /// </summary>
        private List<Matrix.BaseComponents.Row> GetAllRowsForRectangle(Rectangle rect)
        {
            List<Matrix.BaseComponents.Row> rows = Rows.GetRowsForRectangle(rect);
            List<Matrix.BaseComponents.Row> headerRows = rowCollection.HeaderRows.GetRowsForRectangle(rect);
            headerRows.AddRange(rows.ToArray());
            return headerRows;
        }

        /// <summary>
        /// Value rows are tested first; header rows only when no value row contains the point.
        /// </summary>
        private Matrix.BaseComponents.Row GetRowForPoint(Point point)
        {
            Matrix.BaseComponents.Row row = Rows.GetRowForPoint(point);
            if (row == null)
            {
                return rowCollection.HeaderRows.GetRowForPoint(point);
            }
            else return row;
        }

        /// <summary>
        /// Every cell at a crossed row and column, skipping complex columns whose cells span
        /// several columns.
        /// </summary>
        public List<MatrixCell> GetAllCellsForRectangle(Rectangle rect)
        {
            List<MatrixCell> allCells = new List<MatrixCell>();
            List<Matrix.BaseComponents.Row> allClickedRows = GetAllRowsForRectangle(rect);
            List<Matrix.BaseComponents.Column> allClickedHeaderColumns = columnCollection.GetAllColumnsForRectangle(rect);
            foreach (Matrix.BaseComponents.Row row in allClickedRows)
            {
                foreach (Matrix.BaseComponents.Column column in allClickedHeaderColumns)
                {
                    if (!(column is ComplexColumn))
                    {
                        allCells.Add(row.Cells[column]);
                    }
                }
            }
            return allCells;
        }

        /// <summary>
        /// Null unless the point hits both a row and a column.
        /// </summary>
        public Matrix.BaseComponents.ValueCell GetCellForPoint(Point point)
        {
            Matrix.BaseComponents.Row clickedRow = GetRowForPoint(point);
            Matrix.BaseComponents.Column clickedHeaderColumn = columnCollection.GetColumnForPoint(point);
            if (clickedRow != null && clickedHeaderColumn != null)
            {
                return GetValueCell(clickedRow, clickedHeaderColumn);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the value of the cell at the row and column and returns that cell; null when either
        /// is missing or has no cell.
        /// </summary>
        public Matrix.BaseComponents.ValueCell SetValueToCell(Matrix.BaseComponents.Row row, Matrix.BaseComponents.Column column, object value)
        {
            if (row != null && column != null)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, column);
                if (valueCell != null)
                {
                    valueCell.Value = value;
                    return valueCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the column up by id; an empty or unknown id returns null.
        /// </summary>
        public Matrix.BaseComponents.ValueCell SetValueToCell(Matrix.BaseComponents.Row row, string columnId, object value)
        {
            if (row != null && !string.IsNullOrEmpty(columnId) && Columns[columnId] != null)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, Columns[columnId]);
                if (valueCell != null)
                {
                    valueCell.Value = value;
                    return valueCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Assigns the values to the row's cells in value-column order from column 0.
        /// </summary>
        public void InitCells(Matrix.BaseComponents.Row row, object[] values)
        {
            int colCount = 0;
            foreach (object obj in values)
            {
                SetValueToCell(row, Columns[colCount], obj);
                colCount++;
            }
        }

        /// <summary>
        /// Values go to the listed columns by position; a null entry skips that value.
        /// </summary>
        public void InitCells(Matrix.BaseComponents.Row row, object[] values, List<Matrix.BaseComponents.Column> columnList)
        {
            int colCount = 0;
            foreach (object obj in values)
            {
                if (columnList[colCount] != null)
                {
                    SetValueToCell(row, columnList[colCount], obj);
                }
                colCount++;
            }
        }

        /// <summary>
        /// Converts the grid border flags for one direction into first, inner and last line flags.
        /// Horizontal uses top, inner and bottom lines (rows); vertical uses left, inner and right
        /// lines (columns).
        /// </summary>
        private static SingleBorderType GetSingleBorderType(BorderType type, bool horizontal)
        {
            SingleBorderType singleBorderType = SingleBorderType.None;
            if (horizontal)
            {
                if ((type & BorderType.HorizontalTopLine) == BorderType.HorizontalTopLine)
                {
                    singleBorderType |= SingleBorderType.FirstLine;
                }
                if ((type & BorderType.HorizontalInnerLines) == BorderType.HorizontalInnerLines)
                {
                    singleBorderType |= SingleBorderType.InnerLines;
                }
                if ((type & BorderType.HorizontalBottomLine) == BorderType.HorizontalBottomLine)
                {
                    singleBorderType |= SingleBorderType.LastLine;
                }
            }
            else
            {
                if ((type & BorderType.VerticalLeftLine) == BorderType.VerticalLeftLine)
                {
                    singleBorderType |= SingleBorderType.FirstLine;
                }
                if ((type & BorderType.VerticalInnerLines) == BorderType.VerticalInnerLines)
                {
                    singleBorderType |= SingleBorderType.InnerLines;
                }
                if ((type & BorderType.VerticalRightLine) == BorderType.VerticalRightLine)
                {
                    singleBorderType |= SingleBorderType.LastLine;
                }
            }
            return singleBorderType;
        }

        #region private production of Tables

        public Matrix.BaseComponents.Columns Columns
        {
            get
            {
                return columnCollection.Columns;
            }
        }

        public Matrix.BaseComponents.Rows Rows
        {
            get
            {
                return rowCollection.Rows;
            }
        }

        public Matrix.BaseComponents.Columns HeaderColumns
        {
            get
            {
                return columnCollection.HeaderColumns;
            }
        }

        public Matrix.BaseComponents.Rows HeaderRows
        {
            get
            {
                return rowCollection.HeaderRows;
            }
        }

        #endregion


        /// <summary>
        /// Calls nest, and each one needs a ResumePaint.
        /// </summary>
        public void SuspendPaint()
        {
            canPaintCounter++;
            canPaint = false;
        }

        public void ResumePaint()
        {
            ResumePaint(true);
        }

        /// <summary>
        /// Never lets the counter go negative. At zero, painting is allowed again and, with
        /// forcePaint, the whole control is repainted once.
        /// </summary>
        public void ResumePaint(bool forcePaint)
        {
            canPaintCounter--;
            if (canPaintCounter < 0)
            {
                canPaintCounter = 0;
            }
            if (canPaintCounter == 0)
            {
                canPaint = true;
                if (forcePaint)
                {
                    PaintWholeControl();
                }
            }
        }

        public bool UseBufferedGdiGraphics
        {
            get { return useBufferedGdiGraphics; }
            set { useBufferedGdiGraphics = value; }
        }

        /// <summary>
        /// Draws a line across the whole grid just below a value row, or just above it.
        /// </summary>
        public void PaintLine(GdiGraphics graphics, int rowIndex, bool afterRow)
        {
            if (Rows.Count > rowIndex)
            {
                int py = afterRow ? (Rows[rowIndex].Bottom + 1) : (Rows[rowIndex].Top - 1);
                PainterCollection.GetPainter(this).DrawLine(graphics, new Point(0, py), new Point(Width, py), PainterColors.TableGrid);
            }
        }


        /// <summary>
        /// Copies a text cell's settings and text into the editor; a null cell leaves the editor
        /// unchanged.
        /// </summary>
        public void SetCellPropertiesToTextEditor(TextRowEditor editor, Matrix.BaseComponents.TextCell cell)
        {
            if (cell != null)
            {
                editor.UserAppearanceSettings = cell.UserAppearanceSettings;
                editor.RowText = cell.Text;
            }
        }

        public void SetCellPropertiesFromTextEditor(TextRowEditor editor, Matrix.BaseComponents.TextCell cell, TextRowDisplayAppearance textRowDisplayAppearance)
        {
            SetTextCellProperties(cell, editor.RowText, textRowDisplayAppearance, editor.UserAppearanceSettings);
        }

        /// <summary>
        /// Sets the text and applies the appearance; a null cell is ignored.
        /// </summary>
        private void SetTextCellProperties(Matrix.BaseComponents.TextCell cell, string text, TextRowDisplayAppearance defaultAppearance, ColumnAndRowAppearanceSettings userAppearanceSettings)
        {
            if (cell != null)
            {
                cell.Text = text;
                RefreshTextCellProperties(cell, defaultAppearance, userAppearanceSettings);
            }
        }

        /// <summary>
        /// Registers the text cell's viewer with the painter collection again. Without user
        /// settings it gets the default look. With user settings it gets the default appearance
        /// with the cell's own background, foreground and font, and the row is then fitted when it
        /// allows autosizing.
        /// </summary>
        private void RefreshTextCellProperties(Matrix.BaseComponents.TextCell cell, TextRowDisplayAppearance defaultAppearance, ColumnAndRowAppearanceSettings userAppearanceSettings)
        {
            if (cell != null)
            {
                cell.DefaultAppearance = defaultAppearance;
                cell.UserAppearanceSettings = userAppearanceSettings;
                PainterBase painter = painterCollection.GetPainter(cell.CellViewer);
                painterCollection.RemovePainterConsumer(cell.CellViewer);
                if (userAppearanceSettings == null || userAppearanceSettings.IsEmpty())
                {
                    painterCollection.AddPainterConsumer(cell.CellViewer);
                }
                else
                {
                    TextRowDisplayAppearance appearance = defaultAppearance;
                    appearance.TableTextRowBackground = cell.DisplayAppearance.BackColor;
                    appearance.TableTextRowForeground = cell.DisplayAppearance.ForeColor;
                    appearance.TableTextRowFont = cell.DisplayAppearance.FontInfo;
                    painterCollection.AddPainterConsumer(cell.CellViewer, appearance);
                    if (cell.Row.CanAutoSizeChange)
                    {
                        AutoSizeRow(cell.Row);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the visible editors of the current cell, or of each child of a complex cell;
        /// editors already being disposed are skipped.
        /// </summary>
        private void CloseCellEditor()
        {
            if (currentCell != null)
            {
                if (currentCell is ComplexCell)
                {
                    foreach (MatrixCell cell in ((ComplexCell)(object)currentCell).Cells)
                    {
                        if (cell.CellEditor != null && cell.CellEditor.EditorVisible && !cell.CellEditor.InDisposing)
                        {
                            cell.CellEditor.CloseControl();
                        }
                    }
                }
                else if (currentCell.CellEditor != null && currentCell.CellEditor.EditorVisible && !currentCell.CellEditor.InDisposing)
                {
                    currentCell.CellEditor.CloseControl();
                }
            }
        }

        /// <summary>
        /// Opens the editor of the current cell, or of the child of a complex cell under the point.
        /// </summary>
        private void OpenCellEditor(Point point)
        {
            if (currentCell != null)
            {
                if (currentCell is ComplexCell)
                {
                    MatrixCell cell = ((ComplexCell)(object)currentCell).GetChildCellForPoint(point);
                    if (cell != null && cell.CellEditor != null)
                    {
                        cell.CellEditor.ShowEditor(ParentContainer, cell);
                    }
                }
                else if (currentCell.CellEditor != null)
                {
                    currentCell.CellEditor.ShowEditor(ParentContainer, currentCell);
                }
            }
        }

        /// <summary>
        /// Called after each relayout: the editors that were open are closed and shown again only
        /// if the current cell is still displayed, so they follow a scroll or disappear.
        /// </summary>
        private void ReplaceCellEditor()
        {
            if (currentCell != null)
            {
                List<MatrixCell> replaceCells = new List<MatrixCell>();
                if (currentCell is ComplexCell)
                {
                    foreach (MatrixCell cell in ((ComplexCell)(object)currentCell).Cells)
                    {
                        if (cell.CellEditor != null && cell.CellEditor.EditorVisible && !cell.CellEditor.InDisposing)
                        {
                            replaceCells.Add(cell);
                        }
                    }
                }
                else if (currentCell.CellEditor != null && currentCell.CellEditor.EditorVisible && !currentCell.CellEditor.InDisposing)
                {
                    replaceCells.Add(currentCell);
                }
                CloseCellEditor();
                if (IsCellVisible(currentCell))
                {
                    foreach (MatrixCell cell in replaceCells)
                    {
                        cell.CellEditor.ShowEditor(ParentContainer, cell);
                    }
                }
            }
        }

        public void SetMinMax(string columnId)
        {
            SetMinMax(Columns[columnId]);
        }

        /// <summary>
        /// Computes a column's value range for its viewers. Min and max start at 0, so the range
        /// always includes zero. Example: values 5 and 12 give 0 to 12; values -3 and -8 give -8 to
        /// 0. Only double and long values count.
        /// </summary>
        public void SetMinMax(Matrix.BaseComponents.Column column)
        {
            double minValue = 0;
            double maxValue = 0;
            if (column == null) return;
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                Matrix.BaseComponents.ValueCell valueCell = GetValueCell(row, column);
                if (valueCell != null && valueCell.Value != null)
                {
                    if (valueCell.Value is double)
                    {
                        double value = (double)valueCell.Value;
                        if (value < minValue)
                        {
                            minValue = value;
                        }
                        if (value > maxValue)
                        {
                            maxValue = value;
                        }
                    }
                    if (valueCell.Value is long)
                    {
                        double value = (long)valueCell.Value;
                        if (value < minValue)
                        {
                            minValue = value;
                        }
                        if (value > maxValue)
                        {
                            maxValue = value;
                        }
                    }
                }
            }
            double factor = .8;
            bool mustPaint = false;
            // Repaints only when the new range reaches beyond 80 percent of the old bounds.
            // Example: old max 100 and new max 85: 80 < 85, so it repaints; new max 75 doesn't,
            // though the new range is still stored.
            if (column.Min * factor > minValue ||
                column.Max * factor < maxValue)
            {
                mustPaint = true;
            }
            column.Min = minValue;
            column.Max = maxValue;
            if (mustPaint)
            {
                PaintColumn(column);
            }
        }

        /// <summary>
        /// Searches the value-row cells of the given columns for a complex cell containing the
        /// child; null when none does.
        /// </summary>
        public ComplexCell GetParentCell(MatrixCell matrixCell, Matrix.BaseComponents.Column[] columns)
        {
            foreach (Matrix.BaseComponents.Column column in columns)
            {
                foreach (MatrixCell cell in GetCellsForColumn(column.Index))
                {
                    if (cell is ComplexCell)
                    {
                        ComplexCell complexCell = (ComplexCell)(object)cell;
                        foreach (MatrixCell child in complexCell.Cells)
                        {
                            if (child == matrixCell)
                            {
                                return complexCell;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Hiding suspends painting and showing resumes it with a repaint.
        /// </summary>
        protected override void VisibleChanged()
        {
            base.VisibleChanged();
            if (Visible)
            {
                ResumePaint();
            }
            else
            {
                SuspendPaint();
            }
        }

        /// <summary>
        /// Puts the selection array, its fields and metadata into the data object, adding the DDE
        /// service name when a gateway exists. The object is remembered so IsDataObjectFromThis can
        /// recognise drags from this grid.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            object[,] values = GetSelectedObjects();
            FieldLists fields = GetSelectedFields();
            FieldMetaDataList fieldMetaDatas = GetFieldMetaDataList();
            if (values != null)
            {
                string ownDDEServiceName = string.Empty;
                if (MainUi.Instance != null && MainUi.Instance.DataCore.DdeGateway != null)
                {
                    ownDDEServiceName = MainUi.Instance.DataCore.DdeGateway.ServiceName;
                }
                DataExchangeUtil.FillDataObject(dataObject, values, ownDDEServiceName);
            }
            if (fields != null)
            {
                dataObject.SetFieldLists(fields);
            }
            if (fieldMetaDatas.Count > 0)
            {
                dataObject.SetFieldMetaDataList(fieldMetaDatas);
            }
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Identity comparison with the last data object this grid filled.
        /// </summary>
        public bool IsDataObjectFromThis(DataObject dataObject)
        {
            return this.dataObject == dataObject;
        }

        /// <summary>
        /// Relayout, then a full repaint with background on the next timer tick.
        /// </summary>
        protected override void SizeChanged()
        {
            InitVisibleRange();
            scrolled = true;
            paintBackground = true;
            // scrolled steuert Repaint des gesamten Controls...
            base.SizeChanged();
        }

        /// <summary>
        /// Chains start positions: header columns at Location.X, value columns after the last
        /// header column; header rows at Location.Y, value rows after the last header row.
        /// </summary>
        protected override void LocationChanged()
        {
            HeaderColumns.BeginAbsolutePosition = Location.X;
            Columns.BeginAbsolutePosition = HeaderColumns.LastColumn != null ? HeaderColumns.LastColumn.AbsoluteRight : Location.X;
            HeaderRows.BeginAbsolutePosition = Location.Y;
            Rows.BeginAbsolutePosition = HeaderRows.LastRow != null ? HeaderRows.LastRow.AbsoluteBottom : Location.Y;
            base.LocationChanged();
        }

        /// <summary>
        /// Collects the Field values of non-header cells; with withDuplicate false, a field already
        /// collected is skipped.
        /// </summary>
        public FieldLists GetFieldsFromCells<T>(List<T> cells, bool withDuplicate) where T : MatrixCell
        {
            List<Field> fields = new List<Field>();
            foreach (T matrixCell in cells)
            {
                if (!(matrixCell is HeaderManagerCell))
                {
                    if (matrixCell.Value is Field)
                    {
                        Field field = matrixCell.Value as Field;
                        if (field != null && (withDuplicate || !fields.Contains(field)))
                        {
                            fields.Add(field);
                        }
                    }
                }
            }
            FieldLists list = new FieldLists();
            fields.ForEach(list.Add);
            return list;
        }

        public List<MatrixCell> GetAllValueCells(bool onlyVisible)
        {
            return GetCells(Rows.ToArray(), Columns.ToArray(), onlyVisible);
        }

        /// <summary>
        /// Header rows by value columns plus value rows by header columns, without duplicates.
        /// </summary>
        public List<MatrixCell> GetAllHeaderCells(bool onlyVisible)
        {
            List<MatrixCell> cells = new List<MatrixCell>();
            cells.AddRange(GetCells(HeaderRows.ToArray(), Columns.ToArray(), onlyVisible).ToArray());
            cells.AddRange(GetCells(Rows.ToArray(), HeaderColumns.ToArray(), onlyVisible).ToArray());
            return CheckCells(cells);
        }

        private List<MatrixCell> GetCells(Matrix.BaseComponents.Row[] rows, Matrix.BaseComponents.Column[] columns, bool onlyVisible)
        {
            List<MatrixCell> cells = new List<MatrixCell>();
            foreach (Matrix.BaseComponents.Row row in rows)
            {
                cells.AddRange(row.GetCells(columns, onlyVisible).ToArray());
            }
            return cells;
        }

        /// <summary>
        /// Removes duplicates and keeps the first occurrence in order.
        /// </summary>
        private List<MatrixCell> CheckCells(List<MatrixCell> cells)
        {
            List<MatrixCell> result = new List<MatrixCell>();
            foreach (MatrixCell cell in cells)
            {
                if (!result.Contains(cell))
                {
                    result.Add(cell);
                }
            }
            return result;
        }

        /// <summary>
        /// Tears down in order. Painting is stopped and the timer removed first so no tick runs on
        /// freed state. The selection is cleared, handlers unsubscribed and every row and column
        /// deleted. Then the queue, both collections and the corner cell are released. The final
        /// decrement balances the SuspendPaint above.
        /// </summary>
        public override void Dispose()
        {
            canPaint = false;
            dataObject = null;
            SuspendPaint();
            if (updateTimer != null)
            {
                updateTimer.Stop();
                updateTimer.Tick -= new EventHandler(updateTimer_Tick);
                updateTimer.Dispose();
                updateTimer = null;
            }
            currentCell = null;
            ClearSelectedRows();
            Columns.OnPositionChanging -= new BaseTableElementCollection<Matrix.BaseComponents.Column>.PositionChangingHandler(OnColumnPositionChanging);
            HandleAfterElementsAdd -= new AddTableElementsHandler(HandleAfterElementsAddToMatrix);
            HandleBeforeElementsRemove -= new RemoveTableElementsHandler(HandleBeforeElementsRemoveToMatrix);
            DeleteTable();
            if (updateCells != null)
            {
                updateCells.Clear();
                updateCells = null;
            }
            rowCollection.Dispose();
            columnCollection.Dispose();
            if (cornerCell != null)
            {
                cornerCell.Dispose();
                cornerCell = null;
            }
            painterCollection = null;
            canPaintCounter--;
            base.Dispose();
        }


        #region IIgnoreApplyAppearance Members

        public AppearanceConstraints ValidationConstraints
        {
            // Returns the default constraint value.
            get { return default(AppearanceConstraints); }
        }

        #endregion
        #region optimize rowheights properties

        /// <summary>
        /// True when rows use the compact height rule.
        /// </summary>
        private bool rowHeightOptimized;

        /// <summary>
        /// Stores new minimum heights and refits every row at once.
        /// </summary>
        public void InitMinRowHeight(int minRowHeightNormal, int minRowHeightOptimized)
        {
            this.minRowHeightNormal = minRowHeightNormal;
            this.minRowHeightOptimized = minRowHeightOptimized;
            ResizeRowHeights();
        }

        /// <summary>
        /// Height from font height: compact is font / 1.5, truncated, plus 1; normal is font plus
        /// 1; a positive minimum is then applied. Example: font 18, compact gives 13 and with
        /// minimum 14 gives 14; normal gives 19 and with minimum 20 gives 20.
        /// </summary>
        public static int GetOptimizeRowHeight(bool rowHeightOptimized, int rowFontHeight, int minHeight)
        {
            int height;
            if (rowHeightOptimized)
            {
                height = (int)(rowFontHeight / 1.5) + 1;
            }
            else
            {
                height = rowFontHeight + 1;
            }
            if (minHeight > 0)
            {
                height = Math.Max(height, minHeight);
            }
            return height;
        }

        /// <summary>
        /// Refits every header and value row to its fitted height and moves the value rows' start
        /// after the header rows. Needs a parent container for measuring.
        /// </summary>
        private void ResizeRowHeights()
        {
            SuspendPaint();
            rowCollection.HeaderRows.SuspendAddRemove();
            rowCollection.Rows.SuspendAddRemove();
            foreach (Matrix.BaseComponents.Row row in HeaderRows)
            {
                int height = row.GetFittedHeight(ParentContainer.GdiGraphics);
                row.Height = GetOptimizeRowHeight(RowHeightOptimized, height, MinRowHeight);
            }
            if (HeaderRows.Count > 0)
            {
                Rows.BeginAbsolutePosition = HeaderRows.LastRow.Absolute.End;
            }
            foreach (Matrix.BaseComponents.Row row in Rows)
            {
                int height = row.GetFittedHeight(ParentContainer.GdiGraphics);
                row.Height = GetOptimizeRowHeight(RowHeightOptimized, height, MinRowHeight);
            }
            rowCollection.HeaderRows.ResumeAddRemove();
            rowCollection.Rows.ResumeAddRemove();
            ResumePaint();
        }

        /// <summary>
        /// Font height from the painter's text metric, or 0 without a painter; withMinMax applies
        /// Rows.MaxRowHeight as the lower bound.
        /// </summary>
        public int GetOptimizeRowHeight(bool rowHeightOptimized, PainterBase painter, PainterFont painterFont, bool withMinMax)
        {
            int fontHeight = 0;
            if (painter != null)
            {
                fontHeight = painter.GetTextMetric(ParentContainer.GdiGraphics, painterFont).Height;
            }
            return GetOptimizeRowHeight(rowHeightOptimized, fontHeight, withMinMax ? Rows.MaxRowHeight : 0);
        }

        /// <summary>
        /// Minimum that matches the current height rule.
        /// </summary>
        public int MinRowHeight
        {
            get
            {
                return RowHeightOptimized ? minRowHeightOptimized : minRowHeightNormal;
            }
        }

        /// <summary>
        /// Switching the rule refits all rows; setting the same value does nothing.
        /// </summary>
        public bool RowHeightOptimized
        {
            get
            {
                return rowHeightOptimized;
            }
            set
            {
                if (rowHeightOptimized != value)
                {
                    rowHeightOptimized = value;
                    ResizeRowHeights();
                }
            }
        }
        #endregion

        public bool AlternateRowsColored
        {
            get
            {
                return Rows.AlternateRowsColored;
            }
            set
            {
                Rows.AlternateRowsColored = value;
            }
        }

        /// <summary>
        /// True selects all border lines, false none; only a real change repaints.
        /// </summary>
        public bool PaintBorder
        {
            get
            {
                return paintBorder;
            }
            set
            {
                if (paintBorder != value)
                {
                    paintBorder = value;
                    if (paintBorder)
                    {
                        BorderType = BorderType.AllLines;
                    }
                    else
                    {
                        BorderType = BorderType.None;
                    }
                    PaintWholeControl();
                }
            }
        }

        private BorderType borderType;
        /// <summary>
        /// Setting it also pushes per-direction flags into both collections and repaints.
        /// </summary>
        public BorderType BorderType
        {
            get
            {
                return borderType;
            }
            set
            {
                borderType = value;
                columnCollection.BorderType = GetSingleBorderType(borderType, false);
                rowCollection.BorderType = GetSingleBorderType(borderType, true);
                PaintWholeControl();
            }
        }

        /// <summary>
        /// True only while no suspension or paint pass is active, independent of the canPaint flag.
        /// </summary>
        internal bool CanPaint
        {
            get
            {
                return canPaintCounter == 0;
            }
        }

        /// <summary>
        /// Matrix switches to rectangle selection with equal column widths; Table switches to row
        /// selection with value columns starting at 0.
        /// </summary>
        public ColumnWidthType ColumnWidthType
        {
            get { return columnWidthType; }
            set
            {
                columnWidthType = value;
                if (columnWidthType == ColumnWidthType.Matrix)
                {
                    selectedType = SelectedType.Rectangle;
                    columnCollection.AutoSizeMode = AutoSizeMode.MaxFittedSize;
                }
                else if (columnWidthType == ColumnWidthType.Table)
                {
                    selectedType = SelectedType.Rows;
                    Columns.BeginAbsolutePosition = 0;
                }
            }
        }

        /// <summary>
        /// Affects only rows and columns created afterwards.
        /// </summary>
        public Size CellSize
        {
            get
            {
                return cellSize;
            }
            set
            {
                cellSize = value;
            }
        }

        /// <summary>
        /// On a real change: announces the old cell, closes its editor, switches, and announces a
        /// new non-null cell.
        /// </summary>
        public Matrix.BaseComponents.ValueCell CurrentCell
        {
            get
            {
                return currentCell;
            }
            set
            {
                if (currentCell != value)
                {
                    if (currentCell != null && OnSelectedCellBeforeChanging != null)
                    {
                        OnSelectedCellBeforeChanging(currentCell);
                    }
                    CloseCellEditor();
                    currentCell = value;
                    if (OnSelectedCellChanged != null && currentCell != null)
                    {
                        OnSelectedCellChanged(currentCell);
                    }
                }
            }
        }

        public SelectedType SelectedType
        {
            get
            {
                return selectedType;
            }
            // Changing the mode leaves the existing selection as it is.
            set
            {
                selectedType = value;
            }
        }

        /// <summary>
        /// Negative parts are clamped to 0 and the pixel offset recomputed; the visible range is
        /// only updated by the next InitVisibleRange.
        /// </summary>
        public CellIndex Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
                offset.ColumnIndex = Math.Max(value.ColumnIndex, 0);
                offset.RowIndex = Math.Max(value.RowIndex, 0);
                InitOffsetPoint();
            }
        }

        public MatrixCell CornerCell
        {
            get
            {
                return cornerCell;
            }
        }

        /// <summary>
        /// The live list, not a copy.
        /// </summary>
        public List<MatrixCell> SelectedCells
        {
            get
            {
                return selectedCells;
            }
        }

        /// <summary>
        /// The live list, not a copy.
        /// </summary>
        public List<Matrix.BaseComponents.Row> SelectedRows
        {
            get
            {
                return selectedRows;
            }
        }

        private Painters painterCollection;
        /// <summary>
        /// Moves this grid's consumer registration from the old collection to the new one.
        /// </summary>
        public Painters PainterCollection
        {
            get
            {
                return painterCollection;
            }
            set
            {
                if (painterCollection != null)
                {
                    painterCollection.RemovePainterConsumer(this);
                }
                painterCollection = value;
                if (value != null)
                {
                    painterCollection.AddPainterConsumer(this);
                }
            }
        }

        /// <summary>
        /// Last data object filled by FillDataObject.
        /// </summary>
        private DataObject dataObject = null;

        public bool CanDragDrop
        {
            get { return canDragDrop; }
            set { canDragDrop = value; }
        }

        /// <summary>
        /// Name des Feldes, das auf der Standardzeile stï¿½hst
        /// </summary>
        public const string ColumnHeaderId = "columnHeader";

        /// <summary>
        /// The header row with the column-header id, or null when there isn't one.
        /// </summary>
        public Matrix.BaseComponents.Row ColumnManagerRow
        {
            get
            {
                return rowCollection.HeaderRows[ColumnHeaderId];
            }
        }

        /// <summary>
        /// Name des Feldes, das in der festen Spalte links steht
        /// </summary>
        public const string RowHeaderId = "rowHeader";

        /// <summary>
        /// The header column with the row-header id, or null when there isn't one.
        /// </summary>
        public Matrix.BaseComponents.Column RowManagerColumn
        {
            get
            {
                return columnCollection.HeaderColumns[RowHeaderId];
            }
        }

        /// <summary>
        /// Name des Feldes, das in der neuen TextRow angezeigt wird.
        /// </summary>
        public const string TextRowColumnId = "textRowColumn";

        /// <summary>
        /// Also copies the flag to every existing value column; new columns take it when created.
        /// </summary>
        public bool CanAutoSizeColumns
        {
            get
            {
                return canAutoSizeColumns;
            }
            set
            {
                canAutoSizeColumns = value;
                foreach (Matrix.BaseComponents.Column column in Columns)
                {
                    column.CanAutoSizeChange = value;
                }
            }
        }

        /// <summary>
        /// Turning it on fits the rows at once.
        /// </summary>
        public bool CanAutoSizeRows
        {
            get
            {
                return canAutoSizeRows;
            }
            set
            {
                canAutoSizeRows = value;
                if (canAutoSizeRows)
                {
                    AutoSizeRows();
                }
            }
        }
        /// <summary>
        /// Turning it off clears every column's sort inside one paint suspension.
        /// </summary>
        public bool CanSortColumns
        {
            get
            {
                return canSortColumns;
            }
            set
            {
                canSortColumns = value;
                SuspendPaint();
                if (!canSortColumns)
                {
                    foreach (Matrix.BaseComponents.Column column in Columns)
                    {
                        if (column.ColumnProperty.SortDirection != SortDirection.None)
                        {
                            column.ColumnProperty.SortDirection = SortDirection.None;
                        }
                    }
                }
                ResumePaint();
            }
        }

        /// <summary>
        /// Area the next timer tick repaints when not empty.
        /// </summary>
        internal Rectangle PaintRectangle
        {
            get
            {
                return paintRectangle;
            }
            set
            {
                paintRectangle = value;
            }
        }

        public bool RightClickSelection
        {
            get
            {
                return rightClickSelection;
            }
            set
            {
                rightClickSelection = value;
            }
        }

        public Matrix.BaseComponents.Column SortedColumn
        {
            get
            {
                return columnCollection.SortedColumn;
            }
        }

        /// <summary>
        /// Only a real change suspends or resumes, so the calls stay paired.
        /// </summary>
        public bool IsDisplayed
        {
            get
            {
                return isDisplayed;
            }
            set
            {
                if (isDisplayed != value)
                {
                    isDisplayed = value;
                    if (isDisplayed)
                    {
                        ResumePaint();
                    }
                    else
                    {
                        SuspendPaint();
                    }
                }
            }
        }
    }
}
