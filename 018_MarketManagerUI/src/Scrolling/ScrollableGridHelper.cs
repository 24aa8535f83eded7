/*
 * Scrolls stacked table controls in whole rows and columns instead of pixels. Scrollbar values are
 * indices into the row and column ElementPositionLists, and GetPixelOffset turns an index into
 * that element's pixel start. Init creates the ScrollbarHelper and hooks the scroll handlers,
 * which snap page steps to element boundaries and recompute LargeChange on EndScroll. MoveControls
 * shifts the tables by the pixel difference between the new index and the remembered one and then
 * stores the new indices, and a vertical EndScroll makes the next MoveControls rebuild the
 * horizontal bar.
 */
using System;
using System.Drawing;
using MarketManager.Ui.Scrolling;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using static MarketManager.Core.AppUtils;
using MarketManager.Ui.Controls;

namespace MarketManager.Ui.Scrolling
{
    public class ScrollableGridHelper : ScrollableHelper
    {
        /// <summary>
        /// Sorted pixel starts of the rows and of the columns. Both feed GetElementSize and the
        /// indexer, which throw while their EndPosition is still -1.
        /// </summary>
        private ElementPositionList rowPositions = new ElementPositionList();
        private ElementPositionList columnPositions = new ElementPositionList();
        /// <summary>
        /// Scrollbar indices at the last MoveControls. Offsets are measured against these, so they
        /// must change only after the controls have moved.
        /// </summary>
        private int verticalPosition = 0;
        private int horizontalPosition = 0;

        /// <summary>
        /// Set by a vertical EndScroll and consumed once by the next MoveControls, which then
        /// reruns InitHorizontalScrollBar.
        /// </summary>
        private bool mustCheckHorizontalScroll = false;

        public ScrollableGridHelper(Control control)
            : base(control)
        {
        }

        /// <summary>
        /// Any resize of the parent refreshes the scrollbars and the header through the base
        /// helper.
        /// </summary>
        void ParentControl_SizeChanged(object sender, EventArgs e)
        {
            this.RefreshScrollbarsAndHeader();
        }

        void HorizontalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The visible width without scrollbars is the page size against which whole columns
            // are counted.
            int maxSize = this.scrollbarHelper.GetWidthWithoutScrollbars(this.parentControl.Width);
            // Writing NewValue back changes where the scrollbar lands, so a page step ends on a
            // column boundary.
            e.NewValue = CorrectNewScrollValue(e.NewValue, e.OldValue, maxSize, columnPositions, e.Type);

            // LargeChange is recomputed only when scrolling finishes, as the number of whole
            // columns that fit from the new first column.
            if (e.Type == System.Windows.Forms.ScrollEventType.EndScroll)
            {
                this.scrollbarHelper.HorizontalScrollBar.LargeChange = GetLargeValue(columnPositions, e.NewValue, maxSize);
            }
        }

        /// <summary>
        /// Turns a page step into a whole-element jump by summing element sizes from the old index
        /// until the total exceeds maxSize. Every other scroll type returns newValue unchanged.
        /// </summary>
        private int CorrectNewScrollValue(int newValue, int oldValue, int maxSize, ElementPositionList positionList, System.Windows.Forms.ScrollEventType scrollType)
        {
            int tmpPixel = 0;

            switch (scrollType)
            {
                // Walks backwards from the element before oldValue, and the result is the
                // furthest-back index whose elements up to oldValue still fit. Example: sizes of
                // 40, maxSize 100 and oldValue 5 give sums of 40, 80 and 120 at i = 2, so the
                // result is 3. If everything fits, it ends at 0.
                case System.Windows.Forms.ScrollEventType.LargeDecrement:
                    for (int i = oldValue - 1; i >= 0; i--)
                    {
                        tmpPixel += positionList.GetElementSize(i);
                        newValue = i;
                        if (maxSize < tmpPixel)
                        {
                            newValue = i + 1;
                            break;
                        }
                    }
                    break;
                // The forward walk returns the first element that no longer fits, so the partly
                // hidden element becomes the new first one. Example: ten columns of 40, maxSize
                // 100 and oldValue 0 give sums of 40, 80 and 120 at i = 2, so the result is 2. If
                // nothing overflows, the result is Count - 1.
                case System.Windows.Forms.ScrollEventType.LargeIncrement:
                    for (int i = oldValue; i < positionList.Count; i++)
                    {
                        tmpPixel += positionList.GetElementSize(i);
                        newValue = i;
                        if (maxSize < tmpPixel)
                        {
                            newValue = i;
                            break;
                        }
                    }
                    // A second pass from the end finds maxValue, the lowest index from which the
                    // rest still fits completely. With the same ten columns the sums reach 120 at
                    // i = 7, so maxValue is 8.
                    tmpPixel = 0;
                    int maxValue = positionList.Count - 1;
                    for (int i = positionList.Count - 1; i >= 0; i--)
                    {
                        tmpPixel += positionList.GetElementSize(i);
                        maxValue = i;
                        if (maxSize < tmpPixel)
                        {
                            maxValue = i + 1;
                            break;
                        }
                    }
                    // Capping at maxValue keeps the last page full instead of scrolling past the
                    // final element.
                    newValue = Math.Min(newValue, maxValue);
                    break;
            }
            return newValue;
        }

