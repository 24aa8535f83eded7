// Stand-in for Infragistics.Win.UltraWinDock: UltraDockManager with its panes. A dock area pane
// is a WinForms Panel docked to an edge of the host control (a floating one is a tool window
// Form); each control pane shows its control inside a DockableWindow (a ContainerControl) in its
// area, with its caption above. Group panes stack their child panes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { Floating, DockedLeft, DockedRight, DockedTop, DockedBottom }

    public enum DockedState { Docked, Floating }

    public enum ChildPaneStyle { VerticalSplit, HorizontalSplit, TabGroup, SlidingGroup }

    public class UltraDockManager : UltraComponentControlManagerBase
    {
        private readonly DockAreasCollection dockAreas;
        private readonly ControlPanesCollection controlPanes;
        private Control hostControl;
        private int updateCount;

        public UltraDockManager()
        {
            dockAreas = new DockAreasCollection(this);
            controlPanes = new ControlPanesCollection();
        }

        public UltraDockManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public event PaneEventHandler PaneDisplayed;

        public event PaneEventHandler PaneHidden;

        /// <summary>The form or control whose edges the panes dock to.</summary>
        public Control HostControl
        {
            get { return hostControl; }
            set
            {
                hostControl = value;
                LayoutPanes();
            }
        }

        public DockAreasCollection DockAreas
        {
            get { return dockAreas; }
        }

        /// <summary>Every control pane of every area.</summary>
        public ControlPanesCollection ControlPanes
        {
            get { return controlPanes; }
        }

        public PaneSettings DefaultPaneSettings { get; set; } = new PaneSettings();

        public GroupSettings DefaultGroupSettings { get; set; } = new GroupSettings();

        public bool ShowToolTips { get; set; } = true;

        public Color DragWindowColor { get; set; }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                LayoutPanes();
            }
        }

        internal void OnPaneDisplayed(DockablePaneBase pane)
        {
            if (PaneDisplayed != null)
            {
                PaneDisplayed(this, new PaneEventArgs(pane));
            }
        }

        internal void OnPaneHidden(DockablePaneBase pane)
        {
            if (PaneHidden != null)
            {
                PaneHidden(this, new PaneEventArgs(pane));
            }
        }

        /// <summary>Puts each area's container into the host (or a floating form) and fills it with its panes.</summary>
        internal void LayoutPanes()
        {
            if (hostControl == null || updateCount > 0)
            {
                return;
            }
            hostControl.SuspendLayout();
            foreach (DockAreaPane area in dockAreas)
            {
                area.Arrange(hostControl);
            }
            hostControl.ResumeLayout(true);
        }

        internal void Register(DockableControlPane pane)
        {
            if (!controlPanes.Contains(pane))
            {
                controlPanes.Add(pane);
            }
        }

        internal void Unregister(DockablePaneBase pane)
        {
            DockableControlPane controlPane = pane as DockableControlPane;
            if (controlPane != null)
            {
                controlPanes.Remove(controlPane);
            }
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
            {
                foreach (DockablePaneBase child in group.Panes)
                {
                    Unregister(child);
                }
            }
        }
    }

    /// <summary>What control panes, group panes and area panes share.</summary>
    public abstract class DockablePaneBase
    {
        private string text;

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnTextChanged();
            }
        }

        public object Tag { get; set; }

        public PaneSettings Settings { get; set; } = new PaneSettings();

        public DockableGroupPane Parent { get; internal set; }

        public Size Size { get; set; }

        public virtual UltraDockManager Manager
        {
            get { return Parent != null ? Parent.Manager : null; }
        }

        /// <summary>The area pane this pane sits in.</summary>
        public DockAreaPane DockAreaPane
        {
            get
            {
                DockablePaneBase pane = this;
                while (pane != null && !(pane is DockAreaPane))
                {
                    pane = pane.Parent;
                }
                return (DockAreaPane)pane;
            }
        }

        public DockedState DockedState
        {
            get
            {
                DockAreaPane area = DockAreaPane;
                return area != null && area.DockedLocation == DockedLocation.Floating ? DockedState.Floating : DockedState.Docked;
            }
        }

        public void Close()
        {
            if (Parent != null)
            {
                Parent.Panes.Remove(this);
            }
        }

        protected virtual void OnTextChanged()
        {
        }

        /// <summary>The WinForms control that shows this pane.</summary>
        internal abstract Control CreateView();

        internal void Relayout()
        {
            UltraDockManager manager = Manager;
            if (manager != null)
            {
                manager.LayoutPanes();
            }
        }
    }

    public class DockableControlPane : DockablePaneBase
    {
        private Control control;
        private DockableWindow window;
        private bool maximized;

        public DockableControlPane()
        {
        }

        public DockableControlPane(Control control)
        {
            this.control = control;
        }

        public DockableControlPane(Guid id, Guid parentId, int parentIndex, Guid floatingParentId, int floatingParentIndex)
        {
        }

        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                if (window != null)
                {
                    window.SetControl(value);
                }
            }
        }

        public DockableWindow DockableWindow
        {
            get { return window; }
        }

        public bool Maximized
        {
            get { return maximized; }
            set
            {
                maximized = value;
                Relayout();
            }
        }

        protected override void OnTextChanged()
        {
            if (window != null)
            {
                window.Caption = Text;
            }
        }

        internal override Control CreateView()
        {
            if (window == null)
            {
                window = new DockableWindow(this);
            }
            window.Caption = Text;
            window.SetControl(control);
            return window;
        }
    }

    public class DockableGroupPane : DockablePaneBase
    {
        private readonly DockablePanesCollection panes;

        public DockableGroupPane()
        {
            panes = new DockablePanesCollection(this);
        }

        public DockablePanesCollection Panes
        {
            get { return panes; }
        }

        public ChildPaneStyle ChildPaneStyle { get; set; }

        /// <summary>A panel with the views of the child panes, side by side or stacked.</summary>
        internal override Control CreateView()
        {
            Panel panel = new Panel();
            List<Control> views = new List<Control>();
            foreach (DockablePaneBase child in panes)
            {
                views.Add(child.CreateView());
            }
            Arrange(panel, views, ChildPaneStyle);
            return panel;
        }

        internal static void Arrange(Control container, List<Control> views, ChildPaneStyle style)
        {
            container.Controls.Clear();
            if (views.Count == 1)
            {
                views[0].Dock = DockStyle.Fill;
                container.Controls.Add(views[0]);
                return;
            }
            if (style == ChildPaneStyle.TabGroup || style == ChildPaneStyle.SlidingGroup)
            {
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                foreach (Control view in views)
                {
                    TabPage page = new TabPage(view is DockableWindow ? ((DockableWindow)view).Caption : view.Text);
                    view.Dock = DockStyle.Fill;
                    page.Controls.Add(view);
                    tabs.TabPages.Add(page);
                }
                container.Controls.Add(tabs);
                return;
            }
            // Split styles: each view gets an equal share, the last one fills the rest.
            for (int i = views.Count - 1; i >= 0; i--)
            {
                Control view = views[i];
                if (i == views.Count - 1)
                {
                    view.Dock = DockStyle.Fill;
                }
                else if (style == ChildPaneStyle.HorizontalSplit)
                {
                    view.Dock = DockStyle.Top;
                    view.Height = Math.Max(50, container.Height / views.Count);
                }
                else
                {
                    view.Dock = DockStyle.Left;
                    view.Width = Math.Max(50, container.Width / views.Count);
                }
                container.Controls.Add(view);
            }
        }
    }

    public class DockAreaPane : DockableGroupPane
    {
        private UltraDockManager manager;
        private DockedLocation dockedLocation;
        private Control container;

        public DockAreaPane(DockedLocation dockedLocation)
        {
            this.dockedLocation = dockedLocation;
        }

        public DockAreaPane(DockedLocation dockedLocation, Guid id)
            : this(dockedLocation)
        {
        }

        public override UltraDockManager Manager
        {
            get { return manager; }
        }

        internal void SetManager(UltraDockManager value)
        {
            manager = value;
        }

        public DockedLocation DockedLocation
        {
            get { return dockedLocation; }
            set
            {
                dockedLocation = value;
                Relayout();
            }
        }

        public Point FloatingLocation { get; set; }

        public bool IsActive
        {
            get { return container != null && container.ContainsFocus; }
        }

        /// <summary>Shows the area: a panel at its edge of the host, or a floating tool window.</summary>
        internal void Arrange(Control host)
        {
            List<Control> views = new List<Control>();
            foreach (DockablePaneBase child in Panes)
            {
                views.Add(child.CreateView());
            }
            if (dockedLocation == DockedLocation.Floating)
            {
                Form form = container as Form;
                if (form == null)
                {
                    DisposeContainer();
                    form = new Form();
                    form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    form.ShowInTaskbar = false;
                    form.StartPosition = FormStartPosition.Manual;
                    form.Owner = host.FindForm();
                    container = form;
                }
                form.Location = FloatingLocation;
                form.ClientSize = Size.IsEmpty ? new Size(300, 200) : Size;
                form.Text = Text;
                Arrange(form, views, ChildPaneStyle);
                if (views.Count > 0 && !form.Visible)
                {
                    form.Show();
                }
                return;
            }
            Panel panel = container as Panel;
            if (panel == null)
            {
                DisposeContainer();
                panel = new Panel();
                container = panel;
            }
            panel.Dock = ToDockStyle(dockedLocation);
            if (!Size.IsEmpty)
            {
                panel.Size = Size;
            }
            Arrange(panel, views, ChildPaneStyle);
            if (panel.Parent != host)
            {
                host.Controls.Add(panel);
            }
            panel.Visible = views.Count > 0;
        }

        private void DisposeContainer()
        {
            if (container != null)
            {
                container.Controls.Clear();
                container.Dispose();
                container = null;
            }
        }

        private static DockStyle ToDockStyle(DockedLocation location)
        {
            switch (location)
            {
                case DockedLocation.DockedRight: return DockStyle.Right;
                case DockedLocation.DockedTop: return DockStyle.Top;
                case DockedLocation.DockedBottom: return DockStyle.Bottom;
                default: return DockStyle.Left;
            }
        }
    }

    /// <summary>The WinForms container a control pane shows its control in, under its caption.</summary>
    public class DockableWindow : ContainerControl
    {
        private readonly Label caption = new Label();
        private Control control;

        internal DockableWindow(DockableControlPane pane)
        {
            Pane = pane;
            caption.Dock = DockStyle.Top;
            caption.Height = 18;
            caption.BackColor = SystemColors.ActiveCaption;
            caption.ForeColor = SystemColors.ActiveCaptionText;
            Controls.Add(caption);
        }

        public DockableControlPane Pane { get; private set; }

        internal string Caption
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        internal void SetControl(Control value)
        {
            if (control == value)
            {
                return;
            }
            if (control != null && control.Parent == this)
            {
                Controls.Remove(control);
            }
            control = value;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
                control.BringToFront();
            }
        }
    }

    public class DockablePanesCollection : IEnumerable
    {
        private readonly DockableGroupPane owner;
        private readonly List<DockablePaneBase> list = new List<DockablePaneBase>();

        internal DockablePanesCollection(DockableGroupPane owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public DockablePaneBase this[int index]
        {
            get { return list[index]; }
        }

        public void Add(DockablePaneBase pane)
        {
            pane.Parent = owner;
            list.Add(pane);
            Attached(pane);
            owner.Relayout();
        }

        public void AddRange(DockablePaneBase[] panes)
        {
            foreach (DockablePaneBase pane in panes)
            {
                pane.Parent = owner;
                list.Add(pane);
                Attached(pane);
            }
            owner.Relayout();
        }

        public void Remove(DockablePaneBase pane)
        {
            if (!list.Remove(pane))
            {
                return;
            }
            UltraDockManager manager = owner.Manager;
            pane.Parent = null;
            if (manager != null)
            {
                manager.Unregister(pane);
                manager.OnPaneHidden(pane);
                manager.LayoutPanes();
            }
        }

        public bool Contains(DockablePaneBase pane)
        {
            return list.Contains(pane);
        }

        /// <summary>Makes the pane (and its children) known to the manager.</summary>
        private void Attached(DockablePaneBase pane)
        {
            UltraDockManager manager = owner.Manager;
            if (manager == null)
            {
                return;
            }
            DockableControlPane controlPane = pane as DockableControlPane;
            if (controlPane != null)
            {
                manager.Register(controlPane);
                manager.OnPaneDisplayed(controlPane);
            }
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
            {
                foreach (DockablePaneBase child in group.Panes)
                {
                    Attached(child);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    public class DockAreasCollection : IEnumerable
    {
        private readonly UltraDockManager manager;
        private readonly List<DockAreaPane> list = new List<DockAreaPane>();

        internal DockAreasCollection(UltraDockManager manager)
        {
            this.manager = manager;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public DockAreaPane this[int index]
        {
            get { return list[index]; }
        }

        public void Add(DockAreaPane area)
        {
            area.SetManager(manager);
            list.Add(area);
            foreach (DockablePaneBase child in area.Panes)
            {
                RegisterAll(child);
            }
            manager.LayoutPanes();
        }

        public void AddRange(DockAreaPane[] areas)
        {
            foreach (DockAreaPane area in areas)
            {
                Add(area);
            }
        }

        private void RegisterAll(DockablePaneBase pane)
        {
            DockableControlPane controlPane = pane as DockableControlPane;
            if (controlPane != null)
            {
                manager.Register(controlPane);
            }
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
            {
                foreach (DockablePaneBase child in group.Panes)
                {
                    RegisterAll(child);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    public class ControlPanesCollection : IEnumerable
    {
        private readonly List<DockableControlPane> list = new List<DockableControlPane>();

        public int Count
        {
            get { return list.Count; }
        }

        public DockableControlPane this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>The pane showing the given control, or null.</summary>
        public DockableControlPane this[Control control]
        {
            get { return list.Find(p => p.Control == control); }
        }

        internal void Add(DockableControlPane pane)
        {
            list.Add(pane);
        }

        internal void Remove(DockableControlPane pane)
        {
            list.Remove(pane);
        }

        public bool Contains(DockableControlPane pane)
        {
            return list.Contains(pane);
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    /// <summary>The settings of a pane, or the defaults of all panes of a manager.</summary>
    public class PaneSettings
    {
        public DefaultableBoolean AllowDockAsTab { get; set; }

        public DefaultableBoolean AllowDockTop { get; set; }

        public DefaultableBoolean AllowDockBottom { get; set; }

        public DefaultableBoolean AllowDockLeft { get; set; }

        public DefaultableBoolean AllowDockRight { get; set; }

        public DefaultableBoolean AllowFloating { get; set; }

        public DefaultableBoolean AllowDragging { get; set; }

        public DefaultableBoolean ShowCaption { get; set; }

        public Appearance ActiveCaptionAppearance { get; set; } = new Appearance();

        public Appearance CaptionAppearance { get; set; } = new Appearance();

        public Appearance PaneAppearance { get; set; } = new Appearance();

        public Appearance TabAppearance { get; set; } = new Appearance();

        public Appearance SelectedTabAppearance { get; set; } = new Appearance();

        public void ResetActiveCaptionAppearance()
        {
            ActiveCaptionAppearance.Reset();
        }

        public void ResetActivePaneAppearance()
        {
        }

        public void ResetActiveTabAppearance()
        {
        }

        public void ResetTabAppearance()
        {
            TabAppearance.Reset();
        }
    }

    /// <summary>The default settings of the group panes of a manager.</summary>
    public class GroupSettings
    {
        public void ResetTabAreaAppearance()
        {
        }
    }

    public delegate void PaneEventHandler(object sender, PaneEventArgs e);

    public class PaneEventArgs : EventArgs
    {
        public PaneEventArgs(DockablePaneBase pane)
        {
            Pane = pane;
        }

        public DockablePaneBase Pane { get; private set; }
    }

    public class AutoHideControl : Control
    {
    }

    public class UnpinnedTabArea : Control
    {
    }
}
