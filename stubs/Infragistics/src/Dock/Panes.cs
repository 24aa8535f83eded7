// Stand-in for the panes of Infragistics.Win.UltraWinDock: control panes (showing one control),
// group panes (splitting or tabbing their child panes) and dock area panes (the areas at the host's
// edges or floating), with the collections, settings and event arguments that go with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>What control panes, group panes and area panes share.</summary>
    public abstract class DockablePaneBase
    {
        private string text;
        private bool maximized;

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

        /// <summary>The area pane, when it floats.</summary>
        public DockablePaneBase ParentFloating
        {
            get
            {
                DockAreaPane area = DockAreaPane;
                return area != null && area.DockedLocation == DockedLocation.Floating ? area : null;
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

        public bool Maximized
        {
            get { return maximized; }
            set
            {
                if (maximized == value)
                {
                    return;
                }
                maximized = value;
                UltraDockManager manager = Manager;
                if (manager != null)
                {
                    manager.OnAfterToggleDockState(this);
                }
            }
        }

        /// <summary>Whether this pane is the shown tab of a tab group.</summary>
        public bool IsSelectedTab
        {
            get
            {
                return Parent != null && Parent.ChildPaneStyle == ChildPaneStyle.TabGroup
                    && Parent.SelectedTabIndex == Parent.Panes.IndexOf(this);
            }
        }

        public void Close()
        {
            if (Parent != null)
            {
                Parent.Panes.Remove(this);
            }
        }

        /// <summary>Closes the pane; with remove true it also leaves its group.</summary>
        public void Close(bool remove)
        {
            DockableControlPane controlPane = this as DockableControlPane;
            if (controlPane != null)
            {
                controlPane.Closed = true;
            }
            if (remove)
            {
                Close();
            }
            else
            {
                Relayout();
            }
        }

        /// <summary>Moves the pane's area to float, or back to its edge.</summary>
        public void Float(bool floating)
        {
            DockAreaPane area = DockAreaPane;
            if (area == null)
            {
                return;
            }
            area.SetFloating(floating);
            UltraDockManager manager = Manager;
            if (manager != null)
            {
                manager.LayoutPanes();
                manager.OnAfterDockChange(this);
            }
        }

        /// <summary>Floats the pane's area at the given screen bounds.</summary>
        public void Float(bool floating, Rectangle bounds)
        {
            DockAreaPane area = DockAreaPane;
            if (area != null)
            {
                area.FloatingLocation = bounds.Location;
                area.Size = bounds.Size;
            }
            Float(floating);
        }

        public void Dock(bool dock)
        {
            Float(!dock);
        }

        public void ResetSettings()
        {
            Settings = new PaneSettings();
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

        internal virtual XElement ToXml()
        {
            XElement element = new XElement(GetType().Name,
                new XAttribute("Text", text ?? string.Empty),
                new XAttribute("Width", Size.Width),
                new XAttribute("Height", Size.Height));
            if (Key != null)
            {
                element.Add(new XAttribute("Key", Key));
            }
            return element;
        }

        internal static DockablePaneBase FromXml(XElement element, Dictionary<string, Control> controls)
        {
            DockablePaneBase pane;
            switch (element.Name.LocalName)
            {
                case "Area":
                    DockAreaPane area = new DockAreaPane((DockedLocation)Enum.Parse(typeof(DockedLocation), (string)element.Attribute("DockedLocation")));
                    area.FloatingLocation = new Point((int)element.Attribute("FloatingX"), (int)element.Attribute("FloatingY"));
                    area.SetFloating((bool)element.Attribute("Floating"));
                    pane = area;
                    break;
                case "DockableGroupPane":
                    pane = new DockableGroupPane();
                    break;
                default:
                    DockableControlPane controlPane = new DockableControlPane();
                    Control control;
                    string name = (string)element.Attribute("Control");
                    if (name != null && controls.TryGetValue(name, out control))
                    {
                        controlPane.Control = control;
                    }
                    pane = controlPane;
                    break;
            }
            pane.Text = (string)element.Attribute("Text");
            pane.Key = (string)element.Attribute("Key");
            pane.Size = new Size((int)element.Attribute("Width"), (int)element.Attribute("Height"));
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
            {
                group.ChildPaneStyle = (ChildPaneStyle)Enum.Parse(typeof(ChildPaneStyle), (string)element.Attribute("ChildPaneStyle"));
                foreach (XElement child in element.Elements())
                {
                    group.Panes.Add(FromXml(child, controls));
                }
                group.SelectedTabIndex = (int?)element.Attribute("SelectedTab") ?? 0;
            }
            return pane;
        }
    }

    public class DockableControlPane : DockablePaneBase, IDisposable
    {
        /// <summary>The size the pane takes on the screen: its view's, else the size set.</summary>
        public Size ActualSize
        {
            get { return Control != null && Control.Parent != null ? Control.Parent.Size : Size; }
        }

        private Control control;
        private DockableWindow window;

        public DockableControlPane()
        {
        }

        public DockableControlPane(Control control)
        {
            Control = control;
        }

        /// <summary>
        /// All five arguments are ignored in this stub, so the pane gets no id and no link to a
        /// parent or floating parent from them; in Infragistics these arguments set the pane's id
        /// and tie it to its parent and floating parent.
        /// </summary>
        public DockableControlPane(Guid id, Guid parentId, int parentIndex, Guid floatingParentId, int floatingParentIndex)
        {
        }

        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                DockableWindow parentWindow = value == null ? null : value.Parent as DockableWindow;
                if (parentWindow != null)
                {
                    window = parentWindow;
                }
                if (window != null)
                {
                    window.Pane = this;
                    window.SetControl(value);
                }
            }
        }

        public DockableWindow DockableWindow
        {
            get { return window; }
        }

        /// <summary>The bounds the control had when it became a pane.</summary>
        public Rectangle OriginalControlBounds { get; set; }

        /// <summary>The element tree of the pane's caption area; the stand-in keeps an empty one.</summary>
        public UIElement Element { get; } = new PaneCaptionUIElement(null);

        /// <summary>Whether the pane shows: it is not closed and its window is visible.</summary>
        public bool IsInView
        {
            get { return !Closed && window != null && window.Visible; }
        }

        internal bool Closed { get; set; }

        public void Show()
        {
            Closed = false;
            Relayout();
            UltraDockManager manager = Manager;
            if (manager != null)
            {
                manager.OnPaneDisplayed(this);
            }
        }

        /// <summary>Brings the pane's window to the front and gives it the focus.</summary>
        public void Activate()
        {
            if (window == null)
            {
                return;
            }
            Form form = window.FindForm();
            if (form != null && form.Visible)
            {
                form.Activate();
            }
            window.Focus();
            UltraDockManager manager = Manager;
            if (manager != null)
            {
                manager.OnPaneActivate(this);
            }
        }

        public void Dispose()
        {
            Close();
            if (window != null)
            {
                window.Dispose();
                window = null;
            }
        }

        protected override void OnTextChanged()
        {
            if (window != null)
            {
                window.Caption = Text;
            }
            DockAreaPane area = ParentFloating as DockAreaPane;
            if (area != null)
            {
                area.ShowFloatingText();
            }
        }

        internal override Control CreateView()
        {
            if (window == null)
            {
                window = new DockableWindow();
                window.Pane = this;
            }
            window.Caption = Text;
            window.SetControl(control);
            window.Visible = !Closed;
            return window;
        }

        internal override XElement ToXml()
        {
            XElement element = base.ToXml();
            if (control != null && !string.IsNullOrEmpty(control.Name))
            {
                element.Add(new XAttribute("Control", control.Name));
            }
            return element;
        }
    }

    public class DockableGroupPane : DockablePaneBase
    {
        private readonly DockablePanesCollection panes;
        private int selectedTabIndex;

        public DockableGroupPane()
        {
            panes = new DockablePanesCollection(this);
        }

        public DockablePanesCollection Panes
        {
            get { return panes; }
        }

        /// <summary>Whether the pane is one of this group's panes, or with recursive of their groups' too.</summary>
        public bool Contains(DockablePaneBase pane, bool recursive)
        {
            foreach (DockablePaneBase child in panes)
            {
                if (child == pane || (recursive && child is DockableGroupPane && ((DockableGroupPane)child).Contains(pane, true)))
                {
                    return true;
                }
            }
            return false;
        }

        public ChildPaneStyle ChildPaneStyle { get; set; }

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                Relayout();
            }
        }

        /// <summary>A panel with the views of the child panes, side by side, stacked or as tabs.</summary>
        internal override Control CreateView()
        {
            Panel panel = new Panel();
            Arrange(panel);
            return panel;
        }

        internal void Arrange(Control container)
        {
            List<Control> views = new List<Control>();
            foreach (DockablePaneBase child in panes)
            {
                views.Add(child.CreateView());
            }
            container.Controls.Clear();
            if (views.Count == 1)
            {
                views[0].Dock = DockStyle.Fill;
                container.Controls.Add(views[0]);
                return;
            }
            if (ChildPaneStyle == ChildPaneStyle.TabGroup || ChildPaneStyle == ChildPaneStyle.SlidingGroup)
            {
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                for (int i = 0; i < views.Count; i++)
                {
                    TabPage page = new TabPage(panes[i].Text);
                    views[i].Dock = DockStyle.Fill;
                    page.Controls.Add(views[i]);
                    tabs.TabPages.Add(page);
                }
                if (selectedTabIndex >= 0 && selectedTabIndex < tabs.TabCount)
                {
                    tabs.SelectedIndex = selectedTabIndex;
                }
                tabs.SelectedIndexChanged += delegate { selectedTabIndex = tabs.SelectedIndex; };
                container.Controls.Add(tabs);
                return;
            }
            // Split styles: each view keeps its pane's size (or an equal share), the last one fills the rest.
            for (int i = views.Count - 1; i >= 0; i--)
            {
                Control view = views[i];
                Size size = panes[i].Size;
                if (i == views.Count - 1)
                {
                    view.Dock = DockStyle.Fill;
                }
                else if (ChildPaneStyle == ChildPaneStyle.HorizontalSplit)
                {
                    view.Dock = DockStyle.Top;
                    view.Height = size.Height > 0 ? size.Height : Math.Max(50, container.Height / views.Count);
                }
                else
                {
                    view.Dock = DockStyle.Left;
                    view.Width = size.Width > 0 ? size.Width : Math.Max(50, container.Width / views.Count);
                }
                container.Controls.Add(view);
            }
        }

        internal override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(new XAttribute("ChildPaneStyle", ChildPaneStyle), new XAttribute("SelectedTab", selectedTabIndex));
            foreach (DockablePaneBase child in panes)
            {
                element.Add(child.ToXml());
            }
            return element;
        }
    }

    public class DockAreaPane : DockableGroupPane
    {
        private UltraDockManager manager;
        private DockedLocation dockedLocation;
        private bool floating;
        private Control container;

        public DockAreaPane(DockedLocation dockedLocation)
        {
            this.dockedLocation = dockedLocation;
            floating = dockedLocation == DockedLocation.Floating;
        }

        /// <summary>
        /// The id is ignored in this stub, whereas Infragistics gives the area pane that id.
        /// </summary>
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

        /// <summary>The edge the area docks to, or Floating.</summary>
        public DockedLocation DockedLocation
        {
            get { return floating ? DockedLocation.Floating : dockedLocation; }
            set
            {
                floating = value == DockedLocation.Floating;
                if (!floating)
                {
                    dockedLocation = value;
                }
                Relayout();
            }
        }

        public Point FloatingLocation { get; set; }

        public bool IsActive
        {
            get { return container != null && container.ContainsFocus; }
        }

        internal void SetFloating(bool value)
        {
            floating = value;
        }

        /// <summary>
        /// The floating window's caption: the text of the one pane the area holds, through the group
        /// panes that hold only it (a window's control pane sits in a group pane), else the area's.
        /// </summary>
        private string FloatingText()
        {
            DockablePaneBase pane = this;
            while (pane is DockableGroupPane && ((DockableGroupPane)pane).Panes.Count == 1)
            {
                pane = ((DockableGroupPane)pane).Panes[0];
            }
            return pane.Text;
        }

        /// <summary>The floating window's caption follows its pane's text.</summary>
        internal void ShowFloatingText()
        {
            Form form = container as Form;
            if (floating && form != null && !form.IsDisposed)
            {
                form.Text = FloatingText();
            }
        }

        /// <summary>Shows the area: a panel at its edge of the host, or a floating tool window.</summary>
        internal void Arrange(Control host, bool showFloating)
        {
            if (floating)
            {
                Form form = container as Form;
                if (form == null || form.IsDisposed)
                {
                    DisposeContainer();
                    form = new Form();
                    form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    form.ShowInTaskbar = false;
                    form.StartPosition = FormStartPosition.Manual;
                    form.Owner = host.FindForm();
                    form.Move += delegate { FloatingLocation = form.Location; };
                    form.Resize += delegate { Size = form.ClientSize; };
                    container = form;
                }
                form.Location = FloatingLocation;
                form.ClientSize = Size.IsEmpty ? new Size(300, 200) : Size;
                form.Text = FloatingText();
                // No close box where the manager shows no close button (022's windows close from
                // their own captions): closed by it, a window came back empty with the next one.
                form.ControlBox = manager == null || manager.ShowCloseButton;
                Arrange(form);
                bool show = showFloating && HasOpenPane(this);
                if (show && !form.Visible && host.FindForm() != null && host.FindForm().Visible)
                {
                    form.Show(host.FindForm());
                }
                else if (!show && form.Visible)
                {
                    form.Hide();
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
            panel.Dock = manager != null && manager.LayoutStyle == DockAreaLayoutStyle.FillContainer ? DockStyle.Fill : ToDockStyle(dockedLocation);
            if (!Size.IsEmpty)
            {
                panel.Size = Size;
            }
            Arrange(panel);
            if (panel.Parent != host)
            {
                host.Controls.Add(panel);
            }
            panel.Visible = Panes.Count > 0;
        }

        /// <summary>Whether a control pane of the group, or of its groups, is open: a window whose panes are all closed shows no more.</summary>
        private static bool HasOpenPane(DockableGroupPane group)
        {
            foreach (DockablePaneBase child in group.Panes)
            {
                DockableControlPane controlPane = child as DockableControlPane;
                if (controlPane != null ? !controlPane.Closed : child is DockableGroupPane && HasOpenPane((DockableGroupPane)child))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A floating area's window, disposed with the windows it holds.</summary>
        internal void DisposeFloatingWindow()
        {
            if (container is Form)
            {
                container.Dispose();
                container = null;
            }
        }

        internal void DisposeContainer()
        {
            if (container != null)
            {
                container.Controls.Clear();
                if (container.Parent != null)
                {
                    container.Parent.Controls.Remove(container);
                }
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

        internal override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Name = "Area";
            element.Add(new XAttribute("DockedLocation", dockedLocation), new XAttribute("Floating", floating),
                new XAttribute("FloatingX", FloatingLocation.X), new XAttribute("FloatingY", FloatingLocation.Y));
            return element;
        }
    }

    /// <summary>The WinForms container a control pane shows its control in.</summary>
    public partial class DockableWindow : ContainerControl
    {
        private Control control;
        private DockableControlPane pane;

        public DockableWindow()
        {
        }

        /// <summary>The pane shown in this window: the one set, else the manager's pane of the control inside.</summary>
        public DockableControlPane Pane
        {
            get
            {
                if (pane == null && Owner != null)
                {
                    foreach (Control child in Controls)
                    {
                        DockableControlPane found = Owner.ControlPanes[child];
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return pane;
            }
            internal set { pane = value; }
        }

        public UltraDockManager Owner { get; set; }

        internal string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        internal void SetControl(Control value)
        {
            if (control == value && (value == null || value.Parent == this))
            {
                return;
            }
            if (control != null && control.Parent == this && control != value)
            {
                Controls.Remove(control);
            }
            control = value;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }
    }

    /// <summary>The area a designer-made floating window is put into.</summary>
    public class WindowDockingArea : ContainerControl
    {
        public UltraDockManager Owner { get; set; }
    }

    public class DockablePanesCollection : IEnumerable<DockablePaneBase>
    {
        private readonly DockableGroupPane owner;
        private readonly List<DockablePaneBase> list = new List<DockablePaneBase>();

        internal DockablePanesCollection(DockableGroupPane owner)
        {
            this.owner = owner;
        }

        /// <summary>The group pane these panes belong to.</summary>
        public DockableGroupPane Group
        {
            get { return owner; }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public DockablePaneBase this[int index]
        {
            get { return list[index]; }
        }

        public int IndexOf(DockablePaneBase pane)
        {
            return list.IndexOf(pane);
        }

        public void Add(DockablePaneBase pane)
        {
            Insert(pane, list.Count);
        }

        public void Insert(DockablePaneBase pane, int index)
        {
            if (pane.Parent != null && pane.Parent != owner)
            {
                pane.Parent.Panes.list.Remove(pane);
            }
            list.Remove(pane);
            pane.Parent = owner;
            list.Insert(Math.Min(index, list.Count), pane);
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

        public IEnumerator<DockablePaneBase> GetEnumerator()
        {
            return ((IEnumerable<DockablePaneBase>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DockAreasCollection : IEnumerable<DockAreaPane>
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

        /// <summary>Adds a new, empty area at the given edge.</summary>
        public DockAreaPane Add(DockedLocation location)
        {
            DockAreaPane area = new DockAreaPane(location);
            Add(area);
            return area;
        }

        /// <summary>Adds an area; an area already added stays once.</summary>
        public void Add(DockAreaPane area)
        {
            if (!list.Contains(area))
            {
                area.SetManager(manager);
                list.Add(area);
                foreach (DockablePaneBase child in area.Panes)
                {
                    RegisterAll(child);
                    // A window made as a designer makes a floating one (its control in a window in a
                    // window docking area) floats: 022 moves a worksheet's floating windows so.
                    DockableControlPane controlPane = child as DockableControlPane;
                    if (controlPane != null && controlPane.Control != null && controlPane.Control.Parent is DockableWindow && controlPane.Control.Parent.Parent is WindowDockingArea)
                    {
                        area.SetFloating(true);
                    }
                }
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

        public void Remove(DockAreaPane area)
        {
            if (list.Remove(area))
            {
                manager.Unregister(area);
                area.DisposeContainer();
                manager.LayoutPanes();
            }
        }

        internal void Clear()
        {
            foreach (DockAreaPane area in list.ToArray())
            {
                Remove(area);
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

        public IEnumerator<DockAreaPane> GetEnumerator()
        {
            return ((IEnumerable<DockAreaPane>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DockableControlPanesCollection : IEnumerable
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

        /// <summary>A copy of the panes.</summary>
        public DockableControlPane[] All
        {
            get { return list.ToArray(); }
        }

        internal void Add(DockableControlPane pane)
        {
            list.Add(pane);
        }

        /// <summary>Takes a pane out of the manager's list (it stays in its group until closed).</summary>
        public void Remove(DockablePaneBase pane)
        {
            list.Remove(pane as DockableControlPane);
        }

        public bool Contains(DockableControlPane pane)
        {
            return list.Contains(pane);
        }

        public DockableControlPaneEnumerator GetEnumerator()
        {
            return new DockableControlPaneEnumerator(list.ToArray());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DockableControlPaneEnumerator : IEnumerator
    {
        private readonly DockableControlPane[] panes;
        private int index = -1;

        internal DockableControlPaneEnumerator(DockableControlPane[] panes)
        {
            this.panes = panes;
        }

        public DockableControlPane Current
        {
            get { return panes[index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return ++index < panes.Length;
        }

        public void Reset()
        {
            index = -1;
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

        public DefaultableBoolean AllowClose { get; set; }

        public DefaultableBoolean AllowMaximize { get; set; }

        public DefaultableBoolean AllowMinimize { get; set; }

        public DefaultableBoolean AllowPin { get; set; }

        public DefaultableBoolean AllowResize { get; set; }

        public DefaultableBoolean ShowCaption { get; set; }

        public UIElementBorderStyle BorderStyleCaption { get; set; }

        public UIElementBorderStyle BorderStylePane { get; set; }

        public PaneDoubleClickAction DoubleClickAction { get; set; }

        public Appearance ActiveCaptionAppearance { get; set; } = new Appearance();

        public Appearance CaptionAppearance { get; set; } = new Appearance();

        public Appearance PaneAppearance { get; set; } = new Appearance();

        public Appearance TabAppearance { get; set; } = new Appearance();

        public Appearance SelectedTabAppearance { get; set; } = new Appearance();

        /// <summary>
        /// Only the DefaultableBoolean settings go back to Default here; the border styles, the
        /// double-click action and the appearances keep their values, whereas Infragistics' Reset
        /// restores every setting of the object to its default.
        /// </summary>
        public void Reset()
        {
            AllowDockAsTab = AllowDockTop = AllowDockBottom = AllowDockLeft = AllowDockRight = DefaultableBoolean.Default;
            AllowFloating = AllowDragging = AllowClose = AllowMaximize = AllowMinimize = AllowPin = AllowResize = DefaultableBoolean.Default;
            ShowCaption = DefaultableBoolean.Default;
        }

        public void ResetActiveCaptionAppearance()
        {
            ActiveCaptionAppearance.Reset();
        }

        /// <summary>
        /// Empty in this stub, so nothing is reset, whereas Infragistics resets the active pane
        /// appearance to its default.
        /// </summary>
        public void ResetActivePaneAppearance()
        {
        }

        /// <summary>
        /// Empty in this stub, so nothing is reset, whereas Infragistics resets the active tab
        /// appearance to its default.
        /// </summary>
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
        public Location CaptionLocation { get; set; }

        public Location TabLocation { get; set; }

        public DefaultableOrientation SlidingGroupOrientation { get; set; }

        public UltraWinTabs.TabStyle TabStyle { get; set; }

        /// <summary>
        /// Empty in this stub, so nothing is reset, whereas Infragistics resets the tab area
        /// appearance to its default.
        /// </summary>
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

    public delegate void PaneDisplayedEventHandler(object sender, PaneDisplayedEventArgs e);

    public class PaneDisplayedEventArgs : EventArgs
    {
        public PaneDisplayedEventArgs(DockableControlPane pane)
        {
            Pane = pane;
        }

        public DockableControlPane Pane { get; private set; }
    }

    public delegate void PaneHiddenEventHandler(object sender, PaneHiddenEventArgs e);

    public class PaneHiddenEventArgs : EventArgs
    {
        public PaneHiddenEventArgs(DockableControlPane pane)
        {
            Pane = pane;
        }

        public DockableControlPane Pane { get; private set; }
    }

    public delegate void ControlPaneEventHandler(object sender, ControlPaneEventArgs e);

    public class ControlPaneEventArgs : EventArgs
    {
        public ControlPaneEventArgs(DockableControlPane pane)
        {
            Pane = pane;
        }

        public DockableControlPane Pane { get; private set; }
    }

    public delegate void CancelablePaneEventHandler(object sender, CancelablePaneEventArgs e);

    public class CancelablePaneEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelablePaneEventArgs(DockablePaneBase pane)
        {
            Pane = pane;
        }

        public DockablePaneBase Pane { get; private set; }
    }

    public delegate void BeforeDockChangeEventHandler(object sender, BeforeDockChangeEventArgs e);

    public class BeforeDockChangeEventArgs : CancelablePaneEventArgs
    {
        public BeforeDockChangeEventArgs(DockablePaneBase pane, DockChangeType changeType, DockableGroupPane parent)
            : base(pane)
        {
            ChangeType = changeType;
            Parent = parent;
        }

        public DockChangeType ChangeType { get; private set; }

        public DockableGroupPane Parent { get; private set; }
    }

    public delegate void PanesEventHandler(object sender, PanesEventArgs e);

    public class PanesEventArgs : EventArgs
    {
        public PanesEventArgs(DockablePaneBase[] panes)
        {
            Panes = panes;
        }

        public DockablePaneBase[] Panes { get; private set; }
    }

    public class AutoHideControl : Control
    {
        public UltraDockManager Owner { get; set; }
    }

    public class UnpinnedTabArea : Control
    {
        public UltraDockManager Owner { get; set; }
    }
}
