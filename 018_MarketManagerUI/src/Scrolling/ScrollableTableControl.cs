/*
 * User control that hosts tables and hands all scrolling to a ScrollableHelper chosen by the
 * constructor. The parameterless and (bool, int) overloads use the plain helper, and the
 * single-bool overload uses ScrollableGridHelper. Its members forward to that helper, and its own
 * OnScrollbarVisibleChanged re-raises the helper's event. Dispose unhooks that event and disposes
 * the helper before the base control.
 */
using Infragistics.Win.Misc;
using MarketManager.Ui.Look;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
    public class ScrollableTableControl : UserControl
    {
        /// <summary>
        /// Created in every constructor and set to null by Dispose.
        /// </summary>
        private ScrollableHelper scrollableHelper;

        /// <summary>
        /// The flag tells handlers which of the two bars changed.
        /// </summary>
        public delegate void ScrollbarVisibleChangedHandler(IScrollBar scrollbar, bool isHorizontalScrollBar);
        public event ScrollbarVisibleChangedHandler OnScrollbarVisibleChanged;

        /// <summary>
        /// Defaults to the plain helper with sizeChangedExecude false and a margin of 0.
        /// </summary>
        public ScrollableTableControl()
            : this(false, 0)
        {
        }

        public ScrollableTableControl(bool sizeChangedExecude, int margin)
        {
            this.scrollableHelper = new ScrollableHelper(this, sizeChangedExecude, margin);
            this.scrollableHelper.OnScrollbarVisibleChanged += new ScrollableHelper.ScrollbarVisibleChangedHandler(scrollableHelper_OnScrollbarVisibleChanged);
        }

        /// <summary>
        /// ScrollableGridHelper moves by whole rows and columns rather than by pixels.
        /// </summary>
        public ScrollableTableControl(bool pixelScrollbar)
        {
            this.scrollableHelper = new ScrollableGridHelper(this);
            this.scrollableHelper.OnScrollbarVisibleChanged += new ScrollableHelper.ScrollbarVisibleChangedHandler(scrollableHelper_OnScrollbarVisibleChanged);
        }

        public ScrollbarHelper ScrollbarHelper
        {
            get
            {
                return this.scrollableHelper.ScrollbarHelper;
            }
        }

        public ScrollBars ScrollBars
        {
            get
            {
                return this.ScrollbarHelper.ScrollBars;
            }
            set
            {
                this.ScrollbarHelper.ScrollBars = value;
            }
        }

        public bool SizeChangedExecute
        {
            get { return this.scrollableHelper.SizeChangedExecute; }
            set { this.scrollableHelper.SizeChangedExecute = value; }
        }

        public List<Control> TableList
        {
            get { return this.scrollableHelper.TableList; }
        }

        /// <summary>
        /// Re-raises the helper's event with the same arguments, and does nothing without
        /// subscribers.
        /// </summary>
        void scrollableHelper_OnScrollbarVisibleChanged(IScrollBar scrollbar, bool isHorizontalScrollBar)
        {
            if (this.OnScrollbarVisibleChanged != null)
                this.OnScrollbarVisibleChanged(scrollbar, isHorizontalScrollBar);
        }

        public Size GetMinimumSize()
        {
            return this.scrollableHelper.GetMinimumSize();
        }

        public void InitHorizontalScrollBar(IScrollBar scrollBar)
        {
            this.scrollableHelper.InitHorizontalScrollBar(scrollBar);
        }

        public void InitVerticalScrollBar(IScrollBar scrollBar)
        {
            this.scrollableHelper.InitVerticalScrollBar(scrollBar);
        }
        /// <summary>
        /// Derived controls may override this, while the base version only forwards.
        /// </summary>
        public virtual void MoveControls(int horizontalOffset, int verticalOffset)
        {
            this.scrollableHelper.MoveControls(horizontalOffset, verticalOffset);
        }

        public void AddControl(Control control)
        {
            this.scrollableHelper.AddControl(control);
        }

        public void AddControl(Control control, int index)
        {
            this.scrollableHelper.AddControl(control, index);
        }

        public void RemoveControl(Control control)
        {
            this.scrollableHelper.RemoveControl(control);
        }

        public void RefreshScrollbarsAndHeader()
        {
            this.scrollableHelper.RefreshScrollbarsAndHeader();
        }

		public void RemoveAllTables()
	    {
	        // The null-conditional call turns this into a no-op once Dispose has cleared the
	        // helper, and false is passed straight to RemoveAllControls.
	        this.scrollableHelper?.RemoveAllControls(false);
	    }

        protected void RefreshHeader()
        {
            this.scrollableHelper.RefreshHeader();
        }

        protected void RefreshHeader(Control control)
        {
            this.scrollableHelper.RefreshHeader(control);
        }

        protected Point Offset
        {
            get
            {
                return this.scrollableHelper.Offset;
            }
        }

        /// <summary>
        /// The appearance goes to this control first and then to the helper's scrollbars.
        /// </summary>
        public void ApplyAppearance(IAppearance appearance)
        {
            AppearanceUtil.ApplyAppearance(this, appearance, false);
            this.scrollableHelper.ScrollbarHelper.ApplyAppearance(appearance);
        }

        /// <summary>
        /// Events are unhooked and the helper is disposed before base.Dispose, whatever the
        /// disposing flag is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveScrollableEvents();

            if (this.scrollableHelper != null)
            {
                this.scrollableHelper.Dispose();
                this.scrollableHelper = null;
            }

            base.Dispose(disposing);
        }

        public void RemoveScrollableEvents()
        {
            if (this.scrollableHelper != null)
            {
                // A fresh delegate for the same method removes the earlier subscription, and
                // calling this twice is harmless.
                this.scrollableHelper.OnScrollbarVisibleChanged -= new ScrollableHelper.ScrollbarVisibleChangedHandler(scrollableHelper_OnScrollbarVisibleChanged);
            }
        }
    }
}
