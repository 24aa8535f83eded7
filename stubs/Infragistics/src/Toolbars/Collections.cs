// Stand-in for the collections of Infragistics.Win.UltraWinToolbars: ToolsCollection (the tools
// of a toolbar or menu, instances of root tools), RootToolsCollection (the manager's root tools),
// UltraToolbar and ToolbarsCollection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolsCollection : IEnumerable<ToolBase>
    {
        private readonly object owner;
        protected readonly List<ToolBase> list = new List<ToolBase>();

        internal ToolsCollection(object owner)
        {
            this.owner = owner;
        }

        public object Owner
        {
            get { return owner; }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public ToolBase this[int index]
        {
            get { return list[index]; }
        }

        public ToolBase this[string key]
        {
            get
            {
                ToolBase tool = Find(key);
                if (tool == null)
                {
                    throw new KeyNotFoundException("Key not found: " + key);
                }
                return tool;
            }
        }

        public bool Exists(string key)
        {
            return Find(key) != null;
        }

        public int IndexOf(ToolBase tool)
        {
            return list.IndexOf(tool);
        }

        /// <summary>The index of the tool with the key, or -1.</summary>
        public int IndexOf(string key)
        {
            return list.FindIndex(t => t.Key == key);
        }

        private ToolBase Find(string key)
        {
            foreach (ToolBase tool in list)
            {
                if (tool.Key == key)
                {
                    return tool;
                }
            }
            return null;
        }

        /// <summary>Adds an instance of the manager's root tool of that key.</summary>
        public ToolBase AddTool(string key)
        {
            return InsertTool(list.Count, key);
        }

        public ToolBase InsertTool(int index, string key)
        {
            UltraToolbarsManager manager = Manager;
            if (manager == null || !manager.Tools.Exists(key))
            {
                throw new ArgumentException("No root tool with key " + key, "key");
            }
            ToolBase instance = manager.Tools[key].CreateInstance();
            instance.ParentCollection = this;
            list.Insert(index, instance);
            Changed();
            return instance;
        }

        /// <summary>
        /// Adds tools made at design time: each stands for an instance of the manager's root tool
        /// of its key, which it becomes once that root tool exists.
        /// </summary>
        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase tool in tools)
            {
                tool.ParentCollection = this;
                list.Add(tool);
            }
            Changed();
        }

        /// <summary>Replaces design-time tools by instances of the root tools of their keys.</summary>
        internal void ResolveDesignTimeTools()
        {
            UltraToolbarsManager manager = Manager;
            if (manager == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ToolBase tool = list[i];
                if (tool.IsRootTool && manager.Tools.Exists(tool.Key) && manager.Tools[tool.Key] != tool)
                {
                    ToolBase instance = manager.Tools[tool.Key].CreateInstance();
                    instance.ParentCollection = this;
                    // Only the group-start flag passes from the design-time tool to the new
                    // instance, and its other instance settings are dropped; in the library, an
                    // instance keeps the InstanceProps that designer code set on it.
                    instance.InstanceProps.IsFirstInGroup = tool.InstanceProps.IsFirstInGroup;
                    list[i] = instance;
                }
            }
        }

        public void Remove(ToolBase tool)
        {
            list.Remove(tool);
            Changed();
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            Changed();
        }

        public void Clear()
        {
            list.Clear();
            Changed();
        }

        internal UltraToolbarsManager Manager
        {
            get
            {
                if (owner is UltraToolbarsManager)
                {
                    return (UltraToolbarsManager)owner;
                }
                if (owner is UltraToolbar)
                {
                    return ((UltraToolbar)owner).ToolbarsManager;
                }
                ToolBase tool = owner as ToolBase;
                return tool != null ? tool.ManagerOfRoot : null;
            }
        }

        protected void Changed()
        {
            UltraToolbarsManager manager = Manager;
            if (manager != null && !(owner is PopupMenuTool))
            {
                manager.RequestRebuild();
            }
        }

        public IEnumerator<ToolBase> GetEnumerator()
        {
            return ((IEnumerable<ToolBase>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RootToolsCollection : ToolsCollection
    {
        internal RootToolsCollection(UltraToolbarsManager manager)
            : base(manager)
        {
        }

        public void Add(ToolBase tool)
        {
            if (Exists(tool.Key))
            {
                throw new ArgumentException("A tool with key " + tool.Key + " exists already.", "tool");
            }
            tool.ParentCollection = this;
            list.Add(tool);
        }

        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase tool in tools)
            {
                Add(tool);
            }
        }
    }

    public class UltraToolbar
    {
        private readonly string key;
        private readonly ToolsCollection tools;
        private bool visible = true;

        public UltraToolbar(string key)
        {
            this.key = key;
            tools = new ToolsCollection(this);
        }

        public string Key
        {
            get { return key; }
        }

        public string Text { get; set; }

        public ToolsCollection Tools
        {
            get { return tools; }
        }

        /// <summary>The tools placed on this toolbar at design time (the same collection as Tools).</summary>
        public ToolsCollection NonInheritedTools
        {
            get { return tools; }
        }

        public UltraToolbarsManager ToolbarsManager { get; internal set; }

        public bool IsMainMenuBar { get; set; }

        public DockedPosition DockedPosition { get; set; }

        public int DockedRow { get; set; }

        public int DockedColumn { get; set; }

        public System.Drawing.Point FloatingLocation { get; set; }

        public System.Drawing.Size FloatingSize { get; set; }

        public bool ShowInToolbarList { get; set; } = true;

        public ToolbarSettings Settings { get; set; } = new ToolbarSettings();

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (ToolbarsManager != null)
                {
                    ToolbarsManager.RequestRebuild();
                }
            }
        }

        /// <summary>
        /// The toolbar becomes Windows Forms ToolStrip items here, unlike the library, which draws
        /// its own toolbars. Design-time tools are first swapped for instances of their root tools.
        /// A separator goes before each tool marked first in its group, except when it would start
        /// the item list.
        /// </summary>
        internal void FillItems(ToolStripItemCollection items)
        {
            tools.ResolveDesignTimeTools();
            foreach (ToolBase tool in tools)
            {
                if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }
                items.Add(tool.CreateItem(IsMainMenuBar));
            }
        }
    }

    public class ToolbarsCollection : IEnumerable
    {
        private readonly UltraToolbarsManager manager;
        private readonly List<UltraToolbar> list = new List<UltraToolbar>();

        internal ToolbarsCollection(UltraToolbarsManager manager)
        {
            this.manager = manager;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraToolbar this[int index]
        {
            get { return list[index]; }
        }

        public UltraToolbar this[string key]
        {
            get { return list.Find(t => t.Key == key); }
        }

        public bool Exists(string key)
        {
            return list.Exists(t => t.Key == key);
        }

        public UltraToolbar AddToolbar(string key)
        {
            UltraToolbar toolbar = new UltraToolbar(key);
            Add(toolbar);
            return toolbar;
        }

        public void Add(UltraToolbar toolbar)
        {
            toolbar.ToolbarsManager = manager;
            list.Add(toolbar);
            manager.RequestRebuild();
        }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (UltraToolbar toolbar in toolbars)
            {
                Add(toolbar);
            }
        }

        public void Remove(UltraToolbar toolbar)
        {
            list.Remove(toolbar);
            manager.RequestRebuild();
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }
}
