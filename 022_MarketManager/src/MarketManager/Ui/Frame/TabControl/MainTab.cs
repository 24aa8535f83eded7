using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Frame.TabControl
{
    /// <summary>
    /// The main window's tabs, one a worksheet: a double click beside the tabs asks for a new
    /// worksheet (AddTabRequested); a DataObject of the program dropped on the tabs is handed on
    /// with the tab it fell on (OnTabDrop); the events around reading a workspace's tabs; the size
    /// of the tab headers.
    /// </summary>
    public class MainTab : UltraTabControl
    {
        public event EventHandler Deserialization;
        public event EventHandler Deserialized;
        public event EventHandler AddTabRequested;
        public event EventHandler<TabDropEventArgs> OnTabDrop;

        public MainTab()
        {
            this.AllowDrop = true;
            this.TabSize = new Size(0, 22);
        }

        public Size TabSize { get; set; }

        /// <summary>
        /// The next visible tab, after the last one the first.
        /// </summary>
        public void SelectNextTab()
        {
            UltraTab selected = this.SelectedTab;
            if (!this.PerformAction(UltraTabControlAction.SelectNextVisibleTab) || this.SelectedTab == selected)
            {
                this.PerformAction(UltraTabControlAction.SelectFirstTab);
            }
        }

        public void OnDeserialization()
        {
            if (this.Deserialization != null)
            {
                this.Deserialization(this, EventArgs.Empty);
            }
        }

        public void OnDeserialized()
        {
            if (this.Deserialized != null)
            {
                this.Deserialized(this, EventArgs.Empty);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (this.AddTabRequested != null)
            {
                this.AddTabRequested(this, EventArgs.Empty);
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            MarketManager.Ui.DataObject dataObject = drgevent.Data.GetData(typeof(MarketManager.Ui.DataObject)) as MarketManager.Ui.DataObject;
            if (dataObject != null && this.OnTabDrop != null)
            {
                this.OnTabDrop(this, new TabDropEventArgs(this.SelectedTab, dataObject));
            }
        }
    }
}