        void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            int maxSize = this.scrollbarHelper.GetHeightWithoutScrollbars(this.parentControl.Height);
            // The same snapping as the horizontal handler, counted against the visible height and
            // the row positions.
            e.NewValue = CorrectNewScrollValue(e.NewValue, e.OldValue, maxSize, rowPositions, e.Type);

            if (e.Type == System.Windows.Forms.ScrollEventType.EndScroll)
            {
                this.scrollbarHelper.VerticalScrollBar.LargeChange = GetLargeValue(this.rowPositions, e.NewValue, maxSize);
                // Makes the next MoveControls rebuild the horizontal scrollbar.
                this.mustCheckHorizontalScroll = true;
            }
        }

        void HorizontalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
        }

        void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
        }
        #region TableEvents

        /// <summary>
        /// A table changing size rebuilds both scrollbars, the horizontal one first.
        /// </summary>
        void control_SizeChanged(object sender, EventArgs e)
        {
            this.InitHorizontalScrollBar(this.scrollbarHelper.HorizontalScrollBar);
            this.InitVerticalScrollBar(scrollbarHelper.VerticalScrollBar);
        }

        private void Control_GridMouseWheel(object sender, MouseEventArgs e)
        {
        }

        #endregion

        private void Table_UserRowSelectionChanged(object sender, Rectangle rowRectRelativeToGrid, Rectangle rowRectRelativeToContainer, int headerHeight, int footerHeiht)
        {
        }

        /// <summary>
        /// Scrolls to the given scrollbar indices. Layout is suspended during the moves and resumed
        /// with a Refresh at the end, so the tables repaint once.
        /// </summary>
        public override void MoveControls(int horizontalOffset, int verticalOffset)
        {
            this.parentControl.SuspendLayout();

            foreach (Control control in this.tableList)
            {
                Logger.Info("MoveControls1 tab: "
                    + control.GetHashCode());
                // Fixed-header tables are not moved vertically. Instead, their YOffset becomes the
                // negated pixel distance between the vertical scrollbar's current value and the
                // remembered verticalPosition.
                if (control is IFixHeaderTable)
                {
                    //Header muss nicht horizontal verschoben werden
                    if (verticalOffset != 0)
                        (control as IFixHeaderTable).YOffset = 0 - this.GetVerticalOffset(scrollbarHelper.VerticalScrollBar.Value);
                }
                else
                {
                    // Other tables move left and up by the pixel distance between the requested
                    // indices and the remembered ones. Example: rows start at 0, 25, 50 and 75,
                    // the remembered index is 1 and the requested one is 3, so 75 - 25 = 50 and
                    // the table moves 50 pixels up.
                    control.Location = new Point(
                        control.Location.X - GetHorizontalOffset(horizontalOffset),
                        control.Location.Y - GetVerticalOffset(verticalOffset));
                }
            }
            Logger.Info("MoveControl2 ");
            // Read before the possible InitHorizontalScrollBar below, which may rebuild
            // columnPositions and change the horizontal value.
            int hVal = GetPixelOffset(horizontalPosition, columnPositions);
            if (mustCheckHorizontalScroll)
            {
                mustCheckHorizontalScroll = false;
                InitHorizontalScrollBar(scrollbarHelper.HorizontalScrollBar);
                Logger.Info("MoveControl3 ");
            }
            // Second pass over the tables, after any rebuild of the horizontal bar.
            foreach (Control control in this.tableList)
            {
                Logger.Info("MoveControl4 tab: "
                    + control.GetHashCode());
                if (control is IFixHeaderTable)
                {
                    // Fixed-header tables move horizontally only here, by the pixel start of the
                    // old index minus that of the scrollbar's current value.
                    control.Location = new Point(
                        control.Location.X - GetPixelOffset(this.scrollbarHelper.HorizontalScrollBar.Value, columnPositions) + hVal,
                        control.Location.Y);
                }
            }
            Logger.Info("MoveControl5 ");

            // Storing the new indices last makes the offsets of the next call relative to this
            // move.
            this.verticalPosition = scrollbarHelper.VerticalScrollBar.Value;
            this.horizontalPosition = this.scrollbarHelper.HorizontalScrollBar.Value;

            this.parentControl.ResumeLayout();
            this.parentControl.Refresh();

        }

        /// <summary>
        /// Pixel distance from the remembered column index to the requested one, where a positive
        /// result moves the content left.
        /// </summary>
        private int GetHorizontalOffset(int horizontalOffset)
        {
            return GetPixelOffset(horizontalOffset, columnPositions) - GetPixelOffset(horizontalPosition, columnPositions);
        }

        /// <summary>
        /// The same as GetHorizontalOffset, for rows and measured from verticalPosition.
        /// </summary>
        private int GetVerticalOffset(int verticalOffset)
        {
            return GetPixelOffset(verticalOffset, rowPositions) - GetPixelOffset(verticalPosition, rowPositions);
        }

        /// <summary>
        /// Maps an index to the pixel start of that element through the list indexer, which throws
        /// while EndPosition is -1. A negative index returns the negated start of the element at
        /// its absolute value, so -2 with starts of 0, 30 and 70 gives -70.
        /// </summary>
        private int GetPixelOffset(int offset, ElementPositionList positions)
        {
            if (offset >= 0)
            {
                return positions[offset];
            }
            else
            {
                return -1 * positions[Math.Abs(offset)];
            }
        }

        /// <summary>
        /// Creates the ScrollbarHelper that the handlers, MoveControls and both Init methods read,
        /// and hooks parent resizing and the scroll events, so it has to run before any scrolling.
        /// </summary>
        internal override void Init()
        {
            scrollbarHelper = new ScrollbarHelper(parentControl, this);
            parentControl.SizeChanged += new EventHandler(ParentControl_SizeChanged);

            scrollbarHelper.VerticalScrollBar.DisplayedChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
            scrollbarHelper.VerticalScrollBar.Scroll += new ScrollEventHandler(VerticalScrollBar_Scroll);

            scrollbarHelper.HorizontalScrollBar.DisplayedChanged += new EventHandler(HorizontalScrollBar_VisibleChanged);
            scrollbarHelper.HorizontalScrollBar.Scroll += new ScrollEventHandler(HorizontalScrollBar_Scroll);
        }

        /// <summary>
        /// Tables implementing ISupportQuotePanelScrollOnRowSelection also get their mouse-wheel
        /// and row-selection events hooked, and every control gets SizeChanged.
        /// </summary>
        protected override void AddControlEvents(Control control)
        {
            if (control is ISupportQuotePanelScrollOnRowSelection)
            {
                (control as ISupportQuotePanelScrollOnRowSelection).GridMouseWheel += Control_GridMouseWheel;
                (control as ISupportQuotePanelScrollOnRowSelection).UserRowSelectionChanged += new UserRowSelectionChangedHandler(Table_UserRowSelectionChanged);
            }
            control.SizeChanged += new EventHandler(control_SizeChanged);
        }

        protected override void RemoveControlEvents(Control control)
        {
            if (control is ISupportQuotePanelScrollOnRowSelection)
            {
                (control as ISupportQuotePanelScrollOnRowSelection).GridMouseWheel -= Control_GridMouseWheel;
                (control as ISupportQuotePanelScrollOnRowSelection).UserRowSelectionChanged -= Table_UserRowSelectionChanged;
            }
            // A new delegate instance removes the existing subscription because delegates compare
            // equal by target and method.
            control.SizeChanged -= new EventHandler(control_SizeChanged);
        }

        private bool ControlIsVisible(Control control)
        {
            // Visible when the control overlaps the vertical range from 0 to the parent's height.
            if (control.Top < this.parentControl.Height && control.Bottom > 0)
                return true;

            // Example: with a parent height of 300, a control from Top 290 to Bottom 350 counts as
            // visible, while one whose Bottom is exactly 0 does not.
            return false;
        }

        /// <summary>
        /// Unhooks the parent and DisplayedChanged handlers, disposes the ScrollbarHelper and drops
        /// the parent reference, so the helper cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            parentControl.SizeChanged -= new EventHandler(ParentControl_SizeChanged);

            scrollbarHelper.VerticalScrollBar.DisplayedChanged -= new EventHandler(VerticalScrollBar_VisibleChanged);

            scrollbarHelper.HorizontalScrollBar.DisplayedChanged -= new EventHandler(HorizontalScrollBar_VisibleChanged);

            if (scrollbarHelper != null)
            {
                scrollbarHelper.Dispose();
                scrollbarHelper = null;
            }

            parentControl = null;
        }

        /// <summary>
        /// Die Größe der Scrollbars wird neu berechnen
        /// </summary>
        public override void InitVerticalScrollBar(IScrollBar scrollBar)
        {
            // Rebuilds the row positions and sets Maximum to the last row index. LargeChange
            // counts the whole rows from the current value that fit into the parent height,
            // reduced by 17 pixels while the horizontal bar is displayed. The scrollBar argument
            // must be a VerticalScrollBar, because otherwise the as casts yield null and the
            // property writes throw.
            rowPositions.Clear();
            int currentPixelOffset = 0;

            foreach (Control control in this.tableList)
            {
                if (control is IFixHeaderTable)
                {
                }
                currentPixelOffset += control.Height;
            }
            (scrollBar as VerticalScrollBar).Maximum = rowPositions.Count - 1;

            (scrollBar as VerticalScrollBar).LargeChange = GetLargeValue(rowPositions, (scrollBar as VerticalScrollBar).Value, parentControl.Height - (scrollbarHelper.HorizontalScrollBar.Displayed ? 17 : 0));
        }

        /// <summary>
        /// Findet neue LargeChange-Einstellungen und Spalteneinteilungen. Um sie dann mit der Move-Funktion an der richtigen Position darzustellen.
        /// </summary>
        public override void InitHorizontalScrollBar(IScrollBar scrollBar)
        {
            //Startelement finden
            //Aktuelle Column mit align = 0 oder die vorhergehende 
            //ScrollbarValue soll erhalten bleiben: Aktuell verwendete Column-Element
            int verticalScrollPosition = scrollBar.Value;
            // The pixel start of the column shown now is saved before the clear, so the same
            // column can be found again after the rebuild. It is -1 when the old index is out of
            // range.
            int pixelPosition = columnPositions.Positions.Count > verticalScrollPosition ? columnPositions[verticalScrollPosition] : -1;

            columnPositions.Clear();

            foreach (Control control in this.tableList)
            {
                if (this.ControlIsVisible(control) && (control is IFixHeaderTable))
                {
                }
            }

            (scrollBar as HorizontalScrollBar).Maximum = columnPositions.Positions.Count - 1;

            // Without a saved pixel start, the scrollbar keeps its current value.
            int scrollValue = (scrollBar as HorizontalScrollBar).Value;
            if (pixelPosition >= 0)
            {
                // Positions are sorted, so the scan stops at the first larger start. The result is
                // the exact match or the last column starting left of the saved pixel, so a saved
                // 120 with new starts of 0, 50, 100 and 150 gives index 2.
                for (int i = 0; i < columnPositions.Positions.Count; i++)
                {
                    if (columnPositions.Positions[i] == pixelPosition)
                    {
                        scrollValue = i;
                        break;
                    }
                    else if (columnPositions.Positions[i] < pixelPosition)
                    {
                        //muss soweit runtergesetzt werden bis neuer Pixelwert an der Stelle verfügbar ist.
                        scrollValue = i;
                    }
                    else
                    {
                        break;
                    }
                }
                //neuerValue entspricht dem der die links der sichtbaren oder am Anfang ist.
            }

            (scrollBar as HorizontalScrollBar).Value = scrollValue;
            (scrollBar as HorizontalScrollBar).LargeChange = GetLargeValue(columnPositions, (scrollBar as HorizontalScrollBar).Value, scrollbarHelper.GetWidthWithoutScrollbars(parentControl.Width));
        }

        /// <summary>
        /// Counts how many whole elements, starting at index, fit into lenght pixels, and the
        /// result becomes LargeChange. Example: sizes of 40 and lenght 100 give running sums of 40,
        /// 80 and 120, so the count of 3 drops to 2.
        /// </summary>
        private int GetLargeValue(ElementPositionList positions, int index, int lenght)
        {
            int localSize = 0;
            int largeValue = 1;
            for (int i = index; i < positions.Count; i++)
            {
                localSize += positions.GetElementSize(i);
                largeValue = i - index + 1;
                if (localSize > lenght)
                {
                    //Was jetzt da ist, passt nicht mehr rein
                    largeValue--;
                    break;
                }
            }

            // At least 1 is returned, even when index is past the end or the first element alone
            // is wider than lenght, so LargeChange never reaches zero.
            return Math.Max(1, largeValue);
        }


    }
}
