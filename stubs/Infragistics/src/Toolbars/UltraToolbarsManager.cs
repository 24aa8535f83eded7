// Stand-in for Infragistics.Win.UltraWinToolbars.UltraToolbarsManager: keeps the root tools and
// the toolbars of a form and shows them as real WinForms strips: a toolbar becomes a ToolStrip
// (the main menu bar a MenuStrip) docked in the form, its tools become strip items, popup menu
// tools become drop-downs and context menus. Clicking a tool raises ToolClick with that tool.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class UltraToolbarsManager : UltraComponentControlManagerBase
    {
        private readonly RootToolsCollection tools;
        private readonly ToolbarsCollection toolbars;
        private readonly Dictionary<UltraToolbar, ToolStrip> strips = new Dictionary<UltraToolbar, ToolStrip>();
        private Control dockWithinContainer;
        private bool rebuildPending;

        public UltraToolbarsManager()
        {
            tools = new RootToolsCollection(this);
            toolbars = new ToolbarsCollection(this);
        }

        public UltraToolbarsManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public event ToolClickEventHandler ToolClick;

        public event ToolEventHandler ToolValueChanged;

        public event BeforeToolDropdownEventHandler BeforeToolDropdown;

        public event ToolDropdownEventHandler AfterToolCloseup;

        public event ToolKeyEventHandler ToolKeyDown;

        public event ToolEditErrorEventHandler ToolEditError;

        public ToolbarSettings ToolbarSettings { get; set; } = new ToolbarSettings();

        public MenuSettings MenuSettings { get; set; } = new MenuSettings();

        public Appearance DockAreaAppearance { get; set; } = new Appearance();

        public System.Drawing.Size ImageSizeLarge { get; set; }

        public System.Drawing.Size ImageSizeSmall { get; set; }

        public System.Drawing.Color ImageTransparentColor { get; set; }

        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }

        public DefaultableBoolean ShowMenuShadows { get; set; }

        public ToolbarStyle Style { get; set; }

        public ToolTipDisplayStyle ToolTipDisplayStyle { get; set; }

        public bool UseLargeImagesOnMenu { get; set; }

        public int DesignerFlags { get; set; }

        public Type DockWithinContainerBaseType { get; set; }

        public int ShowFullMenusDelay { get; set; }

        public bool ShowToolTips { get; set; } = true;

        public AlphaBlendMode AlphaBlendMode { get; set; }

        public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }

        public bool ShowShortcutsInToolTips { get; set; }

        public bool LockToolbars { get; set; }

        public bool ShowQuickCustomizeButton { get; set; }

        /// <summary>Raised before the list of toolbars drops down (the stand-in shows no such list).</summary>
        public event BeforeToolbarListDropdownEventHandler BeforeToolbarListDropdown;

        public bool UseLargeImagesOnToolbar { get; set; }

        public RootToolsCollection Tools
        {
            get { return tools; }
        }

        public ToolbarsCollection Toolbars
        {
            get { return toolbars; }
        }

        /// <summary>The form or container control whose edges the toolbars are docked to.</summary>
        public Control DockWithinContainer
        {
            get { return dockWithinContainer; }
            set
            {
                dockWithinContainer = value;
                RequestRebuild();
            }
        }

        #region raising events

        internal void OnToolClick(ToolBase tool, ListToolItem listToolItem)
        {
            if (ToolClick != null)
            {
                ToolClick(this, new ToolClickEventArgs(tool, listToolItem));
            }
        }

        internal void OnToolValueChanged(ToolBase tool)
        {
            if (ToolValueChanged != null)
            {
                ToolValueChanged(this, new ToolEventArgs(tool));
            }
        }

        internal bool OnBeforeToolDropdown(ToolBase tool, Control sourceControl)
        {
            if (BeforeToolDropdown == null)
            {
                return true;
            }
            BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs(tool, sourceControl);
            BeforeToolDropdown(this, e);
            return !e.Cancel;
        }

        internal void OnAfterToolCloseup(ToolBase tool)
        {
            if (AfterToolCloseup != null)
            {
                AfterToolCloseup(this, new ToolDropdownEventArgs(tool));
            }
        }

        internal void OnToolKeyDown(ToolBase tool, KeyEventArgs keyEventArgs)
        {
            if (ToolKeyDown != null)
            {
                ToolKeyDown(this, new ToolKeyEventArgs(tool, keyEventArgs));
            }
        }

        internal bool OnToolEditError(ToolBase tool, Exception exception)
        {
            if (ToolEditError == null)
            {
                return true;
            }
            ToolEditErrorEventArgs e = new ToolEditErrorEventArgs(tool, exception);
            ToolEditError(this, e);
            return e.RestoreOriginalValue;
        }

        #endregion

        #region popup menus

        public void ShowPopup(string key)
        {
            ShowPopup(key, Cursor.Position);
        }

        public void ShowPopup(string key, Point location)
        {
            ShowPopup(key, null, location);
        }

        private ContextMenuStrip shownPopup;

        /// <summary>Opens the popup menu tool of the given key as a context menu at a screen point.</summary>
        public void ShowPopup(string key, Control control, Point location)
        {
            PopupMenuTool popup = tools[key] as PopupMenuTool;
            if (popup == null)
            {
                throw new ArgumentException("No popup menu tool with key " + key, "key");
            }
            // One popup menu at a time: the one shown before closes (a quote list's grid and its
            // panel both ask for their menu at a right click on a column's header).
            if (shownPopup != null && shownPopup.Visible)
            {
                shownPopup.Close();
            }
            if (!OnBeforeToolDropdown(popup, control))
            {
                return;
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            shownPopup = menu;
            popup.FillDropDown(menu.Items);
            menu.Closed += delegate
            {
                OnAfterToolCloseup(popup);
                menu.BeginInvoke(new MethodInvoker(menu.Dispose));
            };
            menu.Show(location);
        }

        #endregion

        #region strips

        private int updateCount;

        /// <summary>Holds the strips back until EndUpdate.</summary>
        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                RequestRebuild();
            }
        }

        /// <summary>Rebuilds the strips once the current batch of changes is done.</summary>
        internal void RequestRebuild()
        {
            if (dockWithinContainer == null || rebuildPending || updateCount > 0)
            {
                return;
            }
            if (!dockWithinContainer.IsHandleCreated)
            {
                rebuildPending = true;
                dockWithinContainer.HandleCreated += ContainerHandleCreated;
                return;
            }
            rebuildPending = true;
            dockWithinContainer.BeginInvoke(new MethodInvoker(Rebuild));
        }

        private void ContainerHandleCreated(object sender, EventArgs e)
        {
            ((Control)sender).HandleCreated -= ContainerHandleCreated;
            Rebuild();
        }

        /// <summary>Builds one strip per visible toolbar, in the dock area of its position.</summary>
        internal void Rebuild()
        {
            rebuildPending = false;
            if (dockWithinContainer == null || dockWithinContainer.IsDisposed)
            {
                return;
            }
            dockWithinContainer.SuspendLayout();
            foreach (ToolStrip strip in strips.Values)
            {
                if (strip.Parent != null)
                {
                    strip.Parent.Controls.Remove(strip);
                }
                strip.Dispose();
            }
            strips.Clear();
            for (int i = toolbars.Count - 1; i >= 0; i--)
            {
                UltraToolbar toolbar = toolbars[i];
                ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                strip.Name = toolbar.Key;
                strip.Text = toolbar.Text;
                strip.Visible = toolbar.Visible;
                strip.Dock = ToDockStyle(toolbar.DockedPosition);
                // The grip is always hidden and each strip is docked in place, so the user cannot
                // move, float or customize a toolbar here, whatever GrabHandleStyle, LockToolbars
                // or the AllowFloating and AllowDock settings hold; Infragistics toolbars show a
                // grab handle unless those settings turn it off.
                strip.GripStyle = ToolStripGripStyle.Hidden;
                toolbar.FillItems(strip.Items);
                Control host = FindDockArea(toolbar.DockedPosition) ?? dockWithinContainer;
                host.Controls.Add(strip);
                strips[toolbar] = strip;
            }
            dockWithinContainer.ResumeLayout(true);
        }

        private Control FindDockArea(DockedPosition position)
        {
            foreach (Control control in dockWithinContainer.Controls)
            {
                UltraToolbarsDockArea area = control as UltraToolbarsDockArea;
                if (area != null && area.ToolbarsManager == this && area.DockedPosition == position)
                {
                    return area;
                }
            }
            return null;
        }

        internal static DockStyle ToDockStyle(DockedPosition position)
        {
            switch (position)
            {
                case DockedPosition.Bottom: return DockStyle.Bottom;
                case DockedPosition.Left: return DockStyle.Left;
                case DockedPosition.Right: return DockStyle.Right;
                default: return DockStyle.Top;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ToolStrip strip in strips.Values)
                {
                    strip.Dispose();
                }
                strips.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The area at one edge of the form that holds the docked toolbars; it is as high (or wide) as they are.</summary>
    public class UltraToolbarsDockArea : UltraControlBase
    {
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int extent = 0;
            foreach (Control control in Controls)
            {
                if (control.Visible)
                {
                    extent += DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right ? control.Width : control.Height;
                }
            }
            if (DockedPosition == DockedPosition.Left || DockedPosition == DockedPosition.Right)
            {
                Width = extent;
            }
            else
            {
                Height = extent;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            PerformLayout();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            PerformLayout();
        }

        public UltraToolbarsManager ToolbarsManager { get; set; }

        private DockedPosition dockedPosition;

        /// <summary>The edge of its container the area docks to (the designers give it no Dock of its own).</summary>
        public DockedPosition DockedPosition
        {
            get { return dockedPosition; }
            set { dockedPosition = value; Dock = UltraToolbarsManager.ToDockStyle(value); }
        }

        public AlphaBlendMode AlphaBlendMode { get; set; }
    }

    public enum DockedPosition { Top, Bottom, Left, Right }

    public enum RuntimeCustomizationOptions { None }

    public enum ToolbarStyle { Office2003 }

    public enum GrabHandleStyle { None }

    public enum PopupStyle { Toolbar }

    /// <summary>Settings of the toolbars of a manager, or of one toolbar.</summary>
    public class ToolbarSettings
    {
        public int ToolSpacing { get; set; }

        public DefaultableBoolean AllowCustomize { get; set; }

        public DefaultableBoolean AllowHiding { get; set; }

        public DefaultableBoolean AllowFloating { get; set; }

        public DefaultableBoolean AllowDockTop { get; set; }

        public DefaultableBoolean AllowDockBottom { get; set; }

        public DefaultableBoolean AllowDockLeft { get; set; }

        public DefaultableBoolean AllowDockRight { get; set; }

        public GrabHandleStyle GrabHandleStyle { get; set; }

        public DefaultableBoolean FillEntireRow { get; set; }

        public TextPlacement CaptionPlacement { get; set; }

        public ToolDisplayStyle ToolDisplayStyle { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ToolAppearance { get; set; } = new Appearance();

        public Appearance HotTrackAppearance { get; set; } = new Appearance();

        public Appearance PressedAppearance { get; set; } = new Appearance();
    }

    /// <summary>Settings of the menus of a manager.</summary>
    public class MenuSettings
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ToolAppearance { get; set; } = new Appearance();

        public Appearance HotTrackAppearance { get; set; } = new Appearance();

        public Appearance PressedAppearance { get; set; } = new Appearance();

        public Appearance IconAreaAppearance { get; set; } = new Appearance();

        public PopupStyle PopupStyle { get; set; }
    }
}
