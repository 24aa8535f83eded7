/*
 * Keeps a vertical stack of child controls (tables) scrollable inside a parent control. It stores
 * them in list order, lays them out top to bottom with a fixed margin, and shifts them by scroll
 * offsets. A ScrollbarHelper, created in Init and given this instance, owns the two scrollbars;
 * the methods here size those scrollbars from the tables' total extent. For tables implementing
 * IFixHeaderTable, the header panel of the table that crosses the parent's top edge is pinned as
 * an overlay on the parent. Resizing the parent, or a table when SizeChangedExecute is on, re-runs
 * the layout and refreshes scrollbars and header; Dispose detaches the handlers and the helper.
 */
using System.Linq;
using MarketManager.Ui.Controls;
using static MarketManager.Core.AppUtils;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;


namespace MarketManager.Ui.Scrolling
{
    public class ScrollableHelper : IScrollableSizeControl, IDisposable
    {
        /// <summary>
        /// Signature of OnScrollbarVisibleChanged; horizontalScrollBar is true for the horizontal
        /// bar and false for the vertical one.
        /// </summary>
        public delegate void ScrollbarVisibleChangedHandler(IScrollBar scrollbar, bool horizontalScrollBar);
        public event ScrollbarVisibleChangedHandler OnScrollbarVisibleChanged;

        #region Fields

        /// <summary>
        /// Created in Init and set to null in Dispose; most members dereference it without a check.
        /// </summary>
        protected ScrollbarHelper scrollbarHelper;
        /// <summary>
        /// List order is the stacking order: control_SizeChanged places the tables top to bottom in
        /// this order, and GetMaxBottom reads only the last entry.
        /// </summary>
        protected List<Control> tableList = new List<Control>();
        /// <summary>
        /// Cache for FirstVisibleTable; cleared when that table is removed and when all tables are
        /// cleared.
        /// </summary>
        private Control firstVisibleTable = null;
        /// <summary>
        /// Starts as an empty 0x0 panel added to the parent, so RefreshHeader always has a panel to
        /// remove; it is later replaced by a table's own header panel.
        /// </summary>
        private Panel headerPanel = null;
        protected Control parentControl = null;
        /// <summary>
        /// When true, this helper places the tables itself: it adds them to the parent, undocks
        /// them and re-stacks them whenever one of them changes size.
        /// </summary>
        private bool sizeChangedExecute = false;
        /// <summary>
        /// Pixels added after each table, both in GetMinimumSize and in the stacking done by
        /// control_SizeChanged.
        /// </summary>
        private int margin = 0;
        #endregion

        #region Properties

        /// <summary>
        /// Returns the live list, so entries added or removed through it skip the event wiring in
        /// AddControl and RemoveControl.
        /// </summary>
        public List<Control> TableList
        {
            get
            {
                return tableList;
            }
        }

        private Control FirstVisibleTable
        {
            get
            {
                // The cached table is reused while its Top is <= 0 and its Bottom is > 0, i.e. it
                // still covers the parent's top line. Otherwise every table is scanned without a
                // break, so the last match in list order wins; if none matches, the previous value
                // is returned. Example: tables at Y -300 (height 200) and Y -100 (height 400) give
                // bottoms -100 and 300, so the second is chosen.
                if (!(firstVisibleTable != null && firstVisibleTable.Top <= 0 && firstVisibleTable.Bottom > 0))
	            {
                    foreach (Control item in tableList)
                    {
                        if (item.Location.Y <= 0 && item.Bottom > 0)
                        {
                            firstVisibleTable = item;

                            // 102271 NEU: sichergehen dass HeaderPanel initialisiert wird
                            if (firstVisibleTable is IFixHeaderTable)
                                (firstVisibleTable as IFixHeaderTable).InitHeaderPanel(false);

                            
                        }

                    }
	            }

                return firstVisibleTable;
            }
        }

