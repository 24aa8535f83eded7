/*
 * Shows a scrollable two-column list of status messages (time and text), drawn directly with GDI,
 * with each row coloured by its message type. Producers call AddMessage, which appends to a
 * bounded queue under a lock and marks the view dirty. A 500 ms timer on the UI thread then
 * filters the queue by the parent panel's type mask, sorts it by time into filteredMessages and
 * invalidates the control. Painting reads only filteredMessages, drawing row 0 as the header and
 * later rows from ScrollValue onward. Init must run after construction, because it creates the
 * timer and the tooltip manager and subscribes to level changes. Mouse handlers map pixel rows
 * back to list positions for tooltips, selection and toggling the date sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinToolTip;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class MessageListControl : UserControl
    {
        /// <summary>
        /// Holds at most limitQueue messages in arrival order, and AddMessage drops the oldest one
        /// when the queue is full. AddMessage, ClearMessages and the timer rebuild access it only
        /// inside messagesLock.
        /// </summary>
        private Queue<StatusMessage> messages = new Queue<StatusMessage>();
        private readonly object messagesLock = new object();
        /// <summary>
        /// Snapshot shown on screen: the matching messages sorted by MessageTime. The timer
        /// rebuilds it and a header click re-sorts it; painting and hit-testing index into it
        /// without taking the lock.
        /// </summary>
        private List<StatusMessage> filteredMessages = new List<StatusMessage>();
        /// <summary>
        /// Index into filteredMessages whose text is shown as the tooltip, or -1 when no tooltip is
        /// shown.
        /// </summary>
        private int toolTipIndex = -1;
        /// <summary>
        /// Starting value only; it is replaced by the font height plus 2 once Graphics is first
        /// created.
        /// </summary>
        private int rowHeight = 25;
        private int selectedIndex = -1;
        /// <summary>
        /// true puts the newest message first; clicking the date header toggles it.
        /// </summary>
        private bool sortedDescending = true;
        private System.Timers.Timer timer;
        /// <summary>
        /// Left and top origin of the drawn table; nothing here assigns offsetX or offsetY, so both
        /// stay 0.
        /// </summary>
        private int offsetX;
        private int offsetY;
        /// <summary>
        /// Width of the time column, measured from a sample date string plus 15 px when Graphics is
        /// created.
        /// </summary>
        private int dateColWidth;
        private int fontHeight;
        /// <summary>
        /// Created lazily by the Graphics property and dropped on resize, so it is rebuilt for the
        /// new client size.
        /// </summary>
        private Raldator.Gdi.GdiGraphics graphics;
        private UltraToolTipManager toolTipManager;
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));
        /// <summary>
        /// Dirty flag. AddMessage, ClearMessages and level changes set it, and the next timer tick
        /// consumes it.
        /// </summary>
        private bool repaintGraphics = false;
        private MessagePanel parent;
        /// <summary>
        /// Flags mask of the message types to show. A message passes if every bit of its type is
        /// set in the mask (Enum.HasFlag).
        /// </summary>
        private MessageType messagesOfType;

        private readonly int limitQueue = 1000;                       // Grenze fuer Message-Queue
        private readonly GdiBrush headerBackgroundBrush = new GdiSolidBrush(Color.Beige);
        private readonly GdiBrush errorBackgroundBrush = new GdiSolidBrush(Color.Red);
        private readonly GdiBrush warningBackgroundBrush = new GdiSolidBrush(Color.Yellow);
        private readonly GdiBrush importantBackgroundBrush = new GdiSolidBrush(Color.DarkGreen);
        private readonly GdiBrush defaultBackgroundBrush = new GdiSolidBrush(Color.White);
        private readonly GdiBrush cellborderBrush = new GdiSolidBrush(Color.Black);
        private readonly GdiPen blackPen = new GdiPen(GdiPen.PenStyle.Solid, 1, Color.Black);
        private readonly GdiFont defaultDrawFont = new GdiFont("Arial", 14, FontStyle.Regular, GdiFont.FontWeight.Normal);                      // Standard-Zeichenfont
        private readonly TextOptions cellTextOptions = new TextOptions(StringAlignment.Near, StringAlignment.Center, true, true);
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to the right. Its Value is the requested first row, which ScrollValue clamps.
        /// </summary>
        private UltraScrollBar scrollBar;

        public MessageListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this once before the control is used. Without it the timer never runs, so
        /// filteredMessages stays empty, and a tooltip change finds no manager. The timer starts at
        /// once and repeats every 500 ms.
        /// </summary>
        public void Init(MessagePanel parent)
        {
            toolTipManager = new UltraToolTipManager();
            toolTipManager.ContainingControl = this;

            timer = new System.Timers.Timer(500);
            timer.Elapsed += timer_Elapsed;
            timer.AutoReset = true;
            // Marshals Elapsed onto the thread that owns this control, so timer_Elapsed can
            // replace filteredMessages and call Invalidate without cross-thread access.
            timer.SynchronizingObject = this;
            timer.Enabled = true;

            this.parent = parent;
            this.parent.MessageLevelChangedEvent += parent_MessageLevelChangedEvent;
            // Copies the current mask so that the first rebuild uses it before any level change
            // arrives.
            this.messagesOfType = parent.MessagesOfType;
        }

        /// <summary>
        /// Stores the new mask and flags a rebuild. The Invalidate repaints the old list at once;
        /// the filtered rows change on the next tick, up to 500 ms later.
        /// </summary>
        private void parent_MessageLevelChangedEvent(MessageType messagesOfType)
        {
            this.messagesOfType = messagesOfType;
            repaintGraphics = true;
            Invalidate();
        }

        /// <summary>
        /// Runs on the UI thread, because the timer's SynchronizingObject is this control.
        /// Every 500 ms it rebuilds the filtered, sorted list from the queue, but only when
        /// something marked it dirty.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (repaintGraphics)
            {
                repaintGraphics = false;
                // Messages each type of message give own index from first entry of that type
                // The index of the sources list queue are deleted oldest entries
                // The followings timestamps are greater
                // First entry of some type is the first which satisfied the condition
                lock (messagesLock)
                {
                    // Finds the first queued message that passes the mask, and its position. If
                    // none passes, the start is 0 and the Where below yields an empty list.
                    // Skipping to that position drops only messages that the Where filter would
                    // reject anyway.
                    StatusMessage firstMessageMessageType = messages.FirstOrDefault(x => messagesOfType.HasFlag(x.MessageType));
                    int messagesOfTypeStartIndex = firstMessageMessageType == null ? 0 : messages.ToList().IndexOf(firstMessageMessageType);
                    // OrderBy and OrderByDescending are stable, so messages with an equal
                    // MessageTime keep their queue order.
                    if (sortedDescending)
                    {
                        filteredMessages = messages.Skip(messagesOfTypeStartIndex).Where(x => messagesOfType.HasFlag(x.MessageType)).OrderByDescending(x => x.MessageTime).ToList();
                    }
                    else
                    {
                        filteredMessages = messages.Skip(messagesOfTypeStartIndex).Where(x => messagesOfType.HasFlag(x.MessageType)).OrderBy(x => x.MessageTime).ToList();
                    }
                }

                Invalidate();
                // The flag is cleared before the rebuild, so an AddMessage that sets it during the
                // rebuild is picked up on the next tick.
            }
        }

        /// <summary>
        /// Called when Graphics is recreated, so the first paint and the first paint after each
        /// resize reset the scroll position to the top. LargeChange equals one page of visible
        /// rows.
        /// </summary>
        private void InitializeScrollBar()
        {
            this.scrollBar.Minimum = 0;
            this.scrollBar.Maximum = Math.Max(0, filteredMessages.Count() - 1);
            this.scrollBar.LargeChange = DetermineMaxPossibleRows();
            this.scrollBar.SmallChange = 1;
            this.scrollBar.Value = 0;
        }

        /// <summary>
        /// The lock stops the timer rebuild from reading the queue while it changes. No Invalidate
        /// is needed here: the message appears once the next tick sees the dirty flag. Example:
        /// with 1000 messages queued, the oldest is dequeued before the new one is added, so the
        /// count stays at 1000.
        /// </summary>
        public void AddMessage(StatusMessage message)
        {
            lock (messagesLock)
            {
                if (messages.Count >= limitQueue)
                {                       // Schlange frei machen, um Platz fuer neue Message zu bekommen
                    messages.Dequeue();
                }

                messages.Enqueue(message);              // Message aufnehmen
            }
            repaintGraphics = true;
        }

        /// <summary>
        /// The queue empties at once, but filteredMessages keeps the old rows until the next tick
        /// rebuilds it, so this Invalidate repaints the previous list.
        /// </summary>
        public void ClearMessages()
        {
            lock (messagesLock)
            {
                messages.Clear();
            }
            repaintGraphics = true;
            Invalidate();
        }

        /// <summary>
        /// Index of the message shown in row 1. It is clamped so the last page stays full. Example:
        /// with 50 messages and 22 visible rows, a scroll bar value of 40 yields 28, which shows
        /// messages 28 to 49. With fewer messages than rows it is 0.
        /// </summary>
        private int ScrollValue
        {
            get { return Math.Min(this.scrollBar.Value, Math.Max(0, filteredMessages.Count()-DetermineMaxPossibleRows())); }
        }

        /// <summary>
        /// Number of rows that fit below the top 30 px. Example: a height of 442 and a rowHeight of
        /// 18 give 412 / 18 = 22 rows. The result depends on rowHeight, so it differs before and
        /// after Graphics sets the font-based height.
        /// </summary>
        private int DetermineMaxPossibleRows()
        {
            return (this.Height - 30) / this.rowHeight;
        }

        private Raldator.Gdi.GdiGraphics Graphics
        {
            get
            {
                // Falls Graphics nicht initialisiert => jetzt!                     
                if (graphics == null)
                {
                    // The surface is tied to the window handle and the current ClientSize, so
                    // painting does not use the PaintEventArgs graphics.
                    graphics = new GdiGraphics(System.Drawing.Graphics.FromHwnd(this.Handle), true, this.ClientSize);
                    graphics.Font = defaultDrawFont;
                    graphics.Pen = blackPen;

                    // The time column is sized from this fixed sample string in the draw font, so
                    // its width does not depend on the messages themselves.
                    Size size = graphics.MeasureString("25.09.2000 00:00:00");
                    dateColWidth = size.Width + 15;
                    fontHeight = size.Height;
                    rowHeight = fontHeight + 2;

                    // Runs after rowHeight is set, so LargeChange reflects the real row height.
                    this.InitializeScrollBar();
                }
                return graphics;
            }
        }

        /// <summary>
        /// Draws row 0 as two header cells. Each cell is a 1 px border, then a fill inset by 1 px
        /// so the border's top and left edges stay visible, then text inset 5 px from the left and
        /// 2 px from the top. The third and fourth rectangle arguments are right and bottom edges,
        /// so the message column ends 1 px left of the scroll bar.
        /// </summary>
        private void DrawHeader(Raldator.Gdi.GdiGraphics graphics)
        {
            // first the border box
            var rect = new GdiRectangle(this.offsetX, this.offsetY,
                this.offsetX + dateColWidth, this.offsetY + rowHeight);
            graphics.DrawRectangle(rect);

            // the inner box
            rect = new GdiRectangle(this.offsetX + 1, 
                this.offsetY + 1, this.offsetX + dateColWidth, this.offsetY + rowHeight);
            graphics.Brush = this.headerBackgroundBrush;
            graphics.FillRectangle(rect);

            // the text
            rect = new GdiRectangle(this.offsetX + 5,
                this.offsetY+2, this.offsetX + dateColWidth - 5, this.offsetY + rowHeight);
            graphics.DrawString(translations.GetString("MESSAGES_HEADER_DATETIME"), rect, Color.Black, this.cellTextOptions);

            // second column
            // first the border box
            rect = new GdiRectangle(this.offsetX + dateColWidth, this.offsetY,
                this.Width - this.scrollBar.Width - 1, 
                this.offsetY + rowHeight);
            graphics.DrawRectangle(rect);

            // the inner box
            rect = new GdiRectangle(this.offsetX + dateColWidth + 1, this.offsetY + 1,
                this.Width - this.scrollBar.Width - 1, this.offsetY + rowHeight);
            graphics.Brush = this.headerBackgroundBrush;
            graphics.FillRectangle(rect);

            // the text
            rect = new GdiRectangle(this.offsetX + dateColWidth + 5,
                this.offsetY + 2, this.Width - this.scrollBar.Width - 5, this.offsetY + rowHeight);
            graphics.DrawString(translations.GetString("MESSAGES_HEADER_MESSAGE"), rect, Color.Black, this.cellTextOptions);
        }

        /// <summary>
        /// Draws one message at screen row rowIndex (row 1 is the first under the header), using
        /// the same cell layout as the header. Normal messages keep the white fill from
        /// PaintInternal; other types fill both cells with the brush from GetBrushAndFontColor.
        /// </summary>
        private void DrawRow(int rowIndex, Raldator.Gdi.GdiGraphics graphics, StatusMessage message)
        {
            GdiBrush backgroundBrush;
            Color fontColor;

            this.GetBrushAndFontColor(message, out backgroundBrush, out fontColor);

            // Example: a rowHeight of 18 and a rowIndex of 3 put the row's top edge at 54.
            int rowOffset = this.offsetY + rowHeight * rowIndex;

            // the border
            graphics.Brush = this.defaultBackgroundBrush;
            var rect = new GdiRectangle(this.offsetX, rowOffset,
                this.offsetX + this.dateColWidth, rowOffset + this.rowHeight);
            graphics.DrawRectangle(rect);

            // inner first box
            rect = new GdiRectangle(this.offsetX + 1, rowOffset + 1,
                this.offsetX + this.dateColWidth, rowOffset + this.rowHeight);

            if (message.MessageType != MessageType.Normal)
            {
                graphics.Brush = backgroundBrush;
                graphics.FillRectangle(rect);
            }

            // first text
            rect = new GdiRectangle(this.offsetX + 5,
                rowOffset + 2, this.offsetX + this.dateColWidth - 5, rowOffset + this.rowHeight);
            graphics.DrawString(message.MessageTime.ToString(), rect, fontColor, this.cellTextOptions);

            // second rect
            // first the border
            graphics.Brush = this.defaultBackgroundBrush;
            rect = new GdiRectangle(this.offsetX + dateColWidth, rowOffset,
            this.Width - this.scrollBar.Width - 1, rowOffset + this.rowHeight);
            graphics.DrawRectangle(rect);

            // inner box
            rect = new GdiRectangle(this.offsetX + dateColWidth + 1, rowOffset + 1,
                this.Width - this.scrollBar.Width - 1, rowOffset + this.rowHeight);
            if (message.MessageType != MessageType.Normal)
            {
                graphics.Brush = backgroundBrush;
                graphics.FillRectangle(rect);
            }

            // second text
            rect = new GdiRectangle(dateColWidth+this.offsetX+5,
                rowOffset + 2, this.Width - this.scrollBar.Width - 5, rowOffset + this.rowHeight);
            graphics.DrawString(message.Message, rect, fontColor, this.cellTextOptions);
        }

        /// <summary>
        /// Fills a small triangle 5 to 15 px left of the date column's right edge, centred
        /// vertically in the header. The apex points down when the newest message is first and up
        /// otherwise. The points ignore offsetX and offsetY.
        /// </summary>
        private void DrawSortIconDate(Raldator.Gdi.GdiGraphics graphics)
        {
            graphics.Brush = this.cellborderBrush;
            var path = new GdiGraphicsPath();
            if (true == this.sortedDescending)
            {
                path.AddPoint(dateColWidth - 15, (rowHeight / 2f) - 2.5f);
                path.AddPoint(dateColWidth - 5, (rowHeight / 2f) - 2.5f);
                path.AddPoint(dateColWidth - 10, (rowHeight / 2f) + 2.5f);
            }
            else
            {
                path.AddPoint(dateColWidth - 15, (rowHeight / 2f) + 2.5f);
                path.AddPoint(dateColWidth - 5, (rowHeight / 2f) + 2.5f);
                path.AddPoint(dateColWidth - 10, (rowHeight / 2f) - 2.5f);
            }
            graphics.FillPath(path);
        }

        /// <summary>
        /// Error and Important get white text on red or dark green; Warning gets black text on
        /// yellow. Any other type gets the white brush and black text.
        /// </summary>
        private void GetBrushAndFontColor(StatusMessage message, out GdiBrush backgroundBrush, out Color fontColor)
        {
            backgroundBrush = this.defaultBackgroundBrush;
            fontColor = Color.Black;
            switch (message.MessageType)
            {
                case MessageType.Error:
                    backgroundBrush = this.errorBackgroundBrush;
                    fontColor = Color.White;
                    break;
                case MessageType.Warning:
                    backgroundBrush = this.warningBackgroundBrush;
                    break;
                case MessageType.Important:
                    backgroundBrush = this.importantBackgroundBrush;
                    fontColor = Color.White;
                    break;
                default:
                    backgroundBrush = this.defaultBackgroundBrush;
                    fontColor = Color.Black;
                    break;
            }
        }

        /// <summary>
        /// Converts a point to a screen row, where 0 is the header and 1 is the first message row.
        /// The result is false over the scroll bar and for rows at or past min(visible rows, count
        /// + 1). Example: with a rowHeight of 18, Y = 40 gives row 2; with a single message the
        /// limit is 2, so row 2 is rejected.
        /// </summary>
        private bool TryGetIndex(Point location, out int index)
        {
            index = -1;
            if (location.X < this.scrollBar.Left)
            {
                index = (location.Y - this.offsetY) / this.rowHeight;
                if (index >= Math.Min(DetermineMaxPossibleRows(), filteredMessages.Count() + 1))
                {
                    index = -1;
                }
            }
            return index > -1;
        }

        /// <summary>
        /// Setting a new value shows that message's full text as the tooltip. A value below 0 or
        /// above the message count resets it to -1 and hides the tooltip. Setting the current value
        /// again does nothing, so moving within one row does not re-show the tip.
        /// </summary>
        private int ToolTipIndex
        {
            get { return this.toolTipIndex; }
            set
            {
                if (value != this.toolTipIndex)
                {
                    this.toolTipIndex = value;
                    if (this.toolTipIndex < 0 || this.toolTipIndex > filteredMessages.Count())
                    {
                        this.toolTipIndex = -1;
                        this.toolTipManager.HideToolTip();
                        return;
                    }
                    var info = new UltraToolTipInfo(filteredMessages.ElementAt(this.toolTipIndex).Message,
                        Infragistics.Win.ToolTipImage.Info, null, Infragistics.Win.DefaultableBoolean.True);
                    this.toolTipManager.SetUltraToolTip(this, info);
                    this.toolTipManager.ShowToolTip(this);
                }
            }
        }

        /// <summary>
        /// Changing the selection scrolls that index into view and repaints; setting the same value
        /// again does nothing.
        /// </summary>
        private int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value != this.selectedIndex)
                {
                    this.selectedIndex = value;
                    this.EnsureVisible(this.selectedIndex);
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Scrolls only when index lies outside the visible range, from ScrollValue to ScrollValue
        /// + rows - 1. It then makes index the first visible position, capped at the scroll bar
        /// Maximum, and ScrollValue later clamps that to a full last page. A negative index leaves
        /// the scroll position alone.
        /// </summary>
        private void EnsureVisible(int index)
        {
            if (index > -1)
            {
                var value = this.ScrollValue;
                if (value <= index - DetermineMaxPossibleRows() || value > index)
                {
                    if (index > this.scrollBar.Maximum)
                    {
                        index = this.scrollBar.Maximum;
                    }
                    this.scrollBar.Value = index;
                }
            }
        }

        /// <summary>
        /// Redraws the whole client area on every call: it clears, fills white, draws the header,
        /// draws up to one page of rows starting at ScrollValue, adds the sort icon and flushes.
        /// Exceptions are written to Trace and swallowed, so they never propagate out of OnPaint.
        /// </summary>
        protected void PaintInternal()
        {
            try
            {
                var g = this.Graphics;
                g.Clear();

                g.Brush = this.defaultBackgroundBrush;
                g.Font = this.defaultDrawFont;
                g.Pen = this.blackPen;
                g.FillRectangle(this.ClientRectangle);
                
                // Keeps the scroll range in step with the list, which the timer or a sort may have
                // replaced since the last paint.
                this.scrollBar.Maximum = Math.Max(0, filteredMessages.Count - 1);

                // draw header
                this.DrawHeader(g);

                var maxPossibleRows = DetermineMaxPossibleRows();

                if (filteredMessages.Count() > 0)
                {
                    for (int i = 1; i <= maxPossibleRows; ++i)
                    {
                        if (i > filteredMessages.Count())
                        {
                            break;
                        }
                        // Row i shows the message at ScrollValue + i - 1; OnMouseMove uses the
                        // same mapping for tooltips.
                        DrawRow(i, g, filteredMessages.ElementAt(this.ScrollValue + i - 1));
                    }
                }
                this.DrawSortIconDate(g);
                g.Flush(false);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MessageListControl Fehler in OnPaint: " + ex.Message + ".");
                Trace.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Skips the default background erase, because PaintInternal fills the whole client area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // do nothing - do not paint in this message
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.PaintInternal();
        }

        /// <summary>
        /// Drops the sized GDI surface so that the next paint creates one for the new client size.
        /// That also remeasures the font and resets the scroll bar to the top.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.graphics != null)
            {
                this.graphics.Dispose();
                this.graphics = null;
            }
        }

        /// <summary>
        /// Maps the hovered row to a list index: screen row r at scroll s refers to
        /// filteredMessages[s + r - 1]. Example: row 3 at scroll 10 shows the tooltip for index 12.
        /// A miss or a result of 0 leaves the current tooltip unchanged, and only OnMouseLeave
        /// hides it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int localIndex;
            int absoluteIndex;
            if (TryGetIndex(e.Location, out localIndex))
            {
                absoluteIndex = localIndex + ScrollValue;
            }
            else
            {
                absoluteIndex = -1;
            }

            if (absoluteIndex > 0)
            {
                this.ToolTipIndex = absoluteIndex - 1;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ToolTipIndex = -1;
        }

        /// <summary>
        /// A left click on a row sets the selection to ScrollValue + row, including a click on the
        /// header. A header click inside the date column also flips the sort order, returns to the
        /// top and re-sorts filteredMessages directly, so the change shows without waiting for a
        /// tick. Later rebuilds keep the new order because they read sortedDescending.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int localIndex;
            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) && TryGetIndex(e.Location, out localIndex))
            {
                this.SelectedIndex = ScrollValue + localIndex;
                if (localIndex == 0)
                {
                    if (e.Location.X < this.dateColWidth)
                    {
                        this.sortedDescending = !this.sortedDescending;
                        this.scrollBar.Value = 0;
                        // The repaint runs later from the message loop, so it already sees the
                        // list sorted on the next line.
                        Invalidate();

                        filteredMessages = sortedDescending ? new List<StatusMessage>(filteredMessages.OrderByDescending(t => t.MessageTime)) :
                            new List<StatusMessage>(filteredMessages.OrderBy(t => t.MessageTime));
                    }
                }
            }
        }

        /// <summary>
        /// Both scroll handlers only repaint; the rows drawn come from ScrollValue.
        /// </summary>
        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        private void scrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Clears and releases the queue, and disposes the tooltip manager, the GDI surface and the
        /// designer components before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                messages.Clear();
                messages = null; ;

                if (this.toolTipManager != null)
                {
                    this.toolTipManager.Dispose();
                    this.toolTipManager = null;
                }
                if (this.graphics != null)
                {
                    this.graphics.Dispose();
                    this.graphics = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollBar = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.scrollBar)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollBar
            // 
            this.scrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.scrollBar.Location = new System.Drawing.Point(421, 0);
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.NonAutoSize = new System.Drawing.Size(80, 17);
            this.scrollBar.ScrollBarInfo.Enabled = true;
            this.scrollBar.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.scrollBar.ScrollBarInfo.SetFocusOnClick = true;
            this.scrollBar.Size = new System.Drawing.Size(20, 442);
            this.scrollBar.TabIndex = 0;
            this.scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBar_Scroll);
            this.scrollBar.ValueChanged += new System.EventHandler(this.scrollBar_ValueChanged);
            // 
            // MessageListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scrollBar);
            this.Name = "MessageListControl";
            this.Size = new System.Drawing.Size(441, 442);
            ((System.ComponentModel.ISupportInitialize)(this.scrollBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
