// Stand-in for Infragistics.Win.UltraWinScrollBar: UltraScrollBar (a WinForms HScrollBar or
// VScrollBar, by its Orientation) and ScrollBarLook, the look of a control's scroll bars.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinScrollBar
{
    public class UltraScrollBar : UltraControlBase
    {
        private ScrollBar scrollBar;
        private readonly ScrollBarInfo scrollBarInfo;

        public UltraScrollBar()
        {
            scrollBarInfo = new ScrollBarInfo(this);
            CreateScrollBar(Orientation.Horizontal);
        }

        public event ScrollEventHandler Scroll;

        public event EventHandler ValueChanged;

        /// <summary>
        /// Appearance, TrackAppearance and ButtonStyle are only stored here and the inner WinForms
        /// bar never reads them, so it keeps the system look, whereas Infragistics paints its
        /// scroll bar from these settings.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance TrackAppearance { get; set; } = new Appearance();

        public UIElementButtonStyle ButtonStyle { get; set; }

        public Size NonAutoSize
        {
            get { return Size; }
            set { Size = value; }
        }

        public ScrollBarInfo ScrollBarInfo
        {
            get { return scrollBarInfo; }
        }

        public Orientation Orientation
        {
            get { return scrollBar is VScrollBar ? Orientation.Vertical : Orientation.Horizontal; }
            set
            {
                if (value != Orientation)
                {
                    CreateScrollBar(value);
                }
            }
        }

        public int Value
        {
            get { return scrollBar.Value; }
            // Kept within the range, as its callers expect (a bar about to vanish is set to 0).
            set { scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(scrollBar.Maximum, value)); }
        }

        public int Minimum
        {
            get { return scrollBar.Minimum; }
            set { scrollBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return scrollBar.Maximum; }
            set { scrollBar.Maximum = value; }
        }

        public int SmallChange
        {
            get { return scrollBar.SmallChange; }
            set { scrollBar.SmallChange = value; }
        }

        public int LargeChange
        {
            get { return scrollBar.LargeChange; }
            set { scrollBar.LargeChange = value; }
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
            {
                Scroll(this, e);
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>Replaces the inner scroll bar, keeping its range and value.</summary>
        private void CreateScrollBar(Orientation orientation)
        {
            ScrollBar old = scrollBar;
            scrollBar = orientation == Orientation.Vertical ? (ScrollBar)new VScrollBar() : new HScrollBar();
            scrollBar.Dock = DockStyle.Fill;
            if (old != null)
            {
                scrollBar.Minimum = old.Minimum;
                scrollBar.Maximum = old.Maximum;
                scrollBar.SmallChange = old.SmallChange;
                scrollBar.LargeChange = old.LargeChange;
                scrollBar.Value = old.Value;
                Controls.Remove(old);
                old.Dispose();
            }
            scrollBar.Scroll += delegate(object sender, ScrollEventArgs e) { OnScroll(e); };
            scrollBar.ValueChanged += delegate { OnValueChanged(EventArgs.Empty); };
            Controls.Add(scrollBar);
        }

        internal ScrollBar InnerScrollBar
        {
            get { return scrollBar; }
        }
    }

    public class ScrollBarInfo
    {
        private readonly UltraScrollBar owner;

        internal ScrollBarInfo(UltraScrollBar owner)
        {
            this.owner = owner;
        }

        public bool Enabled
        {
            get { return owner.Enabled; }
            set { owner.Enabled = value; }
        }

        public Orientation Orientation
        {
            get { return owner.Orientation; }
            set { owner.Orientation = value; }
        }

        public bool SetFocusOnClick
        {
            get { return owner.InnerScrollBar.TabStop; }
            set { owner.InnerScrollBar.TabStop = value; }
        }
    }

    public class ScrollBarLook
    {
        /// <summary>
        /// Nothing in this class applies these values in this stub, while Infragistics controls
        /// draw their scroll bars from their ScrollBarLook.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance TrackAppearance { get; set; } = new Appearance();

        public ScrollBarViewStyle ViewStyle { get; set; }

        public DefaultableBoolean ShowMinMaxButtons { get; set; }
    }

    public enum ScrollBarViewStyle { Default }
}
