// Stand-in for the containers of Infragistics.Win.Misc: UltraPanel (a panel whose children sit
// in its scrollable ClientArea), UltraGroupBox (a frame with a caption holding its children),
// UltraExpandableGroupBox with its panel, and UltraSplitter (drag it to resize the control docked
// next to it).
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.Misc
{
    public class UltraPanel : UltraControlBase
    {
        private readonly UltraPanelClientArea clientArea;
        private readonly Appearance appearance = new Appearance();
        private UIElementBorderStyle borderStyle;

        public UltraPanel()
        {
            clientArea = new UltraPanelClientArea(this);
            clientArea.Dock = DockStyle.Fill;
            Controls.Add(clientArea);
            appearance.Changed += delegate { AppearanceApplier.Apply(clientArea, appearance); };
            clientArea.MouseDown += delegate(object sender, MouseEventArgs e) { if (MouseDownClient != null) MouseDownClient(this, e); };
            clientArea.MouseMove += delegate(object sender, MouseEventArgs e) { if (MouseMoveClient != null) MouseMoveClient(this, e); };
            clientArea.MouseUp += delegate(object sender, MouseEventArgs e) { if (MouseUpClient != null) MouseUpClient(this, e); };
        }

        /// <summary>The client area takes the panel's size at once, also while the panel's layout is suspended (designer code that resumes it without a layout).</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            clientArea.Size = ClientSize;
        }

        public event MouseEventHandler MouseDownClient;

        public event MouseEventHandler MouseMoveClient;

        public event MouseEventHandler MouseUpClient;

        public UltraPanelClientArea ClientArea
        {
            get { return clientArea; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(clientArea, appearance); }
        }

        public UIElementBorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                clientArea.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default
                    ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>Scrolling happens in the client area, which grows with its children.</summary>
        public bool AutoScroll
        {
            get { return clientArea.AutoScroll; }
            set { clientArea.AutoScroll = value; }
        }

        public ScrollProperties HorizontalScrollProperties
        {
            get { return clientArea.HorizontalScroll; }
        }

        public ScrollProperties VerticalScrollProperties
        {
            get { return clientArea.VerticalScroll; }
        }

        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

        /// <summary>The scroll position that brings a focused child into view (as for a ScrollableControl).</summary>
        protected virtual Point ScrollToControl(Control activeControl)
        {
            return clientArea.BaseScrollToControl(activeControl);
        }

        internal Point OwnerScrollToControl(Control activeControl)
        {
            return ScrollToControl(activeControl);
        }
    }

    public class UltraPanelClientArea : Panel
    {
        private readonly UltraPanel owner;

        internal UltraPanelClientArea(UltraPanel owner)
        {
            this.owner = owner;
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            return owner.OwnerScrollToControl(activeControl);
        }

        internal Point BaseScrollToControl(Control activeControl)
        {
            return base.ScrollToControl(activeControl);
        }
    }

    public class UltraGroupBox : UltraControlBase
    {
        private const int HeaderHeight = 18;
        private readonly Appearance appearance = new Appearance();

        public UltraGroupBox()
        {
            appearance.Changed += delegate { Invalidate(); };
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); Invalidate(); }
        }

        public Appearance ContentAreaAppearance { get; set; } = new Appearance();

        public Appearance HeaderAppearance { get; set; } = new Appearance();

        public GroupBoxBorderStyle BorderStyle { get; set; }

        public UIElementBorderStyle HeaderBorderStyle { get; set; }

        public GroupBoxCaptionAlignment CaptionAlignment { get; set; }

        /// <summary>The space between the frame and the children.</summary>
        public GroupBoxContentPadding ContentPadding { get; } = new GroupBoxContentPadding();

        public GroupBoxViewStyle ViewStyle { get; set; }

        /// <summary>Lays out its children once created: designer code sizes a container while its layout is suspended and resumes it without a layout.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PerformLayout();
        }

        public bool UseMnemonic { get; set; }

        /// <summary>The children sit below the caption and inside the frame.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = ClientRectangle;
                GroupBoxContentPadding pad = ContentPadding;
                return new Rectangle(rect.X + 3 + pad.Left, rect.Y + HeaderHeight + pad.Top,
                    Math.Max(0, rect.Width - 6 - pad.Left - pad.Right), Math.Max(0, rect.Height - HeaderHeight - 3 - pad.Top - pad.Bottom));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle frame = new Rectangle(0, HeaderHeight / 2, Width - 1, Height - HeaderHeight / 2 - 1);
            Color border = appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : appearance.BorderColor;
            using (Pen pen = new Pen(border))
            {
                e.Graphics.DrawRectangle(pen, frame);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                Size size = TextRenderer.MeasureText(Text, Font);
                Rectangle caption = new Rectangle(6, 0, size.Width + 2, HeaderHeight);
                using (Brush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, caption);
                }
                Color fore = HeaderAppearance.ForeColor.IsEmpty ? ForeColor : HeaderAppearance.ForeColor;
                TextRenderer.DrawText(e.Graphics, Text, Font, caption, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }
    }

    public class GroupBoxContentPadding
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }

    public enum GroupBoxHeaderClickAction { Default, None, ToggleExpansion }

    /// <summary>A group box whose content panel can be collapsed to the caption by clicking it.</summary>
    public class UltraExpandableGroupBox : UltraGroupBox
    {
        private UltraExpandableGroupBoxPanel panel = new UltraExpandableGroupBoxPanel();
        private bool expanded = true;
        private int expandedHeight;

        public UltraExpandableGroupBox()
        {
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
        }

        public UltraExpandableGroupBoxPanel Panel
        {
            get { return panel; }
        }

        /// <summary>A panel that designer code adds to the box takes the place of the box's own (which would cover it).</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            UltraExpandableGroupBoxPanel added = e.Control as UltraExpandableGroupBoxPanel;
            if (added != null && added != panel)
            {
                Controls.Remove(panel);
                panel = added;
            }
        }

        public event EventHandler ExpandedStateChanged;

        /// <summary>The size of the box while expanded.</summary>
        public Size ExpandedSize
        {
            get { return expanded ? Size : new Size(Width, expandedHeight); }
            set
            {
                expandedHeight = value.Height;
                if (expanded)
                {
                    Size = value;
                }
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                {
                    return;
                }
                expanded = value;
                panel.Visible = value;
                if (value)
                {
                    Height = Math.Max(expandedHeight, Height);
                }
                else
                {
                    expandedHeight = Height;
                    Height = Height - DisplayRectangle.Height;
                }
                if (ExpandedStateChanged != null)
                {
                    ExpandedStateChanged(this, EventArgs.Empty);
                }
            }
        }

        public GroupBoxHeaderClickAction HeaderClickAction { get; set; }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < DisplayRectangle.Top && HeaderClickAction != GroupBoxHeaderClickAction.None)
            {
                Expanded = !Expanded;
            }
        }

        public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }

        public Image ExpansionIndicatorCollapsed { get; set; }

        public Image ExpansionIndicatorExpanded { get; set; }

        public bool ShowFocus { get; set; }
    }

    public class UltraExpandableGroupBoxPanel : Panel
    {
        /// <summary>
        /// A control put in the panel with a handle of its own before the panel had one (the search's
        /// result panel makes its handle at once) is handed to the panel's handle: Mono leaves it on its
        /// hidden parking window, where it never shows.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (Control child in Controls.Cast<Control>().Where(c => c.IsHandleCreated).ToArray())
            {
                int index = Controls.GetChildIndex(child);
                Controls.Remove(child);
                Controls.Add(child);
                Controls.SetChildIndex(child, index);
            }
        }
    }

    public class UltraSplitter : UltraControlBase
    {
        private Point dragStart;
        private bool dragging;

        public UltraSplitter()
        {
            Dock = DockStyle.Left;
            Width = 4;
            Cursor = Cursors.VSplit;
        }

        public Appearance Appearance { get; set; } = new Appearance();

        public UIElementButtonStyle ButtonStyle { get; set; }

        public CollapseUIType CollapseUIType { get; set; }

        public int RestoreExtent { get; set; }

        /// <summary>The size the control on the far side keeps at least.</summary>
        public int MinExtra { get; set; }

        /// <summary>The size the resized control keeps at least.</summary>
        public int MinSize { get; set; }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            Cursor = Dock == DockStyle.Top || Dock == DockStyle.Bottom ? Cursors.HSplit : Cursors.VSplit;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = e.Button == MouseButtons.Left;
            dragStart = Control.MousePosition;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        /// <summary>Moves the edge of the control docked before this splitter with the mouse.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Control target = Target();
            if (!dragging || target == null)
            {
                return;
            }
            Point now = Control.MousePosition;
            int dx = now.X - dragStart.X;
            int dy = now.Y - dragStart.Y;
            dragStart = now;
            switch (Dock)
            {
                case DockStyle.Left: target.Width = Math.Max(MinSize, target.Width + dx); break;
                case DockStyle.Right: target.Width = Math.Max(MinSize, target.Width - dx); break;
                case DockStyle.Top: target.Height = Math.Max(MinSize, target.Height + dy); break;
                case DockStyle.Bottom: target.Height = Math.Max(MinSize, target.Height - dy); break;
            }
        }

        /// <summary>The control docked to the same edge just before this splitter (it lies next to it).</summary>
        private Control Target()
        {
            if (Parent == null)
            {
                return null;
            }
            int index = Parent.Controls.GetChildIndex(this);
            for (int i = index + 1; i < Parent.Controls.Count; i++)
            {
                Control control = Parent.Controls[i];
                if (control.Visible && control.Dock == Dock)
                {
                    return control;
                }
            }
            return null;
        }
    }
}
