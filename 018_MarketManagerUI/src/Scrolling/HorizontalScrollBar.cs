/*
 * Horizontal Infragistics scrollbar that remembers whether the last scroll was a page step and
 * reports changes of its Displayed flag through DisplayedChanged. The explicit IScrollBar members
 * forward each event, property and layout call to the base control, so callers can drive
 * horizontal and vertical bars through one interface.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinScrollBar;
using MarketManager.Ui.Look;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
    public class HorizontalScrollBar : UltraScrollBar, IScrollBar
    {
        /// <summary>
        /// Kept apart from Visible and set by callers, and only a real change raises
        /// DisplayedChanged.
        /// </summary>
        private bool displayed = false;
        private ScrollEventType lastScrollEvent = ScrollEventType.None;

        public event EventHandler DisplayedChanged;

        public HorizontalScrollBar()
			: base()
        {
            this.Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        /// <summary>
        /// The base handler runs first, and then the event type is recorded. Page steps are kept,
        /// EndScroll leaves the previous value in place so a page step outlasts the end of the
        /// gesture, and every other type resets it to None.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            switch (e.Type)
            {
                case System.Windows.Forms.ScrollEventType.LargeDecrement:
                    this.lastScrollEvent = ScrollEventType.LargeDecrement;
                    break;
                case System.Windows.Forms.ScrollEventType.LargeIncrement:
                    this.lastScrollEvent = ScrollEventType.LargeIncrement;
                    break;
                case System.Windows.Forms.ScrollEventType.EndScroll:
                    //Endscroll gesetzt passiert nicht bei jedem Aufruf
                    break;
                default:
                    this.lastScrollEvent = ScrollEventType.None;
                    break;
            }
        }

        public bool Displayed
        {
            get { return this.displayed; }
            set
            {
                // An equal value is ignored, so handlers fire once per actual change.
                if (this.displayed != value)
                {
                    this.displayed = value;
                    if (this.DisplayedChanged != null)
                        this.DisplayedChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Writable from outside, for example to reset it to None after a page step has been
        /// handled.
        /// </summary>
        public ScrollEventType LastScrollEvent
        {
            get { return this.lastScrollEvent; }
            set { this.lastScrollEvent = value; }
        }

        #region IScrollbar interface

        /// <summary>
        /// Subscriptions made through IScrollBar go straight to the base control's events, so the
        /// same handlers are reached either way.
        /// </summary>
        event EventHandler IScrollBar.ValueChanged
        {
            add { base.ValueChanged += value; }
            remove { base.ValueChanged -= value; }
        }

        event ScrollEventHandler IScrollBar.Scroll
        {
            add { base.Scroll += value; }
            remove { base.Scroll -= value; }
        }

        /// <summary>
        /// Like the remaining properties below, this reads and writes the base control directly and
        /// keeps no copy.
        /// </summary>
        bool IScrollBar.Visible
        {
            get => base.Visible;
            set => base.Visible = value;
        }

        int IScrollBar.Height
        {
            get => base.Height;
            set => base.Height = value;
        }

        int IScrollBar.Width
        {
            get => base.Width;
            set => base.Width = value;
        }

        Point IScrollBar.Location
        {
            get => base.Location;
            set => base.Location = value;
        }

        int IScrollBar.Minimum
        {
            get => base.Minimum;
            set => base.Minimum = value;
        }

        int IScrollBar.Maximum
        {
            get => base.Maximum;
            set => base.Maximum = value;
        }

        int IScrollBar.SmallChange
        {
            get => base.SmallChange;
            set => base.SmallChange = value;
        }

        int IScrollBar.LargeChange
        {
            get => base.LargeChange;
            set => base.LargeChange = value;
        }

        int IScrollBar.Value
        {
            get => base.Value;
            set => base.Value = value;
        }

        /// <summary>
        /// Layout suspension is forwarded as well, so each call needs a matching ResumeLayout.
        /// </summary>
        void IScrollBar.SuspendLayout()
        {
            base.SuspendLayout();
        }

        void IScrollBar.ResumeLayout()
        {
            base.ResumeLayout();
        }

        #endregion IScrollbar interface
    }
}
