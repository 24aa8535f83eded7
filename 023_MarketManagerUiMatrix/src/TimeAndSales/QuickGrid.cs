/*
 * Shows a scrollable table in a Windows Forms control by tying three helpers together:
 * TableManagement holds the columns, the rows and the cell layout, TablePaintHelper draws them,
 * and ScrollableHelper keeps the row and column offsets and the scroll bars. The constructor
 * creates all three, and AddEvents links them so that changes travel as events. A scroll offset
 * change re-initialises the visible rows or columns and paints, a paint request from the table
 * adds to the row difference and paints, and each painted row pass updates the vertical scroll
 * bar. TableRepaint is the full pass that works out the visible ranges and scroll bar values from
 * the current size before painting. The control also opens FullQuote or News views on
 * double-click, moves columns on drag and drop, and exports its contents as a report grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.Reporting;
using System.Drawing.Drawing2D;
using Raldator.Gdi.Text;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class QuickGrid : UserControl
    {
        /// <summary>
        /// Holds the columns, the rows and their geometry. The public setter can replace it, but
        /// event handlers are attached only to the instance created in the constructor.
        /// </summary>
        protected TableManagement tableManagement;
        protected TablePaintHelper tablePainter;
        protected ScrollableHelper scrollableHelper;

        public SelectedType SelectedType
        {
            get { return selectedType; }
            set { selectedType = value; }
        }

        public TableManagement TableManagement
        {
            get { return tableManagement; }
            set { tableManagement = value; }
        }

        public TablePaintHelper TablePainter
        {
            get { return tablePainter; }
            set { tablePainter = value; }
        }

        public ScrollableHelper ScrollableHelper
        {
            get { return scrollableHelper; }
            set { scrollableHelper = value; }
        }

        /// <summary>
        /// Adjusts the string length of each Double column whose format is "N" followed by a digit
        /// count, then passes the new count to the columns. Example: a column formatted "N4" with
        /// StringLength 12 and a new value of 2 gets 12 - (4 - 2) = 10, but never less than its
        /// header text length. The text after "N" must parse as an integer, or int.Parse throws.
        /// </summary>
        public int DecimalPlaces
        {
            set
            {
                decimalPlaces = value;
                foreach (ColumnHeader colHeader in TableManagement.Columns)
                {
                    if (colHeader.ColumnProperty.ValueType == ValueFieldType.Double && !String.IsNullOrEmpty(colHeader.ColumnProperty.Format) && colHeader.ColumnProperty.Format.StartsWith("N"))
                    {
                        int currDecimalPlaces = int.Parse(colHeader.ColumnProperty.Format.Substring(1));
                        colHeader.StringLength = Math.Max(colHeader.StringLength - (currDecimalPlaces - decimalPlaces), colHeader.Text.Length);
                    }
                }
                TableManagement.Columns.SetNumberDigits(decimalPlaces);
            }
        }

        /// <summary>
        /// Keeps the row collection and the painter in step. The getter reads only the rows.
        /// </summary>
        public bool AlternateRowsColored
        {
            get { return tableManagement.Rows.AlternateRowsColored; }
            set 
            { 
                tableManagement.Rows.AlternateRowsColored = value;
                tablePainter.AlternateRowsColored = value;
            }

        }

        /// <summary>
        /// Builds a temporary copy of the appearance's default font just to read its line height in
        /// pixels. The copy is disposed at once.
        /// </summary>
        public static Int32 GetRowHeight(IDefaultFontAppearance app)
        {
            Int32 rowsHeight = -1;
            using (Font fonty = new Font(app.DefaultFont.Name, app.DefaultFont.Size, app.DefaultFont.Style))
            {
                rowsHeight = fonty.Height;
            }
            return rowsHeight;
        }

        /// <summary>
        /// Returns the size of a copy of the default font, in points, the unit this Font
        /// constructor uses.
        /// </summary>
        public static double GetMiddleCharLenght(IDefaultFontAppearance app)
        {
            double oo = -1;
            using (Font fonty = new Font(app.DefaultFont.Name, app.DefaultFont.Size, app.DefaultFont.Style))
            {
                oo = fonty.Size;
            }
            return oo;
        }

        public bool ColumnChanged
        {
            get { return columnChanged; }
        }
        
        /// <summary>
        /// Location of the last mouse button press, set by Table_MouseDown. It is Point.Empty until
        /// the first press.
        /// </summary>
        public Point MouseDownPoint
        {
            get { return m_mouseDown; }
        }
        
        public Point MouseUpPoint
        {
            get { return m_mouseUp; }
        }
        
        /// <summary>
        /// Applies the appearance to the scroll helper, then re-reads the default font metrics.
        /// Cells are resized only when the height or the average character width changed.
        /// ResizeTable(false) is used because TableRepaint follows in every case, which avoids a
        /// second repaint.
        /// </summary>
        public IContentAppearance ContentAppearance
        {
            set
            {
                scrollableHelper.ApplyAppearance(value);

                TextMetric oldTextMetric = this.textMetric;
                this.textMetric = this.tablePainter.GetTextMetric(PainterFont.Default);

                if (oldTextMetric.Height != this.textMetric.Height || oldTextMetric.AveCharWidth != this.textMetric.AveCharWidth)
                {
                    ResizeTable(false);
                }
                TableRepaint();
            }
        }
        
        /// <summary>
        /// Shares one painter among the table manager and the paint helper. The private field keeps
        /// it for GetReportObjects, because there is no getter.
        /// </summary>
        public PainterBase Painter
        {
            set
            {
                this.painter = value;
                tableManagement.Painter = this.painter;
                tablePainter.Painter = this.painter;
            }
        }
        
        /// <summary>
        /// Order matters. The scroll helper needs the control, and the paint helper receives the
        /// painter field, which stays null until the Painter setter runs. The first PaintTable
        /// reads the scroll helper's offsets before any events are attached.
        /// </summary>
        public QuickGrid()
        {
            tableManagement = new TableManagement(true);

            this.AllowDrop = true;

            scrollableHelper = new ScrollableHelper(this);

            tablePainter = new TablePaintHelper(painter, this);
            tablePainter.PaintTable(tableManagement, scrollableHelper.ColumnOffset, scrollableHelper.RowOffset);
            AddEvents();
        }
        
        /// <summary>
        /// Detaches only the control's own drag, size and mouse handlers. Dispose removes the
        /// helper subscriptions separately, while each helper is still non-null.
        /// </summary>
        private void RemoveEvents()
        {
            this.DragDrop -= new System.Windows.Forms.DragEventHandler(Table_DragDrop);
            this.DragEnter -= new System.Windows.Forms.DragEventHandler(Table_DragEnter);
            this.SizeChanged -= new EventHandler(Table_SizeChanged);
            
            this.MouseDown -= new MouseEventHandler(Table_MouseDown);
            this.MouseMove -= new MouseEventHandler(Table_MouseMove);
            this.MouseUp -= new MouseEventHandler(Table_MouseUp);
            
            this.MouseClick -= new MouseEventHandler(Table_MouseClick);
            this.MouseDoubleClick -= new MouseEventHandler(Table_MouseDoubleClick);
        }
        
        private void AddEvents()
        {
            this.DragDrop += new System.Windows.Forms.DragEventHandler(Table_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(Table_DragEnter);
            this.SizeChanged += new EventHandler(Table_SizeChanged);
            
            this.MouseDown += new MouseEventHandler(Table_MouseDown);
            this.MouseMove += new MouseEventHandler(Table_MouseMove);
            this.MouseUp += new MouseEventHandler(Table_MouseUp);
            
            this.MouseClick += new MouseEventHandler(Table_MouseClick);
            this.MouseDoubleClick += new MouseEventHandler(Table_MouseDoubleClick);

            tableManagement.OnTablePaint += new TableManagement.TablePaintHandler(tableManagement_OnTablePaint);
            tableManagement.OnMaxCharInColumnChanged += new TableManagement.MaxCharInColumnChangedHandler(tableManagement_OnMaxCharInColumnChanged);
            
            tablePainter.OnPaintTable += new TablePaintHelper.OnPaintTableHandler(tablePainter_OnPaintTable);
            tablePainter.OnRowPainted += new TablePaintHelper.OnRowPaintedHandler(tablePainter_OnRowPainted);
            
            scrollableHelper.OnColumnOffsetChanged += new ScrollableHelper.OnColumnOffsetChangedHandler(scrollableHelper_OnColumnOffsetChanged);
            scrollableHelper.OnRowOffsetChanged += new ScrollableHelper.OnRowOffsetChangedHandler(scrollableHelper_OnRowOffsetChanged);
        }
        
        /// <summary>
        /// Accepts a drag as a copy only when it carries an Int32 or a FieldLists; anything else
        /// gets no effect.
        /// </summary>
        public virtual void Table_DragEnter(object sender, DragEventArgs e)
        {
            if (this.AllowDrop && (e.Data.GetDataPresent(typeof(Int32)) || e.Data.GetDataPresent(typeof(FieldLists))))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }
        
        /// <summary>
        /// Handles only the Int32 payload, which is treated as the index of the dragged column. The
        /// drop point is converted from screen to client coordinates, mapped to a column position,
        /// and the column is moved there. FieldLists drops pass DragEnter but are left to
        /// overrides.
        /// </summary>
        public virtual void Table_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Int32)))
            {
                    Point point = this.PointToClient(new Point(e.X, e.Y));
                    int colIndex = (int)e.Data.GetData(typeof(Int32));
                    int position = this.TableManagement.GetColumnIndexForRelativePoint(point);
                    this.TableManagement.MoveColumn(colIndex, position);
            }
        }
        
        /// <summary>
        /// A double-click on a value cell that holds a Field wraps that field in a one-element
        /// FieldLists. Without Ctrl it opens the FullQuote view; with Ctrl it opens the News view.
        /// Other cells, and value cells without a Field, do nothing.
        /// </summary>
        public virtual void Table_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Cell cell = tableManagement.GetCellForPosition(e.Location);
            if (cell is ValueCell)
            {
                Field field = ((ValueCell) cell).CellValue as Field;
                if (field != null)
                {
                    DataObject data = new DataObject();
                    FieldLists lists = new FieldLists();
                    lists.Add(field);
                    data.SetFieldLists(lists);

                    if ((Form.ModifierKeys & Keys.Control) != Keys.Control)
                    {
                        Logger.Info("FullQuote für " + data.GetFieldLists().AllFields[0].Instrument + " " + data.GetFieldLists().AllFields[0].MetaData.Id + " aufrufen" );
                        MainUi.Instance.ShowControl(ControlType.FullQuote, data);
                    }
                    else
                    {
                        if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
                        {
                            Logger.Info("News für " + data.GetFieldLists().AllFields[0].Instrument + " " + data.GetFieldLists().AllFields[0].MetaData.Id + " aufrufen");
                            MainUi.Instance.ShowControl(ControlType.News, data);
                        }
                    }
                }

            }
        }
        
        public virtual void Table_MouseClick(object sender, MouseEventArgs e)
        {
            Cell cell = tableManagement.GetCellForPosition(e.Location);
        }
        
        public virtual void Table_MouseUp(object sender, MouseEventArgs e)
        {
            m_mouseUp = e.Location;
        }
        
        public virtual void Table_MouseMove(object sender, MouseEventArgs e)
        {
        }
        
        /// <summary>
        /// Turns the wheel delta into a row count by integer division by the row height. For
        /// example, a delta of 120 with a row height of 16 scrolls 7 rows. Scrolling up subtracts
        /// at most the current offset, so the offset never drops below zero. Scrolling down happens
        /// only while the vertical bar is shown, and the step is reduced by the amount that
        /// CheckOffset returns for the visible size.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            int watched = Math.Abs(e.Delta / this.tableManagement.RowHeight);

            if (e.Delta > 0)
            {
                scrollableHelper.RowOffset -= Math.Min(scrollableHelper.RowOffset, watched);
            }
            else
            {
                Size size = this.Size;
                if (scrollableHelper.HorizontalScrollBar.Displayed)
                {
                    // Takes 17 pixels off the measured height for the horizontal scroll bar before
                    // CheckOffset uses the size.
                    size.Height -= 17;
                }
                if (scrollableHelper.VerticalScrollBar.Displayed)
                {
                    scrollableHelper.RowOffset += watched - this.tableManagement.CheckOffset(scrollableHelper.RowOffset, 
                                                                                             watched * -1, size);
                }
            }
        }
        
        public virtual void Table_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseDown = e.Location;
        }
        
        /// <summary>
        /// Called by the painter after it draws rows. Passes the last painted row, the row count
        /// and the number of fully visible rows to the vertical scroll bar.
        /// </summary>
        private void tablePainter_OnRowPainted(int lastPaintedRowNr, int maxVisibleRows, int maxFullVisibleRows, int difToBottom)
        {
            scrollableHelper.AdjustVerticalScrollBarValues(lastPaintedRowNr, tableManagement.RowCount, maxFullVisibleRows, difToBottom);
        }
        
        private void tablePainter_OnPaintTable()
        {
            tablePainter.PaintTable(tableManagement, scrollableHelper.ColumnOffset, scrollableHelper.RowOffset);
        }

        /// <summary>
        /// When a column's longest text changes, the column is auto-sized using the painter's
        /// measurements.
        /// </summary>
        private void tableManagement_OnMaxCharInColumnChanged(ColumnHeader column)
        {
            tableManagement.AutoSizeColumn(column, tablePainter, true);
        }
        
        /// <summary>
        /// Adds the row shift reported by the table to RowDif, then recomputes the visible columns
        /// and rows for the current size and paints the whole client area. The column out values
        /// are not used.
        /// </summary>
        private void tableManagement_OnTablePaint(int addRowOffset)
        {
            scrollableHelper.RowDif += addRowOffset;
            int lastColumnPxPos;
            bool horzScrollable;
            int number;
            this.tableManagement.InitVisibleColumns(scrollableHelper.ColumnOffset, this.Size, out lastColumnPxPos,
                                                    out horzScrollable, out number);
            this.tableManagement.InitVisibleRows(scrollableHelper.RowOffset, scrollableHelper.RowDif, this.Size);
            tablePainter.Paint(new Rectangle(new Point(0, 0), this.Size), tableManagement, scrollableHelper.ColumnOffset, 
                               scrollableHelper.RowOffset);
        }

        private void Table_SizeChanged(object sender, EventArgs e)
        {
            TableRepaint();
        }

        /// <summary>
        /// Only the rows are re-initialised, because a vertical scroll leaves the visible columns
        /// as they are.
        /// </summary>
        private void scrollableHelper_OnRowOffsetChanged(int newRowOffset, int newRowDif)
        {
            tableManagement.InitVisibleRows(newRowOffset, newRowDif, this.Size);
            tablePainter.PaintTable(tableManagement, scrollableHelper.ColumnOffset, newRowOffset);
        }
        
        /// <summary>
        /// Refreshes the painter's graphics, then recomputes the visible columns from the new
        /// offset. The row offset stays unchanged.
        /// </summary>
        private void scrollableHelper_OnColumnOffsetChanged(int newColumnOffset)
        {
            tablePainter.CheckGdiGraphics(this);

            int lastColumnPxPos;
            bool horzScrollable;
            int lastColumnNumber;
            this.tableManagement.InitVisibleColumns(newColumnOffset, this.Size, out lastColumnPxPos,
                                                    out horzScrollable, out lastColumnNumber);
            tablePainter.PaintTable(tableManagement, newColumnOffset, scrollableHelper.RowOffset);
        }
        
        /// <summary>
        /// Always repaints. The private overload lets ContentAppearance skip the repaint because it
        /// paints afterwards itself.
        /// </summary>
        public void ResizeTable()
        {
            ResizeTable(true);
        }

        /// <summary>
        /// Derives the row height from the current font metrics and the rows' minimum height. It
        /// then resizes the cells using the digit-based average character width and refreshes the
        /// painter's graphics. textMetric is assigned only by ContentAppearance, so that setter
        /// must run first.
        /// </summary>
        private void ResizeTable(bool repaint)
        {
            int rowHeight = TableGrid.GetOptimizeRowHeight(false, textMetric.Height, tableManagement.Rows.MinRowHeight);

            this.TableManagement.SetNewCellSize(rowHeight, this.GetMiddleCharWidth(), this.tablePainter);
            tablePainter.CheckGdiGraphics(this);
            if (repaint)
            {
                TableRepaint();
            }
        }
        
        /// <summary>
        /// Measures the average width over the digits 0 to 9. Subclasses can override this to
        /// measure other characters.
        /// </summary>
        protected virtual int GetMiddleCharWidth()
        {
            return this.tablePainter.GetMiddleCharWidth("0123456789");
        }
        
        /// <summary>
        /// Does nothing while the control has an empty size. Recomputes the visible columns, and
        /// the visible rows with a row difference of 0, and tests whether the last row and last
        /// column can scroll. The column test may propose a different first visible column. All
        /// counts then go into the scroll bars before painting. The variables tablePosY and
        /// tablePosX are filled by both column calls, and the second call overwrites the first.
        /// </summary>
        public void TableRepaint()
        {
            if (this.Size != Size.Empty)
            {
                tablePainter.CheckGdiGraphics(this);

                int tablePosY;
                bool horzRollable;
                int tablePosX;
                this.tableManagement.InitVisibleColumns(scrollableHelper.ColumnOffset, this.Size, out tablePosY,
                                                        out horzRollable, out tablePosX);
                this.tableManagement.InitVisibleRows(scrollableHelper.RowOffset, 0, this.Size);
                int number;
                int number2;
                bool vertScrollable = tableManagement.TestLastRowScrollable(this.Height, out number, out number2);
                int columnOffset;
                horzRollable = tableManagement.TestLastColumnScrollable(this.Width, out tablePosY, out tablePosX, out columnOffset);

                // The scroll helper's column offset is changed only when the test gives a first
                // column other than the current one.
                if (columnOffset != tableManagement.FirstVisibleColumnNr)
                {
                    this.scrollableHelper.ColumnOffset = columnOffset;
                }

                this.scrollableHelper.AdjustScrollbarValues(this.tableManagement.ColumnCount, 
                                                            tableManagement.GetCountFullVisibleColumns(this.Width, 
                                                                                                       this.scrollableHelper.ColumnOffset), 
                                                            tableManagement.LastVisibleColumnNr, horzRollable, tablePosY, tablePosX,
                                                            tableManagement.RowCount, 
                                                            tableManagement.GetCountFullVisibleRows(this.Height, this.scrollableHelper.RowOffset),
                                                            tableManagement.LastVisibleRowNr, vertScrollable, number, number2, this.Size);

                tablePainter.PaintTable(tableManagement, this.scrollableHelper.ColumnOffset, this.scrollableHelper.RowOffset);
                oldSize = this.Size;
            }
        }
        
        public void AutoSizeColumns()
        {
            this.tableManagement.AutoSizeColumns(this.tablePainter);
        }
        
        public void UpgradeColumns(List<ColumnProperty> columnProperties)
        {
            this.tableManagement.UpgradeColumns(columnProperties, this.tablePainter);
        }
        
        public void SetColumnVisibleProperties(List<IColumnVisibleProperty> colProperties)
        {
            this.tableManagement.SetColumnVisibleProperties(colProperties, this.tablePainter);
        }

        /// <summary>
        /// A clip rectangle no taller than the header row repaints only the header. Otherwise the
        /// rows are re-initialised and the whole table is painted. The row offset passed is 0 at
        /// the top, and otherwise the number of rows after the last visible one: 100 rows with last
        /// visible row 39 gives 100 - 39 - 1 = 60.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int yOffset;
            if (e.ClipRectangle.Height <= this.TableManagement.ColumnRowHeight)
            {
                tablePainter.PaintTableHeader(this.TableManagement);
            }
            else
            {
                this.TableManagement.InitVisibleRows(this.scrollableHelper.RowOffset, 0, this.Size);
                yOffset = this.scrollableHelper.RowOffset == 0 ? 0 : this.TableManagement.RowCount - this.TableManagement.LastVisibleRowNr - 1;
                tablePainter.Paint(new Rectangle(new Point(0, 0), this.Size), tableManagement,
                                   this.scrollableHelper.ColumnOffset,
                                   yOffset);
            }
        }

        /// <summary>
        /// Overridden as empty so the base class does not fill the background before OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        
        /// <summary>
        /// Runs for both explicit and finalizer calls. Event handlers, the paint helper and the
        /// table helper are released either way, but the scroll helper is released only when
        /// disposing is true. Each released helper is set to null, so a repeated call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveEvents();
            if (tablePainter != null)
            {
				tablePainter.OnPaintTable -= new TablePaintHelper.OnPaintTableHandler(tablePainter_OnPaintTable);
				tablePainter.OnRowPainted -= new TablePaintHelper.OnRowPaintedHandler(tablePainter_OnRowPainted);
                
                tablePainter.Dispose();
                tablePainter = null;
            }
            
            if (tableManagement != null)
            {
                tableManagement.OnTablePaint -= new TableManagement.TablePaintHandler(tableManagement_OnTablePaint);
				tableManagement.OnMaxCharInColumnChanged -= new TableManagement.MaxCharInColumnChangedHandler(tableManagement_OnMaxCharInColumnChanged);
                
                tableManagement.Dispose();
                tableManagement = null;
            }
            
            // The scroll helper's bars are controls with finalizers of their own: Dispose(false) (the
            // finalizer) leaves them to theirs (disposed from here at the process end, they threw in
            // Mono's X11 driver, which was gone).
            if (disposing && scrollableHelper != null)
            {
				scrollableHelper.OnColumnOffsetChanged -= new ScrollableHelper.OnColumnOffsetChangedHandler(scrollableHelper_OnColumnOffsetChanged);
				scrollableHelper.OnRowOffsetChanged -= new ScrollableHelper.OnRowOffsetChangedHandler(scrollableHelper_OnRowOffsetChanged);
                
                scrollableHelper.Dispose();
                scrollableHelper = null;
            }
            
            painter = null;

            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuickGrid
            // 
            this.Name = "QuickGrid";
            this.Size = new System.Drawing.Size(637, 395);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds a rectangle from two corners given in any order. For example, (10,5) and (2,8)
        /// give origin (2,5) and size 8x3.
        /// </summary>
        public static Rectangle getRectangleForTwoPoints(Point point1, Point point2)
        {
            Point origin = new Point(Math.Min(point1.X, point2.X),
                        Math.Min(point1.Y, point2.Y));

            Size size = new Size(Math.Abs(point1.X -point2.X),
                        Math.Abs(point1.Y - point2.Y));
            
            return new Rectangle(origin, size);
        }

        /// <summary>
        /// Builds a report table from the columns with positive width: column definitions, a header
        /// row, then one row per data row, taken from the last index down to 0. Zero-width columns
        /// are skipped in all three passes, so every row has as many cells as the grid has columns.
        /// Returns an empty array when there are no columns.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> reports = new List<IReportObject>();
            if (this.tableManagement.ColumnCount == 0)
                return reports.ToArray();

            ReportGrid grid = new ReportGrid();
            CellAppearance cellApp = new CellAppearance();

            foreach (ColumnHeader column in this.TableManagement.Columns)
            {
                if (column.Width > 0)
                {
                    ReportGridColumn reportColumn = new ReportGridColumn();
                    Rectangle colRect = new Rectangle(column.AbsoluteLocation, new Size(column.Width, this.TableManagement.Columns.Height));
                    reportColumn.ColumnWidth = column.Width;
                    column.CellViewer.ApplyAppearance(this.painter, reportColumn, column);
                    grid.AddColumn(reportColumn);
                }
            }
            ReportGridRow row = new ReportGridRow();
            foreach (ColumnHeader column in this.TableManagement.Columns)
            {
                if (column.Width > 0)
                {
                    ReportGridCell cell = new ReportGridCell();
                    Rectangle colRect = new Rectangle(column.AbsoluteLocation, new Size(column.Width, this.TableManagement.Columns.Height));
                    column.CellViewer.ApplyAppearance(this.painter, cell, column);
                    row.Cells.Add(cell);
                }
            }
            grid.HeaderRow = row;
            for (int i = this.TableManagement.RowCount-1; i >= 0; i--)
            {
                ReportGridRow gridRow = new ReportGridRow();
                foreach (ColumnHeader column in this.TableManagement.Columns)
                {
                    if (column.Width > 0)
                    {
                        ValueCell valueCell = this.TableManagement.GetValueCell(i, column);
                        ReportGridCell cell = new ReportGridCell();
                        column.ColumnCellViewer.ApplyAppearance(this.painter, cell, valueCell);
                        gridRow.Cells.Add(cell);
                    }
                }
                grid.Rows.Add(gridRow);
            }

            // The whole grid goes into a single report object, inserted on a new line.
            reports.Add(new ReportTableBound(grid, ReportControlInsertType.NewLine, false, 0, 0, true));

            return reports.ToArray();
        }

        private Point m_mouseDown = Point.Empty;
        private Point m_mouseUp = Point.Empty;

        private Size oldSize = Size.Empty;

        private PainterBase painter;
        
        private SelectedType selectedType;
        private bool columnChanged = false;

        /// <summary>
        /// Assigned only by ContentAppearance and read by ResizeTable for the row height.
        /// </summary>
        private TextMetric textMetric;

        private List<Cell> selectedCells = new List<Cell>();
        private List<Row> selectedRows = new List<Row>();

        /// <summary>
        /// Starts at 2 and changes only through the DecimalPlaces setter.
        /// </summary>
        private int decimalPlaces = 2;
    }
}
