/*
 * Hosts one table container and a pair of custom scroll bars, laying them out by hand with the
 * control's AutoScroll off. Bar values are 1-based element positions: the ValueChanged handlers
 * turn value v into grid offset v - 1, rebuild the visible range and raise OnScollbarValueChanged.
 * Page steps from bar clicks and the mouse wheel are computed by the grid's rows or columns. A
 * size change of this control or of the table runs InitScrollbars, which decides bar visibility,
 * places bars and corner panel, sizes the container to the remaining area and sets the bar ranges.
 * Most members read the container, so AddTable has to be called first; only the resize handler and
 * ApplyAppearance check for its absence.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using MarketManager.Ui.Look;
using MarketManager.Ui.Scrolling;
using ScrollEventType = System.Windows.Forms.ScrollEventType;

namespace MarketManager.Ui.Matrix
{
    public class ScrollableTableControl<T> : System.Windows.Forms.UserControl where T: TableGrid, new()
    {
        /// <summary>
        /// Raised after a bar value has been applied to the grid offset, with type EndScroll and
        /// old and new values in the bars' 1-based scale.
        /// </summary>
        public event ScollbarValueChangedHandler OnScollbarValueChanged;
        public delegate void ScollbarValueChangedHandler(ScrollEventArgs e);

        #region private fields
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Covers the square where both bars meet; it is created on the first InitScrollBar call
        /// and added to Controls once.
        /// </summary>
        private ScrollbarCornerPanel cornerPanel;
        /// <summary>
        /// Null until AddTable runs.
        /// </summary>
        private MatrixControl<T> tableContainer;
        private HorizontalScrollBar horizontalScrollBar1;
        private VerticalScrollBar verticalScrollBar1;
        #endregion

        #region public fields

        /// <summary>
        /// Interface views of horizontalScrollBar1 and verticalScrollBar1; Dispose nulls each view
        /// together with its concrete field.
        /// </summary>
        internal IScrollBar HScrollBar;
        internal IScrollBar VScrollBar;

        #endregion

        #region ctor

        public ScrollableTableControl()
        {
            this.InitializeComponent();

            this.MouseWheel += new MouseEventHandler( this.ScrollableMatrixControl_MouseWheel );

            // Setup direction scroller
            this.HScrollBar = horizontalScrollBar1;
            // Minimum 1 makes bar values 1-based, so the ValueChanged handlers map value v to grid
            // offset v - 1, and SmallChange steps one column or row.
            this.HScrollBar.SmallChange = 1;
            this.HScrollBar.Minimum = 1;

            this.VScrollBar = verticalScrollBar1;
            this.VScrollBar.SmallChange = 1;
            this.VScrollBar.Minimum = 1;

            // Setup scrollbars directions
            this.HScrollBar.ValueChanged += new EventHandler( this.hScrollBar_ValueChanged );
            this.HScrollBar.Scroll += HScrollBar_Scroll;
            this.VScrollBar.ValueChanged += new EventHandler( this.vScrollBar_ValueChanged );
			this.VScrollBar.Scroll += VScrollBar_Scroll;

			this.SizeChanged += new EventHandler( this.ScrollableControl_SizeChanged );

        }
        #endregion

        #region public properties

        // Table des geswitchten Bereichs im hinteren Bereich
        public T Table
        {
            // Reads through the container, so this throws NullReferenceException before AddTable
            // has been called.
            get { return tableContainer.Grid; }
        }

        public int HorizontalScrollMax
        {
            // With the ranges set by CheckScrollbar this equals the first column of the last page:
            // 40 columns with 8 on the last page give 40 - 8 = 32.
            get { return this.HScrollBar.Maximum - this.HScrollBar.LargeChange; }
        }

        public bool IsHorizontalScrollbarVisible
        {
            get { return this.HScrollBar.Displayed; }
        }
        #endregion

        //Problem: der blanke Scroll-Event wird bei Scrollen über Mouse-Wheel nicht ausgelöst
        private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The page is the visible height, less the horizontal bar when it is shown. Only page
            // steps are rewritten: the old value becomes a 0-based index, the rows decide where
            // the next page starts, and 1 is added back. For example, old value 5 passes index 4,
            // and a result of 12 gives NewValue 13. Other scroll types keep their value.
            int height = GetHeightWithoutScrollbars(Height);

            if (e.Type == ScrollEventType.LargeDecrement)
            {
                e.NewValue = Table.Rows.GetNewScrollValue(height, e.OldValue - 1, false) + 1;
            }
            else if (e.Type == ScrollEventType.LargeIncrement)
            {
                e.NewValue = Table.Rows.GetNewScrollValue(height, e.OldValue - 1, true) + 1;
            }

            // Raises this control's own Scroll event with the adjusted arguments.
            base.OnScroll(e);
        }

        private void HScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Same page mapping as the vertical handler, over columns and the width left beside
            // the vertical bar.
            int width = GetWidthWithoutScrollbars(Width);

            if (e.Type == ScrollEventType.LargeDecrement)
            {
                e.NewValue = Table.Columns.GetNewScrollValue(width, e.OldValue - 1, false) + 1;
            }
            else if (e.Type == ScrollEventType.LargeIncrement)
            {
                e.NewValue = Table.Columns.GetNewScrollValue(width, e.OldValue - 1, true) + 1;
            }
            
            base.OnScroll(e);
        }

        #region event handler
        private void matrixControl1_OnTableSizeChanged(Size size)
        {
            // ignorieren, falls Control selbst noch gar nicht initialisiert ist
            if (this.tableContainer.Grid.CanPaint)
            {
                this.InitScrollbars();
            }
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // The old value is rebuilt from the grid offset in bar scale, so RowIndex 3 gives 4. A
            // new bar value of 7 then becomes RowIndex 6, and ColumnIndex is kept.
            int oldScrollbarValue = this.tableContainer.Grid.Offset.RowIndex + 1;

            this.tableContainer.Grid.Offset = new CellIndex(VScrollBar.Value - 1, this.tableContainer.Grid.Offset.ColumnIndex);
            // The visible range is rebuilt from the new offset, and the selection frame and
            // scrolled flag are updated, before listeners are notified.
            this.tableContainer.Grid.InitVisibleRange();

            this.tableContainer.Grid.SetSelectedFrameToEmpty();
            this.tableContainer.Grid.scrolled = true;

            if(OnScollbarValueChanged != null)
            {
                OnScollbarValueChanged(new ScrollEventArgs(ScrollEventType.EndScroll, oldScrollbarValue, VScrollBar.Value, System.Windows.Forms.ScrollOrientation.VerticalScroll));
            }
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Mirror of the vertical handler: ColumnIndex follows HScrollBar.Value - 1 and
            // RowIndex is kept.
            int oldScrollbarValue = this.tableContainer.Grid.Offset.ColumnIndex + 1;

            this.tableContainer.Grid.Offset = new CellIndex(this.tableContainer.Grid.Offset.RowIndex, this.HScrollBar.Value - 1);
            this.tableContainer.Grid.InitVisibleRange();
            this.tableContainer.Grid.SetSelectedFrameToEmpty();
            this.tableContainer.Grid.scrolled = true;

            if(OnScollbarValueChanged != null)
            {
                OnScollbarValueChanged(new ScrollEventArgs(ScrollEventType.EndScroll, oldScrollbarValue, HScrollBar.Value, System.Windows.Forms.ScrollOrientation.HorizontalScroll));
            }
        }

        private void ScrollableControl_SizeChanged(object sender, EventArgs e)
        {
            // SizeChanged can fire before AddTable has supplied a container, and there is then
            // nothing to lay out.
            if (this.tableContainer == null)
            {
                return;
            }

            this.InitScrollbars();
        }


        private int MaxTableWidth()
        {
			// Clamped at zero so that a control narrower than the vertical bar does not hand a
			// negative width to the container.
			return Math.Max(0, Width - (VScrollBar.Displayed ? VScrollBar.Width : 0));
        }

		private int MaxTableHeight()
        {
			return Math.Max(0, Height - (HScrollBar.Displayed ? HScrollBar.Height : 0));
        }
        #endregion

        #region mehhods

        /// <summary>
        /// A null argument leaves that bar untouched; a given value goes through the bar's
        /// GetCheckValue before it is assigned.
        /// </summary>
        public void InitScrollbars(int? horizontalValue, int? verticalValue = null)
        {
            if (horizontalValue != null)
            {
                this.HScrollBar.Value = this.HScrollBar.GetCheckValue(horizontalValue.Value);
            }

            if (verticalValue != null)
            {
                this.VScrollBar.Value = this.VScrollBar.GetCheckValue(verticalValue.Value);
            }
        }

        public void InitScrollbars()
        {
            // The control's own AutoScroll stays off, so only the custom bars scroll the table.
            this.AutoScroll = false;

            Size tableSize = this.tableContainer.Grid.GetTableSize();
            // CheckSize is first given the full control size. If the result is wider than the
            // control, a horizontal bar will be needed, so CheckSize is asked again with that
            // bar's height taken off.
            Size scrollableSize = this.tableContainer.Grid.CheckSize(this.Size);

            // Muss auch die Position des Scrollbars überprüft werden?
            if (scrollableSize.Width > this.Width)
            {
                scrollableSize = this.tableContainer.Grid.CheckSize(new Size(this.Width, this.Height - this.HScrollBar.Height));
            }

            // Order matters here. SetScrollBarSize sets the Displayed flags that MaxTableWidth and
            // MaxTableHeight read when sizing the container, and CheckScrollbar then sets the
            // ranges from those same flags.
            this.SetScrollBarSize(scrollableSize);

            // events of the tableControl is removed before changing to prevent an event-initiated resizing of this control
            tableContainer.SizeChanged -= new EventHandler(matrixControl1_SizeChanged);
            tableContainer.Size = new Size(this.MaxTableWidth(), this.MaxTableHeight());
            tableContainer.SizeChanged += new EventHandler(matrixControl1_SizeChanged);

            this.CheckScrollbar(this.HScrollBar.Displayed, this.VScrollBar.Displayed);
          
            this.tableContainer.Grid.InitVisibleRange();
        }

        /// <summary>
        /// Runs when the container is resized from outside. The bars are recalculated from the full
        /// table size, but the container itself is not resized again.
        /// </summary>
        private void matrixControl1_SizeChanged(object sender, EventArgs e)
        {
            this.AutoScroll = false;
            this.SetScrollBarSize(this.tableContainer.Grid.GetTableSize());
            this.CheckScrollbar(this.HScrollBar.Displayed, this.VScrollBar.Displayed);
            this.tableContainer.Grid.InitVisibleRange();          
        }

        private void ScrollableMatrixControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only vertical scrolling is wheel-driven, and only while that bar is visible. A
            // positive delta pages back and any other delta, zero included, pages forward, with
            // the same 1-based and 0-based conversion as VScrollBar_Scroll.
            if (this.VScrollBar.Visible)
            {
                int height = GetHeightWithoutScrollbars(Height);

                if (e.Delta > 0)
                {
                    this.VScrollBar.Value = tableContainer.Grid.Rows.GetNewScrollValue(height, this.VScrollBar.Value - 1, false) + 1;
                }
                else
                {
                    this.VScrollBar.Value = tableContainer.Grid.Rows.GetNewScrollValue(height, this.VScrollBar.Value - 1, true) + 1;
                }
            }

        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

        }

        /// <summary>
        /// Layout is not run here; InitScrollbars runs later from the size-change handlers.
        /// </summary>
        public void AddTable(MatrixControl<T> table)
        {
            // Remove existing table if exists
            if (this.tableContainer != null)
            {
            	((TableGrid)this.tableContainer.Grid).OnTableSizeChanged -= new TableGrid.OnTableSizeChangedHandler(this.matrixControl1_OnTableSizeChanged);
                // The current table container is taken out of Controls here and disposed, unless
                // the same instance is passed again.
                this.Controls.Remove(this.tableContainer);
                if (!ReferenceEquals(this.tableContainer, table))
                {
                    this.tableContainer.Dispose();
                }
                this.tableContainer = null;
            }

            this.tableContainer = table;
            // Dock None, because InitScrollbars sets the container's size to the area left beside
            // the bars.
            this.tableContainer.Dock = DockStyle.None;
			this.Controls.Add(this.tableContainer);

			((TableGrid)this.tableContainer.Grid).OnTableSizeChanged += new TableGrid.OnTableSizeChangedHandler(this.matrixControl1_OnTableSizeChanged);
		}

        private int GetWidthWithoutScrollbars(int width)
        {
            // A 383-pixel width with a 17-pixel vertical bar displayed gives 366; with the bar
            // hidden the width is returned unchanged.
            return VScrollBar.Displayed ? width - this.VScrollBar.Width : width;
        }

		private int GetHeightWithoutScrollbars(int height)
        {
            return HScrollBar.Displayed ? height - HScrollBar.Height : height;
        }

        protected void SetScrollBarSize(Size size)
        {
            bool vertVisible = false;
            bool horiVisible = false;

            // While scrolled past the start, the value is capped at the first element of the last
            // page plus 1, so the view cannot begin later than the last page does.
            if (tableContainer.Grid.Offset.ColumnIndex > 0)
            {
                HScrollBar.Value = Math.Min(HScrollBar.Value, tableContainer.Grid.Columns.GetFirstElementForLastPage(this.GetWidthWithoutScrollbars(Size.Width)) + 1);
            }

			if (tableContainer.Grid.Offset.RowIndex > 0)
			{
				VScrollBar.Value = Math.Min(VScrollBar.Value, tableContainer.Grid.Rows.GetFirstElementForLastPage(this.GetHeightWithoutScrollbars(Size.Height)) + 1);
			}

            // Empirically founded process how to show a the scroll bars
            if (Size.Width < size.Width || tableContainer.Grid.Offset.ColumnIndex > 0)
            {
                // A bar also stays shown while its axis is scrolled past the first element, even
                // when the table fits.
                horiVisible = true;
            }

            if (Size.Height < size.Height || tableContainer.Grid.Offset.RowIndex > 0)
            {
                vertVisible = true;
            }

            // A shown vertical bar takes width and can force the horizontal one, which in turn
            // takes height. With a 383x337 control and a 370x400 table, 337 < 400 shows the
            // vertical bar, 383 < 370 + 17 then adds the horizontal one, and the last check keeps
            // the vertical bar.
            if (vertVisible && Size.Width < size.Width + VScrollBar.Width)
            {
                horiVisible = true;
            }

            if (horiVisible && Size.Height < size.Height + HScrollBar.Height)
            {
                vertVisible = true;
            }      

            this.InitScrollBar(horiVisible, vertVisible);
        }

        private void InitScrollBar(bool horizontalVisible, bool verticalVisible)
        {
            // Both Displayed and Visible are set; the size calculations in this class read
            // Displayed.
            VScrollBar.Displayed = verticalVisible;
            HScrollBar.Displayed = horizontalVisible;

            VScrollBar.Visible = verticalVisible;
            HScrollBar.Visible = horizontalVisible;

            if (cornerPanel == null)
            {
                cornerPanel = new ScrollbarCornerPanel();
                Controls.Add(cornerPanel);
            }                       

            // With both bars shown, the panel fills the bottom-right square and is brought to
            // front. Otherwise it is hidden at zero size.
            if (verticalVisible & horizontalVisible)
            {
                cornerPanel.Location = new System.Drawing.Point(Size.Width - VScrollBar.Width, Size.Height - HScrollBar.Height);
                cornerPanel.Size = new Size(VScrollBar.Width, HScrollBar.Height);
                cornerPanel.Visible = true;
                cornerPanel.BringToFront();
            }
            else
            {
                cornerPanel.Size = new Size(0, 0);
                cornerPanel.Visible = false;
            }

            if (verticalVisible)
            {
                // Each bar is shortened by the other's thickness when both are shown. The
                // single-int Point constructor takes x from the low 16 bits and y from the high
                // 16, so the vertical bar sits at the right edge with y 0.
                VScrollBar.Height = this.Size.Height - (horizontalVisible ? HScrollBar.Height : 0);
                VScrollBar.Location = new System.Drawing.Point(Size.Width - VScrollBar.Width);
            }

            if (horizontalVisible)
            {
                HScrollBar.Width = this.Size.Width - (verticalVisible ? VScrollBar.Width : 0);
                HScrollBar.Location = new System.Drawing.Point(0, Size.Height - HScrollBar.Height);
            }        

        }

        private void CheckScrollbar(bool horizontalVisible, bool verticalVisible)
        {
            if (verticalVisible)
            {
                int height = GetHeightWithoutScrollbars(Size.Height);

                // LargeChange is the number of rows on the last page. With 50 rows and a last page
                // starting at 38 it is 12, and Maximum is 50.
                int largeChange = this.tableContainer.Grid.Rows.MovedElementsCount - tableContainer.Grid.Rows.GetFirstElementForLastPage(height);

                this.VScrollBar.LargeChange = largeChange;

                this.VScrollBar.Maximum = this.tableContainer.Grid.Rows.MovedElementsCount;

                if (this.VScrollBar.Maximum > 0)
                {
                    this.VScrollBar.Minimum = 1;
                }

                // LargeChange equal to Maximum means the last page starts at row 0 and everything
                // fits, so the vertical bar is hidden while the horizontal state is kept.
                if (this.VScrollBar.LargeChange == VScrollBar.Maximum)
                {
                    this.InitScrollBar(horizontalVisible, false);
                }

                if (this.tableContainer.Grid.Offset.RowIndex > 0)
                {
                    this.VScrollBar.Value = Math.Min(this.VScrollBar.Value, tableContainer.Grid.Rows.GetFirstElementForLastPage(height) + 1);
                }
            }
            else
            {
                // Without a vertical bar the value is reset to its minimum, the first row.
                this.VScrollBar.Value = this.VScrollBar.Minimum;
            }


            if (horizontalVisible)
            {
                int width = this.GetWidthWithoutScrollbars(this.Size.Width);

                this.HScrollBar.Minimum = 1;
                this.HScrollBar.Maximum = this.tableContainer.Grid.Columns.MovedElementsCount;                
                // Same rule as for rows: LargeChange is the number of columns on the last page.
                this.HScrollBar.LargeChange = this.tableContainer.Grid.Columns.MovedElementsCount - this.tableContainer.Grid.Columns.GetFirstElementForLastPage(width);

                if (this.HScrollBar.LargeChange == this.HScrollBar.Maximum)
                {
                    // Reads VScrollBar.Displayed, which the vertical step above may just have
                    // cleared.
                    this.InitScrollBar(false, this.VScrollBar.Displayed);
                }

                if (this.tableContainer.Grid.Offset.ColumnIndex > 0)
                {
                    this.HScrollBar.Value = Math.Min(this.HScrollBar.Value, tableContainer.Grid.Columns.GetFirstElementForLastPage(width) + 1);
                }
            }
            else
            {
                this.HScrollBar.Value = this.HScrollBar.Minimum;
            }
        }
        #endregion

        protected override void Dispose( bool disposing )
        {
            // Handlers are detached, and each bar is disposed and its references nulled. The null
            // checks let a second Dispose call skip these steps.
            this.MouseWheel -= new MouseEventHandler( this.ScrollableMatrixControl_MouseWheel );

            // Tableevents ausklinken
            this.SizeChanged -= new EventHandler( this.ScrollableControl_SizeChanged );

            // The container's grid is gone when the container was disposed (or finalized) first.
            if (this.tableContainer != null && this.tableContainer.Grid != null)
            {
                this.tableContainer.Grid.OnTableSizeChanged -= new TableGrid.OnTableSizeChangedHandler( this.matrixControl1_OnTableSizeChanged );
            }

            if (this.HScrollBar != null)
            {
                this.HScrollBar.ValueChanged -= new EventHandler(this.hScrollBar_ValueChanged);
                this.HScrollBar.Scroll -= this.HScrollBar_Scroll;
                ((Component)(this.horizontalScrollBar1)).Dispose();
                this.horizontalScrollBar1 = null;
                this.HScrollBar = null;
            }

            if(this.VScrollBar != null)
            {
                this.VScrollBar.ValueChanged -= new EventHandler(this.vScrollBar_ValueChanged);
                this.VScrollBar.Scroll -= this.VScrollBar_Scroll;
                ((Component)(this.verticalScrollBar1)).Dispose();
                this.verticalScrollBar1 = null;
                this.VScrollBar = null;
            }

            // components is disposed only on an explicit Dispose, not from a finalizer.
            if(disposing && components != null)
            {
                this.components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Restores previously performed scrollbar positions of the set table.
        /// </summary>
        /// <param name="controlProperties">Properties to be restored.</param>
        public void SetControlProperties(ControlProperties controlProperties)
        {
            // Only positive values are restored, since bar values start at 1; a 0 leaves the bar
            // as it is.
            if (controlProperties.VerticalScrollPosition > 0)
            {
                this.VScrollBar.Value = controlProperties.VerticalScrollPosition;
            }
            if (controlProperties.HorizontalScrollPosition > 0)
            {
                this.HScrollBar.Value = controlProperties.HorizontalScrollPosition;
            }
        }

        /// <summary>
        /// Returns row and column of the current scrollbar positions.
        /// </summary>
        /// <returns>Properties of the scrollbar positions of the set table.</returns>
        public ControlProperties GetControlProperties(ControlProperties controlProperties)
        {
            // Writes into the passed object and returns that same instance; a null argument throws
            // NullReferenceException.
            controlProperties.HorizontalScrollPosition = this.HScrollBar.Value;
            controlProperties.VerticalScrollPosition = this.VScrollBar.Value;

            return controlProperties;
        }

        public void ApplyAppearance(IAppearance appearance)
        {
            AppearanceUtil.ApplyAppearance(horizontalScrollBar1, appearance, false);
            AppearanceUtil.ApplyAppearance(verticalScrollBar1, appearance, false);
            AppearanceUtil.ApplyAppearance(cornerPanel, appearance, false);
            AppearanceUtil.ApplyAppearance(this, appearance, false);

            if (tableContainer != null)
            {
                AppearanceUtil.ApplyAppearance(tableContainer, appearance, false);
            }
        }

        /// <summary>
        /// The initial bar locations and sizes here are overwritten by InitScrollBar once bars are
        /// shown, and both bars start with Displayed false.
        /// </summary>
        private void InitializeComponent() {
            this.horizontalScrollBar1 = new MarketManager.Ui.Matrix.HorizontalScrollBar();
            this.verticalScrollBar1 = new MarketManager.Ui.Matrix.VerticalScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.horizontalScrollBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalScrollBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // horizontalScrollBar1
            // 
            this.horizontalScrollBar1.Displayed = false;
            this.horizontalScrollBar1.Location = new System.Drawing.Point(0, 317);
            this.horizontalScrollBar1.Name = "horizontalScrollBar1";
            this.horizontalScrollBar1.NonAutoSize = new System.Drawing.Size(80, 17);
            this.horizontalScrollBar1.Size = new System.Drawing.Size(355, 17);
            this.horizontalScrollBar1.TabIndex = 0;
            // 
            // verticalScrollBar1
            // 
            this.verticalScrollBar1.Displayed = false;
            this.verticalScrollBar1.Location = new System.Drawing.Point(366, 0);
            this.verticalScrollBar1.Name = "verticalScrollBar1";
            this.verticalScrollBar1.NonAutoSize = new System.Drawing.Size(17, 80);
            this.verticalScrollBar1.ScrollBarInfo.Enabled = true;
            this.verticalScrollBar1.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.verticalScrollBar1.ScrollBarInfo.SetFocusOnClick = true;
            this.verticalScrollBar1.Size = new System.Drawing.Size(17, 320);
            this.verticalScrollBar1.TabIndex = 1;
            // 
            // ScrollableTableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.verticalScrollBar1);
            this.Controls.Add(this.horizontalScrollBar1);
            this.Name = "ScrollableTableControl";
            this.Size = new System.Drawing.Size(383, 337);
            ((System.ComponentModel.ISupportInitialize)(this.horizontalScrollBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalScrollBar1)).EndInit();
            this.ResumeLayout(false);
        }
	}

}
