// Stand-in for Infragistics.Win.UltraControlBase and UltraComponentControlManagerBase: the common
// base of the library's controls and of its component managers, carrying the creation and draw
// filters and the styling switches. Controls are plain WinForms controls that draw themselves or
// host an inner WinForms control.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class UltraControlBase : Control, ISupportInitialize
    {
        public UltraControlBase()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public IUIElementCreationFilter CreationFilter { get; set; }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public bool UseAppStyling { get; set; }

        public AppearancesCollection Appearances { get; } = new AppearancesCollection();

        public DefaultableBoolean UseOsThemes { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>
        /// A context menu without items stays closed, as in .NET, where such a strip's Opening
        /// starts cancelled (018's theming gives the library's controls an empty one so that they
        /// have no menu of their own); Mono showed it as an empty box, which a right click on a
        /// window inside such a control opened over, or in place of, the window's own menu.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            set
            {
                if (value != null)
                    value.Opening += delegate(object sender, CancelEventArgs e) { e.Cancel |= value.Items.Count == 0; };
                base.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Hosts the WinForms control that takes the input (filling this control) and passes its
        /// mouse and key events on as this control's own, so overrides and handlers see them.
        /// </summary>
        internal void HostInner(Control inner)
        {
            inner.Dock = DockStyle.Fill;
            inner.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
            inner.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
            inner.MouseMove += delegate(object sender, MouseEventArgs e) { OnMouseMove(e); };
            inner.MouseWheel += delegate(object sender, MouseEventArgs e) { OnMouseWheel(e); };
            inner.MouseClick += delegate(object sender, MouseEventArgs e) { OnMouseClick(e); };
            inner.MouseDoubleClick += delegate(object sender, MouseEventArgs e) { OnMouseDoubleClick(e); };
            inner.Click += delegate { OnClick(System.EventArgs.Empty); };
            inner.DoubleClick += delegate { OnDoubleClick(System.EventArgs.Empty); };
            inner.MouseEnter += delegate { OnMouseEnter(System.EventArgs.Empty); };
            inner.MouseLeave += delegate { OnMouseLeave(System.EventArgs.Empty); };
            inner.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            inner.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
            inner.KeyPress += delegate(object sender, KeyPressEventArgs e) { OnKeyPress(e); };
            Controls.Add(inner);
        }

        /// <summary>The back colour as set on the control itself.</summary>
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>Called when the mouse enters an element of the control's element tree.</summary>
        protected virtual void OnMouseEnterElement(UIElementEventArgs e)
        {
        }

        protected virtual void OnMouseLeaveElement(UIElementEventArgs e)
        {
        }

        public virtual void BeginInit()
        {
            OnBeginInit();
        }

        public virtual void EndInit()
        {
            OnEndInit();
        }

        protected virtual void OnBeginInit()
        {
        }

        protected virtual void OnEndInit()
        {
        }
    }

    public class UltraComponentControlManagerBase : Component, ISupportInitialize
    {
        public IUIElementCreationFilter CreationFilter { get; set; }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public bool UseAppStyling { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}
