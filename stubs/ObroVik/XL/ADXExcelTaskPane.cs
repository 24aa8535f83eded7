// Stand-in for the Excel task panes of the add-in framework (ObroVik.XL.ADXExcelTaskPane,
// ADXExcelTaskPanesManager, ADXExcelTaskPanesCollectionItem): a pane is a form that the manager creates
// from its class name when ADXLoader connects the module; its RegionState shows or hides it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObroVik.MSO;

namespace ObroVik.XL
{
    public enum ADXRegionState
    {
        Normal = 0,
        Hidden = 1
    }

    [Flags]
    public enum ADXExcelAllowedDropPositions
    {
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    public enum ADXExcelTaskPanePosition
    {
        Right = 0,
        Left = 1,
        Top = 2,
        Bottom = 3
    }

    public class ADXExcelTaskPane : Form
    {
        public ADXRegionState RegionState
        {
            get { return this.Visible ? ADXRegionState.Normal : ADXRegionState.Hidden; }
            set { this.Visible = value == ADXRegionState.Normal; }
        }
    }

    public class ADXExcelTaskPanesCollectionItem : Component
    {
        public ADXExcelTaskPanesCollectionItem(IContainer container)
        {
            container.Add(this);
        }

        public ADXExcelAllowedDropPositions AllowedDropPositions { get; set; }

        public bool AlwaysShowHeader { get; set; }

        public ADXRegionState DefaultRegionState { get; set; }

        public ADXExcelTaskPanePosition Position { get; set; }

        /// <summary>Full name of the ADXExcelTaskPane class, looked up in the owner module's assembly.</summary>
        public string TaskPaneClassName { get; set; }

        public ADXExcelTaskPane TaskPaneInstance { get; internal set; }
    }

    public class ADXExcelTaskPanesManager : Component
    {
        private readonly List<ADXExcelTaskPanesCollectionItem> items = new List<ADXExcelTaskPanesCollectionItem>();

        public ADXExcelTaskPanesManager(IContainer container)
        {
            container.Add(this);
        }

        public List<ADXExcelTaskPanesCollectionItem> Items
        {
            get { return this.items; }
        }

        internal ADXAddinModule Owner { get; private set; }

        public void SetOwner(ADXAddinModule owner)
        {
            this.Owner = owner;
        }

        internal void CreatePanes()
        {
            foreach (ADXExcelTaskPanesCollectionItem item in this.items)
            {
                Type type = this.Owner.GetType().Assembly.GetType(item.TaskPaneClassName, true);
                item.TaskPaneInstance = (ADXExcelTaskPane)Activator.CreateInstance(type);
                item.TaskPaneInstance.RegionState = item.DefaultRegionState;
            }
        }

        internal void DestroyPanes()
        {
            foreach (ADXExcelTaskPanesCollectionItem item in this.items)
            {
                if (item.TaskPaneInstance != null)
                {
                    item.TaskPaneInstance.Dispose();
                    item.TaskPaneInstance = null;
                }
            }
        }
    }
}
