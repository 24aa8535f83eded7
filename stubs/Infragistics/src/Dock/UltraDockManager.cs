// Stand-in for Infragistics.Win.UltraWinDock: UltraDockManager with its panes. A dock area pane
// is a WinForms Panel docked to an edge of the host control, or, when floating, a tool window
// Form at its floating location; each control pane shows its control inside a DockableWindow (a
// ContainerControl) in its area. Group panes split their child panes or show them as tabs. The
// layout is saved as XML naming each pane's control, and loaded back onto the host's controls of
// those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { Floating, DockedLeft, DockedRight, DockedTop, DockedBottom }

    public enum DockedState { Docked, Floating }

    public enum ChildPaneStyle { VerticalSplit, HorizontalSplit, TabGroup, SlidingGroup }

    public enum DockAreaLayoutStyle { Default, FillContainer }

    public enum DragWindowStyle { Standard, Outline, LayeredWindow }

    public enum PaneDoubleClickAction { Default, None }

    public enum DefaultableOrientation { Default, Horizontal, Vertical }

    public enum Location { Default, Top, Bottom, Left, Right }

    public enum DockChangeType { DockBeforeDockAsTabItem, DockInTab, Float, Dock }

    public class UltraDockManager : UltraComponentControlManagerBase
    {
        private readonly DockAreasCollection dockAreas;
        private readonly DockableControlPanesCollection controlPanes;
        private Control hostControl;
        private int updateCount;
        private bool showFloatingWindows = true;

        public UltraDockManager()
        {
            dockAreas = new DockAreasCollection(this);
            controlPanes = new DockableControlPanesCollection();
        }

        public UltraDockManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public event PaneDisplayedEventHandler PaneDisplayed;

        public event PaneHiddenEventHandler PaneHidden;

        public event ControlPaneEventHandler PaneActivate;

        /// <summary>
        /// BeforeDockChangeStart, BeforeDockChange and AfterSplitterDrag are never raised by this
        /// stub, because nothing here drags panes or splitters, whereas the library raises them
        /// when the user drags a pane or a splitter.
        /// </summary>
        public event CancelablePaneEventHandler BeforeDockChangeStart;

        public event BeforeDockChangeEventHandler BeforeDockChange;

        public event PaneEventHandler AfterDockChange;

        public event PaneEventHandler AfterToggleDockState;

        public event PanesEventHandler AfterSplitterDrag;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The form or control whose edges the panes dock to.</summary>
        public Control HostControl
        {
            get { return hostControl; }
            set
            {
                if (hostControl != null)
                {
                    hostControl.VisibleChanged -= HostVisibleChanged;
                }
                hostControl = value;
                if (hostControl != null)
                {
                    // Floating windows show once the host does.
                    hostControl.VisibleChanged += HostVisibleChanged;
                }
                LayoutPanes();
            }
        }

        public DockAreasCollection DockAreas
        {
            get { return dockAreas; }
        }

        /// <summary>Every control pane of every area.</summary>
        public DockableControlPanesCollection ControlPanes
        {
            get { return controlPanes; }
        }

        public PaneSettings DefaultPaneSettings { get; set; } = new PaneSettings();

        public GroupSettings DefaultGroupSettings { get; set; } = new GroupSettings();

        public bool ShowToolTips { get; set; } = true;

        public Color DragWindowColor { get; set; }

        public DragWindowStyle DragWindowStyle { get; set; }

        public double DragWindowOpacity { get; set; } = 1;

        public AlphaBlendMode AlphaBlendMode { get; set; }

        public bool AnimationEnabled { get; set; }

        public int AutoHideDelay { get; set; }

        public DockAreaLayoutStyle LayoutStyle { get; set; }

        public bool ShowCloseButton { get; set; } = true;

        public bool ShowDisabledButtons { get; set; }

        public bool ShowPinButton { get; set; }

        public bool ShowMaximizeButton { get; set; }

        public bool ShowMinimizeButton { get; set; }

        public DefaultableBoolean ShowUnpinnedTabAreas { get; set; }

        public bool UseDefaultContextMenus { get; set; }

        public bool AllowDrop { get; set; }

        /// <summary>Whether the floating areas show their windows.</summary>
        public bool ShowFloatingWindows
        {
            get { return showFloatingWindows; }
            set
            {
                showFloatingWindows = value;
                LayoutPanes();
            }
        }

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

        public override void BeginInit()
        {
            BeginUpdate();
        }

        public override void EndInit()
        {
            EndUpdate();
        }

        public void SuspendLayout()
        {
            BeginUpdate();
        }

        public void ResumeLayout()
        {
            EndUpdate();
        }

        /// <summary>Shows every pane again, including closed ones still in their groups.</summary>
        public void ShowAll()
        {
            foreach (DockableControlPane pane in controlPanes)
            {
                pane.Closed = false;
            }
            LayoutPanes();
        }

        /// <summary>
        /// The floating areas' windows go with the manager, with the windows in them (they are forms
        /// of their own, which Mono's Form.Dispose leaves when it disposes their owner).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (DockAreaPane area in dockAreas)
                {
                    area.DisposeFloatingWindow();
                }
            }
            base.Dispose(disposing);
        }

        private void HostVisibleChanged(object sender, EventArgs e)
        {
            if (hostControl.Visible)
            {
                LayoutPanes();
            }
        }

        #region events

        internal void OnPaneDisplayed(DockableControlPane pane)
        {
            if (PaneDisplayed != null)
            {
                PaneDisplayed(this, new PaneDisplayedEventArgs(pane));
            }
        }

        /// <summary>Raised for each control pane that goes out of view with the given pane.</summary>
        internal void OnPaneHidden(DockablePaneBase pane)
        {
            DockableControlPane controlPane = pane as DockableControlPane;
            if (controlPane != null && PaneHidden != null)
            {
                PaneHidden(this, new PaneHiddenEventArgs(controlPane));
            }
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
            {
                foreach (DockablePaneBase child in group.Panes)
                {
                    OnPaneHidden(child);
                }
            }
        }

        internal void OnPaneActivate(DockableControlPane pane)
        {
            if (PaneActivate != null)
            {
                PaneActivate(this, new ControlPaneEventArgs(pane));
            }
        }

        internal void OnAfterDockChange(DockablePaneBase pane)
        {
            if (AfterDockChange != null)
            {
                AfterDockChange(this, new PaneEventArgs(pane));
            }
        }

        internal void OnAfterToggleDockState(DockablePaneBase pane)
        {
            if (AfterToggleDockState != null)
            {
                AfterToggleDockState(this, new PaneEventArgs(pane));
            }
        }

        #endregion

        #region layout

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
                area.Arrange(hostControl, showFloatingWindows);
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

        #endregion

        #region saving

        /// <summary>Writes the layout of the areas and panes as XML.</summary>
        public void SaveAsXML(Stream stream)
        {
            XElement root = new XElement("DockLayout");
            foreach (DockAreaPane area in dockAreas)
            {
                root.Add(area.ToXml());
            }
            using (StreamWriter writer = new StreamWriter(new NonClosingStream(stream)))
            {
                writer.Write(new XDocument(root).ToString());
            }
        }

        public void SaveAsXML(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                SaveAsXML(stream);
            }
        }

        /// <summary>Replaces the areas with those of a saved layout; each control pane takes the host's control of its saved name.</summary>
        public void LoadFromXML(Stream stream)
        {
            XDocument document = XDocument.Load(stream);
            Dictionary<string, Control> controls = new Dictionary<string, Control>();
            if (hostControl != null)
            {
                CollectControls(hostControl, controls);
            }
            BeginUpdate();
            try
            {
                dockAreas.Clear();
                foreach (XElement areaElement in document.Root.Elements("Area"))
                {
                    dockAreas.Add((DockAreaPane)DockablePaneBase.FromXml(areaElement, controls));
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        public void LoadFromXML(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                LoadFromXML(stream);
            }
        }

        private static void CollectControls(Control parent, Dictionary<string, Control> controls)
        {
            foreach (Control child in parent.Controls)
            {
                if (!string.IsNullOrEmpty(child.Name) && !controls.ContainsKey(child.Name))
                {
                    controls.Add(child.Name, child);
                }
                CollectControls(child, controls);
            }
        }

        /// <summary>Keeps the caller's stream open when the writer is closed.</summary>
        private sealed class NonClosingStream : Stream
        {
            private readonly Stream inner;

            public NonClosingStream(Stream inner)
            {
                this.inner = inner;
            }

            public override bool CanRead { get { return false; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { return inner.Length; } }
            public override long Position { get { return inner.Position; } set { inner.Position = value; } }
            public override void Flush() { inner.Flush(); }
            public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }
            protected override void Dispose(bool disposing) { inner.Flush(); }
        }

        #endregion
    }
}
