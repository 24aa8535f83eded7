/*
 * Renders a grid of rows and column headers into an off-screen GDI buffer and copies regions of
 * that buffer onto a control. CheckGdiGraphics rebuilds the buffer and the row-slot manager from
 * the control's size. PaintTable repaints all visible rows and the header. PaintWithNewRows paints
 * only the rows added since lastPaintedRow, and does so only while the view is scrolled to offset
 * zero. Every paint pass copies the header and the two row regions to the screen, then fills or
 * repaints the strip below the last full row. It ends by raising OnRowPainted with the row counts.
 */
using Raldator.Gdi;
using Raldator.Gdi.Text;
using MarketManager.Core;
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class TablePaintHelper : IDisposable
    {
        #region Member variables

        /// <summary>
        /// When this is null, every paint and measure path that checks it returns without drawing.
        /// Dispose sets it to null.
        /// </summary>
        PainterBase painter;
        Control parentControl;
        /// <summary>
        /// Off-screen buffer for the control's window handle. CheckGdiGraphics disposes it and
        /// creates a new one, so callers must not keep a reference across a repaint.
        /// </summary>
        GdiGraphics gdiGraphics;
        /// <summary>
        /// Index in tableManagement.Rows of the last row drawn. PaintWithNewRows starts painting at
        /// the index after this one.
        /// </summary>
        int lastPaintedRow;

        /// <summary>
        /// Hands out the y position and rectangle for each row slot in the buffer. It also supplies
        /// the two regions flushed to the screen and the y where the last full row ends.
        /// </summary>
        GdiSourceManagement gdiSourceManagement;

        /// <summary>
        /// Besides choosing the fill for alternate rows, this also decides whether grid lines are
        /// drawn: a line is drawn above each row only when this is false.
        /// </summary>
        public bool AlternateRowsColored { get; set; } = true;
        #endregion

        public delegate void OnPaintTableHandler();
        public event OnPaintTableHandler OnPaintTable;
        public IContentAppearance Appearance
        {
            // Setting an appearance resets the slot counter and raises OnPaintTable, so
            // subscribers can trigger a full repaint that lays the rows out from the first slot
            // again.
            set
            {
                ((ContentPainter)painter).Appearance = value;
                gdiSourceManagement.SetCounterToEmpty();
                if (OnPaintTable != null)
                {
                    OnPaintTable();
                }
            }
        }

        public int LastPaintedRowNr
        {
            get { return lastPaintedRow; }
        }

        internal PainterBase Painter
        {
            set { painter = value; }
        }

        #region Constructor
        /// <summary>
        /// Builds the buffer right away from parentControl. The control's Handle and size must
        /// therefore be usable at construction time.
        /// </summary>
        public TablePaintHelper(PainterBase painter, Control parentControl)
        {
            this.painter = painter;
            this.parentControl = parentControl;
            CheckGdiGraphics(this.parentControl);
        }

        /// <summary>
        /// Replaces the buffer and slot manager so they match the control's current size. If a
        /// painter is set, the new buffer is then cleared to the default colour.
        /// </summary>
        public void CheckGdiGraphics(Control control)
        {
            if (gdiGraphics != null)
            {
                gdiGraphics.Dispose();
                gdiGraphics = null;
            }
            if (gdiSourceManagement != null)
            {
                gdiSourceManagement.Dispose();
            }

            Size bufferSize = control.Size;

            // When a QuickGrid shows its horizontal scroll bar, the buffer is 17 pixels shorter.
            // For example, a 400x300 control becomes a 400x283 buffer, so no row slot lies under
            // the bar.
            if (control is QuickGrid)
            {
                if ((control as QuickGrid).ScrollableHelper.HorizontalScrollBar.Displayed)
                {
                    bufferSize = new Size(control.Size.Width, control.Size.Height - 17);
                }
            }

            // Slot sizes come from the grid's header height and row height, so those must be set
            // before this runs.
            gdiSourceManagement = new GdiSourceManagement(bufferSize, (control as QuickGrid).TableManagement.ColumnRowHeight, (control as QuickGrid).TableManagement.RowHeight);
            gdiGraphics = new GdiGraphics(Graphics.FromHwnd(control.Handle), true, bufferSize);

            if (painter != null)
            {
                //leert den buffer
                painter.FillRectangle(gdiGraphics, new Rectangle(new Point(0, 0), bufferSize), PainterColors.Default);
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// The rect argument is not used. Each call rebuilds the buffer and repaints the whole
        /// table.
        /// </summary>
        public virtual void Paint(Rectangle rect, TableManagement tableManagement, int columnOffset, int rowOffset)
        {
            CheckGdiGraphics(parentControl);
            PaintTable(tableManagement, columnOffset, rowOffset);
        }

        /// <summary>
        /// Rows are painted into their slots first, and the header second. The header is copied to
        /// the screen at the origin. The top and bottom regions are then each flushed with the
        /// other's source point, and the strip below the last full slot is handled last.
        /// </summary>
        public virtual void PaintTable(TableManagement tableManagement, int columnOffset, int rowOffset)
        {
            if (painter == null) return;
            List<ColumnHeader> newColumns = new List<ColumnHeader>();
            List<Row> newRows = new List<Row>();

            List<ColumnHeader> visibleColumns = tableManagement.GetVisibleColumns();
            List<Row> visibleRows = tableManagement.GetVisibleRows();

            PaintRowRange(visibleRows, visibleColumns);
            PaintTableHeader(visibleColumns, tableManagement.Columns.Height, gdiGraphics);

            // Records the table's last visible row so that a later PaintWithNewRows continues from
            // there.
            lastPaintedRow = tableManagement.LastVisibleRowNr;

            GdiRectangle gdiTableHeaderRect = new GdiRectangle(0, 0, gdiGraphics.BufferSize.Width, tableManagement.ColumnRowHeight);
            gdiGraphics.Flush(gdiTableHeaderRect, new GdiPoint(0, 0), false);


            // der buffer ist voll!
            gdiGraphics.Flush(gdiSourceManagement.TopRectangle, gdiSourceManagement.BottomSourcePoint, false);
            gdiGraphics.Flush(gdiSourceManagement.BottomRectangle, gdiSourceManagement.TopSourcePoint, false);

            // lückenfüller rectangled
            Rectangle fillBackgroundRect = new Rectangle(0, gdiSourceManagement.GetLastY(), gdiGraphics.BufferSize.Width, gdiGraphics.BufferSize.Height - gdiSourceManagement.GetLastY());
            // The gap gets a row instead of a blank fill only when there are more visible rows
            // than full slots, the gap has height, and LastVisibleRowNr is at least
            // visibleRows.Count - 1. For example, with 10 slots, 11 visible rows and
            // LastVisibleRowNr 10, the check 10 - 11 >= -1 passes.
            if (visibleRows.Count > gdiSourceManagement.Count && tableManagement.LastVisibleRowNr - visibleRows.Count >= -1 && fillBackgroundRect.Height > 0)
            {
                Row row = visibleRows[0];
                PaintRow(row, visibleColumns, gdiSourceManagement.GetLastY(), gdiGraphics, fillBackgroundRect);
                gdiGraphics.Flush(new GdiRectangle(fillBackgroundRect), new Point(0, fillBackgroundRect.Top), false);
            }
            else
            {
                painter.FillRectangle(gdiGraphics, fillBackgroundRect, PainterColors.Default);
                gdiGraphics.Flush(new GdiRectangle(fillBackgroundRect), new Point(0, fillBackgroundRect.Top), false);
            }

            // Passes the gap's height, that is the buffer height minus the gap's top.
            RowInserted(gdiGraphics.BufferSize.Height - fillBackgroundRect.Top);
        }

        private void TraceRectangle(Rectangle rect, string text)
        {
            AppUtils.Logger.Info(text + ": " + rect.Left + "/" + rect.Top + " width: " + rect.Width + " height: " + rect.Height);
        }

        private void TracePoint(Point point)
        {
            AppUtils.Logger.Info("Point: " + point.X + "/" + point.Y);
        }

        /// <summary>
        /// Paint the table via chaining when a new ask/bid comes in
        /// </summary>
        /// <param name="newRow">the new row</param>
        /// <param name="tableManagement">the table manager</param>
        /// <param name="scrollableHelper">the scrollable helper, because must decide if so chain or normal paint</param>
        public void PaintWithNewRow(Row newRow, TableManagement tableManagement, ScrollableHelper scrollableHelper)
        {
            List<Row> newRows = new List<Row>();
            newRows.Add(newRow);
            PaintWithNewRows(newRows, tableManagement, scrollableHelper);
        }

        /// <summary>
        /// Incremental painting happens only at RowOffset 0. When the view is scrolled, nothing is
        /// drawn and OnRowPainted receives -1 as the distance to the bottom.
        /// </summary>
        public void PaintWithNewRows(List<Row> newRows, TableManagement tableManagement, ScrollableHelper scrollableHelper)
        {
            if (painter == null) return;
            int newRowCount = newRows.Count;

            // can chain!!
            if (scrollableHelper.RowOffset == 0)
            {
                List<Row> changedRows = new List<Row>();
                List<ColumnHeader> visibleColumns = tableManagement.GetVisibleColumns();

                // Collects every row added after lastPaintedRow. If none were added, no slot is
                // painted, but the flush and gap steps still run.
                for (int i = lastPaintedRow + 1; i < tableManagement.RowCount; i++)
                {
                    changedRows.Add(tableManagement.Rows[i]);
                }

                PaintRowRange(changedRows, visibleColumns);

                // der buffer ist voll!
                GdiRectangle topRect = gdiSourceManagement.TopRectangle;
                GdiRectangle bottomRect = gdiSourceManagement.BottomRectangle;

                gdiGraphics.Flush(gdiSourceManagement.TopRectangle, gdiSourceManagement.BottomSourcePoint, false);
                gdiGraphics.Flush(gdiSourceManagement.BottomRectangle, gdiSourceManagement.TopSourcePoint, false);

                // Both this helper and the table now treat the newest row as the last one painted
                // and visible.
                lastPaintedRow = tableManagement.Rows.Count - 1;
                tableManagement.LastVisibleRowNr = lastPaintedRow;

                // lückenfüller rectangled
                Rectangle fillBackgroundRect = new Rectangle(0, gdiSourceManagement.GetLastY(), gdiGraphics.BufferSize.Width, gdiGraphics.BufferSize.Height - gdiSourceManagement.GetLastY());
                // Once more rows exist than full slots, the partial strip shows the row that sits
                // Count positions before the newest one. For example, with 10 slots and
                // lastPaintedRow 25, row 15 is painted into the gap. Otherwise the gap is cleared.
                if(lastPaintedRow >= gdiSourceManagement.Count)
                { 
                    // painting the line after the last row
                    Row lastRow = tableManagement.Rows[lastPaintedRow - gdiSourceManagement.Count];

                    PaintRow(lastRow, visibleColumns, gdiSourceManagement.GetLastY(), gdiGraphics, fillBackgroundRect);

                    gdiGraphics.Flush(new GdiRectangle(fillBackgroundRect), new Point(0, fillBackgroundRect.Top), false);
                }
                else
                {
                    painter.FillRectangle(gdiGraphics, fillBackgroundRect, PainterColors.Default);
                    gdiGraphics.Flush(new GdiRectangle(fillBackgroundRect), new Point(0, fillBackgroundRect.Top), false);
                }

                RowInserted(gdiGraphics.BufferSize.Height - fillBackgroundRect.Top);
            }
            else
            {
                RowInserted(-1);
            }
        }

        /// <summary>
        /// Fills the header band in the header colour, then has each column's CellViewer draw its
        /// caption inside that column's own width and height.
        /// </summary>
        public virtual void PaintTableHeader(List<ColumnHeader> columns, int height, GdiGraphics gdiContext)
        {
            if (painter == null) return;

            if (columns.Count > 0)
            {
                Rectangle columnsRectangle = TableManagement.GetRectangleForColumns(columns, height);

                //des buffer muss auch die grösse der breite haben, da sonst die breite zu klein ist für den refresh der nächsten zeile!!
                columnsRectangle.Width = gdiContext.BufferSize.Width;
                painter.FillRectangle(gdiGraphics, columnsRectangle, PainterColors.TableHeader);

                foreach (ColumnHeader column in columns)
                {
                    //create this rectangle explicitly so no border gets overpainted
                    column.CellViewer.PaintForeground(gdiContext, painter, new Rectangle(column.RelativeLocation.X, column.RelativeLocation.Y, column.Width, height));
                }
            }
        }

        /// <summary>
        /// Paints only the header and copies the header band to the screen, leaving the rows as
        /// they are.
        /// </summary>
        public virtual void PaintTableHeader(TableManagement tableManagement)
        {
            if (painter == null) return;

            List<ColumnHeader> columns = tableManagement.GetVisibleColumns();
            PaintTableHeader(columns, tableManagement.Columns.Height, gdiGraphics);

            GdiRectangle gdiTableHeaderRect = new GdiRectangle(0, 0, gdiGraphics.BufferSize.Width, tableManagement.ColumnRowHeight);
            gdiGraphics.Flush(gdiTableHeaderRect, new GdiPoint(0, 0), false);
        }


        #endregion

        #region Paintmethods
        private void PaintRowRange(List<Row> newRows, List<ColumnHeader> visibleColumns)
        {
            foreach (Row row in newRows)
            {
                PaintRowIntoBuffer(row, visibleColumns, gdiGraphics);
            }
        }
        
        /// <summary>
        /// Asks for the next y position and then for the matching row rectangle at the buffer's
        /// width. This pair decides which slot the row lands in, so rows fill slots in the order
        /// they are passed.
        /// </summary>
        public void PaintRowIntoBuffer(Row row, List<ColumnHeader> columns, GdiGraphics gdiContext)
        {
            if (columns.Count == 0 || painter == null) return;

            int yPosition = gdiSourceManagement.GetNextSourceYPosition();
            Rectangle rowRect = gdiSourceManagement.GetCurrentRowRectangle(gdiContext.BufferSize.Width);

            PaintRow(row, columns, yPosition, gdiContext, rowRect); 
        }

        /// <summary>
        /// Fills the whole row rectangle first, so that the text of each cell is drawn over a fresh
        /// background.
        /// </summary>
        public void PaintRow(Row row, List<ColumnHeader> columns, int yPosition, GdiGraphics gdiContext, Rectangle rowRect)
        {
            if (painter == null) return;

            PainterColors rowColor = (row.IsAlternate && AlternateRowsColored) ? PainterColors.Alternate : PainterColors.Default;

            painter.FillRectangle(gdiContext, rowRect, rowColor);

            foreach (ColumnHeader column in columns)
            {
                ValueCell cell = row.GetCellForColumn(column);
                // Each cell is drawn at its column's x and width, at the given y, and at the row's
                // own height.
                PaintCell(cell, column.ColumnProperty.TextOptions, gdiGraphics, new Rectangle(column.RelativeLocation.X, yPosition, column.Width, row.Height), column);
            }

            if (!AlternateRowsColored)
            {
                painter.DrawLine(gdiGraphics, new Point(0, rowRect.Top), new Point(rowRect.Right, rowRect.Top), PainterColors.TableGrid);
            }
        }

        /// <summary>
        /// Any exception thrown by the column's viewer is logged and swallowed, so one failing cell
        /// does not stop the rest of the row or table from painting.
        /// </summary>
        protected virtual void PaintCell(ValueCell cell,
                                      TextOptions textOptions, GdiGraphics gdiGraphics,
            Rectangle drawRectangle,
        ColumnHeader column)
        {
            if (painter == null) return;
            try
            {
                column.ColumnCellViewer.PaintForeground(this.gdiGraphics, painter, drawRectangle,
                    cell, column);
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("Fehler in PaintCell: " + e.ToString());
            }
        }
        #endregion

        #region helpmethods
        internal TextMetric GetTextMetric(PainterFont painterFont)
        {
            return painter.GetTextMetric(gdiGraphics, painterFont);
        }

        /// <summary>
        /// Method only for special time and sales rowheaders to get the width of the middle chars
        /// </summary>
        /// <param name="charString">one of the chars from the row header</param>
        /// <returns>the width of this chars</returns>
        internal int GetMiddleCharWidth(string charString)
        {
            int width = 0;
            char[] chars = charString.ToCharArray();
            foreach (char chr in chars)
            {
                width = Math.Max(width, painter.MeasureString(gdiGraphics, chr.ToString(), new Rectangle(0, 0, 100, 100),
                    0, 0, new TextOptions(TextAlignment.NearNear, true, false), PainterFont.Bold).Width);
            }

            return width;
        }

        /// <summary>
        /// Measures the text in the header font, limited to a 500x100 box.
        /// </summary>
        internal Size MessageHeaderText(string text)
        {
            return painter.MeasureString(gdiGraphics, text, new Rectangle(0, 0, 500, 100),
                    0, 0, new TextOptions(TextAlignment.NearNear, true, false), PainterFont.TableHeader);
        }

        /// <summary>
        /// If any space is left below the last full slot, one extra partially visible row is
        /// counted. For example, with a buffer height of 283 and a last y of 270, maxVisibleRows is
        /// Count + 1, while maxFullVisibleRows stays at Count.
        /// </summary>
        private void RowInserted(int difToBottom)
        {
            if (OnRowPainted != null)
            {
                int bufferCount = (gdiGraphics.BufferSize.Height - gdiSourceManagement.GetLastY() > 0) ? 1 : 0;
                OnRowPainted(lastPaintedRow, gdiSourceManagement.Count + bufferCount, gdiSourceManagement.Count, difToBottom);
            }
        }
        #endregion

        /// <summary>
        /// Arguments are the last painted row, the visible row count including a partial row, the
        /// count of fully visible rows, and the distance to the bottom (-1 when nothing was
        /// painted).
        /// </summary>
        public delegate void OnRowPaintedHandler(int lastPaintedRowNr, int maxVisibleRows, int maxFullVisibleRows, int difToBotoom);

        public event OnRowPaintedHandler OnRowPainted;
        /// <summary>
        /// After this, paint methods return early because the painter is null, and the buffer is
        /// released.
        /// </summary>
        public void Dispose()
        {
            painter = null;
            if (gdiGraphics != null)
            {
                gdiGraphics.Dispose();
                gdiGraphics = null;
            }
        }
    }
}
