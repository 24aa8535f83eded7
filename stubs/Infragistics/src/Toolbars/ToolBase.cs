// Stand-in for Infragistics.Win.UltraWinToolbars.ToolBase and its SharedProps / InstanceProps:
// a tool kept once as root tool in the manager and placed as instances on toolbars and menus.
// The instances share the SharedProps of their root tool; each shown instance is a WinForms
// ToolStripItem that follows those properties.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public abstract class ToolBase
    {
        private readonly string key;
        private SharedProps sharedProps;
        private InstanceProps instanceProps;
        private List<ToolStripItem> items = new List<ToolStripItem>();

        protected ToolBase(string key)
        {
            this.key = key;
            sharedProps = new SharedProps(this);
            instanceProps = new InstanceProps(this);
        }

        public string Key
        {
            get { return key; }
        }

        public SharedProps SharedProps
        {
            get { return sharedProps; }
        }

        public InstanceProps InstanceProps
        {
            get { return instanceProps; }
        }

        public ToolsCollection ParentCollection { get; internal set; }

        public UltraToolbarsManager ToolbarsManager
        {
            get
            {
                object owner = ParentCollection != null ? ParentCollection.Owner : null;
                while (owner != null)
                {
                    if (owner is UltraToolbarsManager)
                    {
                        return (UltraToolbarsManager)owner;
                    }
                    if (owner is UltraToolbar)
                    {
                        return ((UltraToolbar)owner).ToolbarsManager;
                    }
                    ToolBase parentTool = owner as ToolBase;
                    owner = parentTool != null && parentTool.ParentCollection != null ? parentTool.ParentCollection.Owner : null;
                }
                return null;
            }
        }

        internal bool IsRootTool
        {
            get { return sharedProps.RootTool == this; }
        }

        public bool VisibleResolved
        {
            get { return sharedProps.Visible && instanceProps.Visible != DefaultableBoolean.False; }
        }

        public object Tag { get; set; }

        /// <summary>The shared properties as set at design time (the same object as SharedProps).</summary>
        public SharedProps SharedPropsInternal
        {
            get { return sharedProps; }
        }

        /// <summary>The control a tool shows (a container tool's control, a text box tool's edit box).</summary>
        public Control Control { get; set; }

        /// <summary>Whether this tool has the keyboard focus.</summary>
        public bool IsActiveTool
        {
            get
            {
                foreach (ToolStripItem item in items)
                {
                    if (item.Selected || (item is ToolStripControlHost && ((ToolStripControlHost)item).Focused))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The caption shown: the instance's own caption, else the shared one.</summary>
        public string CaptionResolved
        {
            get { return instanceProps.Caption ?? sharedProps.Caption; }
        }

        public int Index
        {
            get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); }
        }

        public bool OwnerIsMenu
        {
            get { return OwningMenu != null; }
        }

        public PopupMenuTool OwningMenu
        {
            get { return ParentCollection != null ? ParentCollection.Owner as PopupMenuTool : null; }
        }

        public bool ShouldDisplayToolTip
        {
            get { return !string.IsNullOrEmpty(sharedProps.ToolTipText); }
        }

        /// <summary>The tool itself (a placeholder tool would name the tool it stands for).</summary>
        public ToolBase UnderlyingTool
        {
            get { return this; }
        }

        /// <summary>Whether the tool has been disposed.</summary>
        public bool Disposed { get; private set; }

        public virtual void Dispose()
        {
            Disposed = true;
            foreach (ToolStripItem item in items.ToArray())
            {
                item.Dispose();
            }
        }

        protected virtual void OnSubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChange)
        {
        }

        /// <summary>Makes an instance of this root tool that shares its SharedProps.</summary>
        internal ToolBase CreateInstance()
        {
            ToolBase instance = (ToolBase)MemberwiseClone();
            instance.items = new List<ToolStripItem>();
            instance.instanceProps = new InstanceProps(instance);
            instance.ParentCollection = null;
            instance.InitializeInstance(this);
            sharedProps.ToolInstances.Add(instance);
            return instance;
        }

        /// <summary>Lets a tool give its instance state of its own (e.g. a tools collection).</summary>
        internal virtual void InitializeInstance(ToolBase rootTool)
        {
        }

        /// <summary>Raises ToolClick of the manager with this tool.</summary>
        protected virtual void OnToolClick()
        {
            UltraToolbarsManager manager = ToolbarsManager ?? (sharedProps.RootTool != null ? sharedProps.RootTool.ToolbarsManager : null);
            if (manager != null)
            {
                manager.OnToolClick(this, null);
            }
        }

        internal UltraToolbarsManager ManagerOfRoot
        {
            get { return ToolbarsManager ?? (sharedProps.RootTool != null ? sharedProps.RootTool.ToolbarsManager : null); }
        }

        /// <summary>Creates the strip item that shows this tool on a toolbar or in a menu.</summary>
        internal ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = CreateStripItem(inMenu);
            item.Tag = this;
            items.Add(item);
            item.Disposed += delegate { items.Remove(item); };
            UpdateItem(item, inMenu);
            return item;
        }

        protected internal virtual ToolStripItem CreateStripItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { OnToolClick(); };
            return item;
        }

        internal void UpdateItems()
        {
            foreach (ToolStripItem item in items.ToArray())
            {
                UpdateItem(item, item is ToolStripMenuItem);
            }
            foreach (ToolBase instance in sharedProps.ToolInstances)
            {
                if (instance != this)
                {
                    foreach (ToolStripItem item in instance.items.ToArray())
                    {
                        instance.UpdateItem(item, item is ToolStripMenuItem);
                    }
                }
            }
        }

        protected internal virtual void UpdateItem(ToolStripItem item, bool inMenu)
        {
            string caption = instanceProps.Caption ?? sharedProps.Caption;
            if (!(item is ToolStripControlHost))
            {
                item.Text = caption;
            }
            item.ToolTipText = sharedProps.ToolTipText;
            item.Enabled = sharedProps.Enabled;
            item.Visible = VisibleResolved;
            // Only an Image object gives a picture here. An image list index or key in
            // Appearance.Image gives no image, whereas Infragistics looks such values up in the
            // manager's image list.
            Image image = sharedProps.AppearancesSmall.Appearance.Image as Image;
            int width = instanceProps.Width > 0 ? instanceProps.Width : sharedProps.Width;
            if (width > 0 && !inMenu)
            {
                item.AutoSize = false;
                item.Width = width;
            }
            ToolStripStatusLabel springLabel = item as ToolStripStatusLabel;
            if (springLabel != null)
            {
                springLabel.Spring = sharedProps.Spring;
            }
            item.Image = image;
            ToolDisplayStyle style = sharedProps.DisplayStyle;
            if (!inMenu && !(item is ToolStripControlHost))
            {
                item.DisplayStyle = style == ToolDisplayStyle.TextOnlyAlways || (image == null && style == ToolDisplayStyle.Default)
                    ? ToolStripItemDisplayStyle.Text
                    : style == ToolDisplayStyle.ImageAndText || style == ToolDisplayStyle.TextOnlyInMenus && inMenu
                        ? ToolStripItemDisplayStyle.ImageAndText
                        : ToolStripItemDisplayStyle.Image;
            }
        }
    }

    public class SharedProps
    {
        private readonly ToolBase rootTool;
        private readonly List<ToolBase> toolInstances = new List<ToolBase>();
        private readonly AppearancesSmall appearancesSmall = new AppearancesSmall();
        private string caption;
        private string toolTipText;
        private bool enabled = true;
        private bool visible = true;
        private ToolDisplayStyle displayStyle;

        internal SharedProps(ToolBase rootTool)
        {
            this.rootTool = rootTool;
            appearancesSmall.Appearance.Changed += delegate { rootTool.UpdateItems(); };
        }

        public ToolBase RootTool
        {
            get { return rootTool; }
        }

        public List<ToolBase> ToolInstances
        {
            get { return toolInstances; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; rootTool.UpdateItems(); }
        }

        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; rootTool.UpdateItems(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; rootTool.UpdateItems(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; rootTool.UpdateItems(); }
        }

        public ToolDisplayStyle DisplayStyle
        {
            get { return displayStyle; }
            set { displayStyle = value; rootTool.UpdateItems(); }
        }

        public AppearancesSmall AppearancesSmall
        {
            get { return appearancesSmall; }
        }

        public bool AllowMultipleInstances { get; set; } = true;

        /// <summary>The width of the tool on a toolbar (0: its own width).</summary>
        public int Width { get; set; }

        /// <summary>Whether the tool takes the rest of its toolbar's width.</summary>
        public bool Spring { get; set; }

        /// <summary>
        /// The title is only stored: the strip items show ToolTipText without it, whereas
        /// Infragistics shows it as the heading of the tool's tip.
        /// </summary>
        public string ToolTipTitle { get; set; }

        /// <summary>Formatted (markup) tool tip text; the stand-in shows it as plain text.</summary>
        public string ToolTipTextFormatted
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }
    }

    public class AppearancesSmall
    {
        private Appearance appearance = new Appearance();

        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value; }
        }

        /// <summary>The appearance of the tool on toolbars (its image there is the toolbar image).</summary>
        public Appearance AppearanceOnToolbar
        {
            // This returns the same object as Appearance, so what is set on it also shows in
            // menus. In Infragistics the toolbar appearance is a separate object.
            get { return appearance; }
        }
    }

    public class InstanceProps
    {
        private readonly ToolBase tool;
        private string caption;
        private DefaultableBoolean visible;

        internal InstanceProps(ToolBase tool)
        {
            this.tool = tool;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; tool.UpdateItems(); }
        }

        public DefaultableBoolean Visible
        {
            get { return visible; }
            set { visible = value; tool.UpdateItems(); }
        }

        public bool IsFirstInGroup { get; set; }

        /// <summary>The width of this instance (0: the shared width).</summary>
        public int Width { get; set; }
    }

    public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, ImageAndText, TextOnlyAlways, TextOnlyInMenus }
}