        #endregion
        /// <summary>
        /// Init runs at once and uses the control, so it must not be null.
        /// </summary>
        public ScrollableHelper(Control control)
        {
            parentControl = control;
            Init();
        }
        /// <summary>
        /// Init has already run with the defaults (false, 0) before these values are set; no tables
        /// exist yet, so no layout is affected.
        /// </summary>
        public ScrollableHelper(Control control, bool sizeChangedExecute, int margin)
            : this(control)
        {
            this.sizeChangedExecute = sizeChangedExecute;
            this.margin = margin;
        }
        #region Properties

        public bool SizeChangedExecute
        {
            get
            {
                return sizeChangedExecute;
            }
            set
            {
                // Acts only on a real change. The table handlers are attached or detached, and the
                // tables are re-stacked once through the first table.
                if (sizeChangedExecute != value)
                {
                    sizeChangedExecute = value;
                    if (value)
                    {
                        foreach (Control control in tableList)
                        {
                            // Removing before adding keeps at most one SizeChanged subscription
                            // per table.
                            control.SizeChanged -= new EventHandler(control_SizeChanged);
                            control.SizeChanged += new EventHandler(control_SizeChanged);
                        }
                    }
                    else
                    {
                        foreach (Control control in tableList)
                        {
                            control.SizeChanged -= new EventHandler(control_SizeChanged);
                        }
                    }

                    if (tableList.Count > 0)
                    {
                        control_SizeChanged(tableList[0], new EventArgs());
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Width is the widest table, and height is the sum of the table heights plus margin after
        /// every table, including the last. ISetSizeControl tables report their Height through that
        /// interface. Example: 300x100 and 250x50 with margin 5 give (300, 160); an empty list
        /// gives (0, 0).
        /// </summary>
        public Size GetMinimumSize()
        {
            int height = 0;
            int width = 0;
            foreach (Control item in this.tableList)
            {
                if (item.Width > width)
                {
                    width = item.Width;
                }

                if (item is ISetSizeControl)
                {
                    height += (item as ISetSizeControl).Height;
                }
                else
                {
                    height += item.Height;
                }
                height += this.margin;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Takes the last table's Bottom, relying on list order matching vertical order; 0 when
        /// empty.
        /// </summary>
        private int GetMaxBottom()
        {
            if (tableList.Count > 0)
            {
                return tableList[tableList.Count - 1].Bottom;
            }

            return 0;
        }

        /// <summary>
        /// Largest Right of all tables; 0 when the list is empty or every right edge is &lt;= 0.
        /// </summary>
        private int GetMaxRight()
        {
            int maxright = 0;
            foreach (Control control in tableList)
            {
                if (control.Right > maxright)
                {
                    maxright = control.Right;
                }
            }
            return maxright;
        }

        /// <summary>
        /// Sets Maximum to content width minus 1 and LargeChange to the bar width. freieBreite is
        /// read from the LargeChange held before that reset. currentValue is the negated scroll
        /// position.
        /// </summary>
        public virtual void InitHorizontalScrollBar(IScrollBar scrollBar)
        {
            if (parentControl == null)
                return;

            
            Size minsize = GetMinimumSize();
            scrollBar.Maximum = minsize.Width - 1; // see issue 67214 

            if (tableList.Count > 0)
            {
                Control table = tableList[0];
                int freieBreite = scrollBar.Width - scrollBar.LargeChange;
                int currentValue = scrollBar.Value * -1;

                scrollBar.LargeChange = scrollBar.Width;

                // If the content past the current position fits in the bar, the position is set to
                // the last value at which a full page fits. Example: content 500, bar 400, Value
                // 150: 500 - 150 - 1 = 349 < 400, so Value becomes 499 - 400 + 1 = 100.
                if(freieBreite>0 && minsize.Width + currentValue - 1 < scrollBar.Width)
                {
                    scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange+1;
                }
                else
                {
                    // spacing is the empty width to the right of the content: parent width -
                    // content width + scroll position, minus 17 when the vertical bar is
                    // displayed. Example: parent 600, content 700, Value 200, no vertical bar:
                    // spacing = 100.
                    int spacing = parentControl.Size.Width - minsize.Width - currentValue - (scrollbarHelper.VerticalScrollBar.Displayed ? 17 : 0);

                    // The position is corrected only when scrolled to the end. A positive spacing
                    // scrolls back by that amount, floored at 0 (200 becomes 100 in the example).
                    // Otherwise |spacing - Value| is applied only inside Minimum..Maximum and is
                    // logged when out of range.
                    if (scrollbarHelper.HorizontalScrollBar.Value + scrollbarHelper.HorizontalScrollBar.LargeChange >= scrollbarHelper.HorizontalScrollBar.Maximum)
                    {
                        if (spacing > 0)
                            scrollbarHelper.HorizontalScrollBar.Value = Math.Max(scrollbarHelper.HorizontalScrollBar.Value - spacing, 0);
                        else
                        {
                            int val = Math.Abs(currentValue + spacing);

                            if (val >= scrollBar.Minimum && val <= scrollBar.Maximum)
                                scrollBar.Value = val;
                            else
                                Logger.Info("InitHorizontalScrollBar in ScrollableHelper. Falsche Zuordnung beim Setzen der Position des horiz. Scrollbalkens. Value=" + val + " Min=" + scrollBar.Minimum + " Max=" + scrollBar.Maximum);
                        }
                    } 
                }
            }
        }
        /// <summary>
        /// Vertical counterpart of InitHorizontalScrollBar, using heights and the horizontal bar's
        /// Displayed state. Here freieHoehe is computed and LargeChange reset even when there are
        /// no tables. The fit test has no -1 term.
        /// </summary>
        public virtual void InitVerticalScrollBar(IScrollBar scrollBar)
        {
            if (parentControl == null)
                return;

            Size minsize = GetMinimumSize();
            scrollBar.Maximum = minsize.Height - 1;    // see issue 67214 
            int freieHoehe = scrollBar.Height - scrollBar.LargeChange;

            scrollBar.LargeChange = scrollBar.Height;
            
            if (tableList.Count > 0)
            {
                Control table = tableList[0];
                int currentValue = scrollBar.Value * -1;

                if(freieHoehe > 0 && minsize.Height + currentValue < scrollBar.Height)
                {
                    scrollBar.Value = scrollBar.Maximum - scrollBar.LargeChange+1;
                }
                else
                {
                    int spacing = parentControl.Size.Height - minsize.Height - currentValue - (scrollbarHelper.HorizontalScrollBar.Displayed ? 17 : 0);
                    
                    if (scrollbarHelper.VerticalScrollBar.Value + scrollbarHelper.VerticalScrollBar.LargeChange >= scrollbarHelper.VerticalScrollBar.Maximum)
                    {
                        if (spacing > 0)
                            scrollbarHelper.VerticalScrollBar.Value = Math.Max(scrollbarHelper.VerticalScrollBar.Value - spacing, 0);
                        else
                        {
                            int val = Math.Abs(currentValue + spacing);

                            if (val >= scrollBar.Minimum && val <= scrollBar.Maximum)
                                scrollBar.Value = val;
                            else
                                Logger.Info("InitVerticalScrollBar in ScrollableHelper. Falsche Zuordnung beim Setzen der Position des vert. Scrollbalkens. Value=" + val + " Min=" + scrollBar.Minimum + " Max=" + scrollBar.Maximum);
                        }
                    } 
                }
            }
        }
        #region GUI
        /// <summary>
        /// Order matters: the placeholder header must be on the parent before RefreshHeader removes
        /// it, and the helper must exist before its scrollbars' DisplayedChanged events can be
        /// subscribed.
        /// </summary>
        internal virtual void Init()
        {
            headerPanel = new Panel();
            headerPanel.Size = new Size(0, 0);
            parentControl.Controls.Add(headerPanel);
            
            scrollbarHelper = new ScrollbarHelper(parentControl, this);
            parentControl.SizeChanged += new EventHandler(ParentControl_SizeChanged);

            scrollbarHelper.VerticalScrollBar.DisplayedChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
            scrollbarHelper.HorizontalScrollBar.DisplayedChanged += new EventHandler(HorizontalScrollBar_VisibleChanged);
            
            
        }
        
        #endregion

        /// <summary>
        /// The offsets are deltas subtracted from each table's current location. An IFixHeaderTable
        /// keeps its Y; its YOffset is assigned the negated vertical offset, and only its X moves.
        /// The pinned header is then repositioned.
        /// </summary>
        public virtual void MoveControls(int horizontalOffset, int verticalOffset)
        {
            foreach (Control control in tableList)
            {
                if (control is IFixHeaderTable)
                {
                    (control as IFixHeaderTable).YOffset = 0 - verticalOffset;
                    
                    control.Location = new Point(control.Location.X - horizontalOffset, control.Location.Y);
                }
                else
                {
                    control.Location = new Point(control.Location.X - horizontalOffset, control.Location.Y - verticalOffset);
                }
            }

            RefreshHeader();
        }

        public void AddControl(Control control)
        {
            AddControl(control, tableList.Count);
        }
        /// <summary>
        /// A control already in the list is removed first, so it appears at most once, and index
        /// applies to the shortened list. Example: [A,B,C] with AddControl(A, 2) gives [B,C] with
        /// Count 2, so A is appended: [B,C,A]. Any index at or beyond Count appends.
        /// </summary>
        public void AddControl(Control control, int index)
        {
            if (tableList.Contains(control))
            {
                // zwangsweises entfernen bevor es
                this.RemoveControl(control);
            }

            if (index >= tableList.Count)
            {
                tableList.Add(control);
            }
            else
            {
                tableList.Insert(index, control);
            }
            AddControlEvents(control);

            // In self-placing mode, the table is undocked so its Location can be set, attached to
            // the parent if needed, subscribed to size changes and re-stacked immediately.
            if (sizeChangedExecute)
            {
                control.Dock = DockStyle.None;
                if (!parentControl.Controls.Contains(control))
                {
                    parentControl.Controls.Add(control);
                }
                control.SizeChanged += new EventHandler(control_SizeChanged);
                control_SizeChanged(null, new EventArgs());
            }
        }
        /// <summary>
        /// Clears the cached first visible table if it is this one, so header lookup rescans. The
        /// control is detached from the parent only in self-placing mode; removing a control that
        /// is not in the list leaves the list unchanged.
        /// </summary>
        public void RemoveControl(Control control)
        {
            if (firstVisibleTable != null && firstVisibleTable.Equals(control))
            {
                firstVisibleTable = null;
            }
            RemoveControlEvents(control);

            tableList.Remove(control);
            if (sizeChangedExecute && parentControl.Controls.Contains(control))
            {
                parentControl.Controls.Remove(control);
            }
        }
        /// <summary>
        /// Only tables implementing ISupportQuotePanelScrollOnRowSelection get the wheel and
        /// row-selection handlers; SizeChanged is subscribed elsewhere.
        /// </summary>
        protected virtual void AddControlEvents(Control control)
        {
            if (control is ISupportQuotePanelScrollOnRowSelection)
            {
                (control as ISupportQuotePanelScrollOnRowSelection).GridMouseWheel += new GridMouseWheelHandler(Control_GridMouseWheel);
                (control as ISupportQuotePanelScrollOnRowSelection).UserRowSelectionChanged += new UserRowSelectionChangedHandler(Table_UserRowSelectionChanged);
            }
        }

        //#170016: wird überschrieben
        protected virtual void RemoveControlEvents(Control control)
        {
            if (control is ISupportQuotePanelScrollOnRowSelection)
            {
                (control as ISupportQuotePanelScrollOnRowSelection).GridMouseWheel -= new GridMouseWheelHandler(Control_GridMouseWheel);
                (control as ISupportQuotePanelScrollOnRowSelection).UserRowSelectionChanged -= new UserRowSelectionChangedHandler(Table_UserRowSelectionChanged);
            }
            // SizeChanged is detached for every control, whether or not it was subscribed.
            control.SizeChanged -= new EventHandler(control_SizeChanged);
        }

        /// <summary>
        /// withRemove alone decides whether the tables leave the parent, regardless of
        /// SizeChangedExecute.
        /// </summary>
        public void RemoveAllControls(bool withRemove)
        {
            foreach (Control item in tableList)
            {
                RemoveControlEvents(item);
                if (withRemove && parentControl.Controls.Contains(item))
                    parentControl.Controls.Remove(item);
            }
            tableList.Clear();
            firstVisibleTable = null;
        }

        public ScrollbarHelper ScrollbarHelper
        {
            get
            {
                return scrollbarHelper;
            }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the list.
        /// </summary>
        public Control GetTableControl(int index)
        {
            return tableList[index];
        }

        /// <summary>
        /// The first table's location with each coordinate capped at 0 gives the current scroll
        /// offset. Example: first table at (-40, 25) gives (-40, 0); an empty list gives (0, 0).
        /// </summary>
        public Point Offset
        {
            get
            {
                if (tableList.Count > 0)
                {
                    return new Point(Math.Min(tableList[0].Location.X, 0), Math.Min(tableList[0].Location.Y, 0));
                }
                else
                {
                    return new Point(0, 0);
                }
            }
        }

        /// <summary>
        /// If the cached table is not an IFixHeaderTable, the current header leaves the parent. If
        /// quotePanel crosses the top line and is an IFixHeaderTable, its header panel replaces the
        /// current one at the table's X and its YLocationForHeader. The width is |X| plus the
        /// parent width, minus 17 when the vertical bar is shown: X -120, parent 800 gives 120 +
        /// 783 = 903. Otherwise the current header stays.
        /// </summary>
        public void RefreshHeader(Control quotePanel)
        {
            if (firstVisibleTable != null && !((firstVisibleTable) is IFixHeaderTable))
            {
                parentControl.Controls.Remove(headerPanel);
            }

            if (quotePanel.Location.Y <= 0 && quotePanel.Bottom > 0 && quotePanel is IFixHeaderTable)
            {
                parentControl.Controls.Remove(headerPanel);
                headerPanel = (quotePanel as IFixHeaderTable).GetHeaderPanel();
                headerPanel.Location = new Point(quotePanel.Location.X, (quotePanel as IFixHeaderTable).YLocationForHeader());
                headerPanel.Width = Math.Abs(quotePanel.Location.X) + (scrollbarHelper.VerticalScrollBar.Displayed ? parentControl.Size.Width - 17 : parentControl.Size.Width);

                parentControl.Controls.Add(headerPanel);
                headerPanel.Invalidate();
                headerPanel.BringToFront();

                // The header was just brought to front, so the scrollbars are raised above it
                // again.
                if (scrollbarHelper.VerticalScrollBar.Displayed)
                {
                    scrollbarHelper.BringScrollbarsToFront();
                }
            }
        }

        /// <summary>
        /// Reading the property refreshes the cache first; the field then holds the same table.
        /// </summary>
        public void RefreshHeader()
        {
            if (FirstVisibleTable != null)
            {
                RefreshHeader(firstVisibleTable);
            }
        }

        /// <summary>
        /// The scrollbars are resized before the header is placed; the header width reads the
        /// vertical bar's Displayed state.
        /// </summary>
        public void RefreshScrollbarsAndHeader()
        {
            scrollbarHelper.SizeChanged();
            if (FirstVisibleTable != null)
            {
                RefreshHeader(firstVisibleTable);
            }
        }

        // Liefert bei (2 vorhanden sein) Deals die Höhe des Headers im aktuell sichtbaren Deal 
        
        private int GetFixedHeight()
        {
            // Reads the cached field without refreshing it.
            if (firstVisibleTable != null && firstVisibleTable is IFixHeaderTable)
                    return ((IFixHeaderTable)firstVisibleTable).GetHeaderPanel().Height;
            else
                return 0;
        }
        
        /// <summary>
        /// rect is relative to the table; adding the table's location converts it to parent
        /// coordinates. A rectangle cut off at the top but ending inside the view scrolls up by the
        /// hidden amount. One cut off at the bottom but starting below the top scrolls down by the
        /// overflow. Example: parent height 400, table Y -100, rect Y 50, height 30: top -50,
        /// bottom -20, so Value changes by -50.
        /// </summary>
        public void BringSubControlToFront(Control parentForSubControl, Rectangle rect)
        {
            foreach (Control control in tableList)
            {
                if (control == parentForSubControl)
                {
                    Point point = control.Location;
                    int left = point.X + rect.Location.X;
                    int right = left + rect.Width;
                    int top = point.Y + rect.Location.Y;
                    int bottom = top + rect.Height;

                    if (top < 0)
                    {
                        if (bottom < parentControl.Height)
                        {
                            scrollbarHelper.VerticalScrollBar.Value += top;
                        }
                    }
                    else
                    {
                        if (bottom > parentControl.Height)
                        {
                            if (top > 0)
                            {
                                scrollbarHelper.VerticalScrollBar.Value += bottom - parentControl.Height;
                            }
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// scrollbarHelper.SetTableLocation runs before any table location is read. Each table's
        /// subtree is searched, and the first hit is scrolled into view.
        /// </summary>
        public void BringSubControlToFront(Control subControl)
        {
            Rectangle rect = Rectangle.Empty;
            Control parControl = null;
            scrollbarHelper.SetTableLocation();

            foreach (Control control in tableList)
            {
                SearchParentForSubControl(control, subControl, ref parControl, ref rect);
                if (rect != Rectangle.Empty)
                {
                    BringSubControlToFront(parControl, rect);
                    break;
                }
            }
        }

        /// <summary>
        /// Depth-first search; parentControl here is the ref parameter, which hides the field. On
        /// the way back up, each ancestor's location is added, so the rectangle ends relative to
        /// the outermost ancestor in tableList, which becomes parentControl.
        /// </summary>
        private void SearchParentForSubControl(Control parControl, Control subControl, ref Control parentControl, ref Rectangle rectangle)
        {
            foreach (Control control in parControl.Controls)
            {
                if (control == subControl)
                {
                    parentControl = parControl;
                    if (!tableList.Contains(parentControl))
                    {
                        rectangle = new Rectangle(new Point(subControl.Location.X, subControl.Location.Y), subControl.Size);
                    }
                    else
                    {
                        rectangle = new Rectangle(subControl.Location, subControl.Size);
                    }

                    break;
                }
                SearchParentForSubControl(control, subControl, ref parentControl, ref rectangle);
                if (rectangle != Rectangle.Empty)
                {
                    rectangle.X = rectangle.X + control.Location.X;
                    rectangle.Y = rectangle.Y + control.Location.Y;
                    if (tableList.Contains(parControl))
                    {
                        parentControl = parControl;
                    }
                    break;
                }
            }
        }

        
        #region Events
        /// <summary>
        /// Raised with true for the horizontal bar; the vertical handler below passes false.
        /// </summary>
        private void HorizontalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (OnScrollbarVisibleChanged != null)
            {
                OnScrollbarVisibleChanged(scrollbarHelper.HorizontalScrollBar, true);
            }
        }
        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (OnScrollbarVisibleChanged != null)
            {
                OnScrollbarVisibleChanged(scrollbarHelper.VerticalScrollBar, false);
            }
        }

        

        /// <summary>
        /// Re-stacks every table, starting from the current vertical offset, with each top equal to
        /// the previous top plus height plus margin. Control.Height is used here, not
        /// ISetSizeControl. Example: Offset.Y -50, heights 100 and 200, margin 10 give tops -50 and
        /// 60. Layout stays suspended until the scrollbars and header are refreshed. sender is
        /// ignored, so callers may pass null.
        /// </summary>
        private void control_SizeChanged(object sender, EventArgs e)
        {
            parentControl.SuspendLayout();
            int top = Offset.Y;
            foreach (Control control in tableList)
            {
                control.Location = new Point(control.Location.X, top);
                top += control.Height + margin;
            }
            scrollbarHelper.SizeChanged();
            RefreshHeader();
            parentControl.ResumeLayout();
        }

        private void Control_GridMouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel delta is negated, so a delta of 120 passes -120.
            scrollbarHelper.AddValueToVerticalScrollbar(e.Delta * -1);
        }
        private void ParentControl_SizeChanged(object sender, EventArgs e)
        {
            RefreshScrollbarsAndHeader();
        }
        private void Table_UserDragged(object sender, UserDraggedEventArgs eventArgs)
        {
        }
        /// <summary>
        /// First measures how far the row's bottom lies below the visible height, which is reduced
        /// by 17 when the horizontal bar is shown, and scrolls down by that amount. Example: row
        /// bottom 380, header 20, table Top 50, parent 400: 450 - 400 = 50. Otherwise it scrolls up
        /// when the row's top lies under the pinned header: row top 10, header 20, Top -40, header
        /// panel 25 give -35.
        /// </summary>
        private void Table_UserRowSelectionChanged(object sender, Rectangle rowRectRelativeToGrid, Rectangle rowRectRelativeToContainer, int headerHeight, int footerHeiht)
        {
            // only if we are using the collapse functionality
            if (sender != null && rowRectRelativeToGrid.Height > 0)
            {
                int shift = rowRectRelativeToGrid.Bottom + headerHeight + (sender as Control).Top - (parentControl.Height - (scrollbarHelper.HorizontalScrollBar.Displayed ? 17 : 0));
                
                if (shift > 0)
                {
                    scrollbarHelper.AddValueToVerticalScrollbar(shift);
                }
                else
                {
                    shift = rowRectRelativeToGrid.Top + headerHeight + (sender as Control).Top - headerPanel.Height;
                    if (shift < 0)
                    {
                        scrollbarHelper.AddValueToVerticalScrollbar(shift);
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Handlers are detached while scrollbarHelper still exists, because they are reached
        /// through its scrollbars. RemoveAllControls(false) leaves the tables on the parent.
        /// parentControl is set to null last, after the header panel is removed from it.
        /// </summary>
        public void Dispose()
        {
            parentControl.SizeChanged -= new EventHandler(ParentControl_SizeChanged);
            scrollbarHelper.VerticalScrollBar.DisplayedChanged -= new EventHandler(VerticalScrollBar_VisibleChanged);
            scrollbarHelper.HorizontalScrollBar.DisplayedChanged -= new EventHandler(HorizontalScrollBar_VisibleChanged);

            if (parentControl is ISupportQuotePanelScrollOnRowSelection)
            {
                (parentControl as ISupportQuotePanelScrollOnRowSelection).UserDragged -= new UserRowDraggedHandler(Table_UserDragged);
            }
            RemoveAllControls(false);

            if (scrollbarHelper != null)
            {
                scrollbarHelper.Dispose();
                scrollbarHelper = null;
            }
            
            parentControl.Controls.Remove(headerPanel);
            parentControl = null;
        }

        #endregion

        /// <summary>
        /// Returns the header panel of the first IFixHeaderTable that would cross the top line
        /// after shifting by verticalOffset, or null if none does. Example: Y 100, height 300,
        /// offset 150 give -50 and 250, so it matches.
        /// </summary>
        public Control GetFixedHeader(int verticalOffset)
        {
            foreach (Control control in tableList)
            {
                if (control is IFixHeaderTable)
                {
                    if (control.Location.Y - verticalOffset <= 0 && control.Location.Y - verticalOffset + control.Size.Height > 0)
                    {
                        return ((IFixHeaderTable)control).GetHeaderPanel();
                    }
                }
            }
            return null;
        }
    }
}
