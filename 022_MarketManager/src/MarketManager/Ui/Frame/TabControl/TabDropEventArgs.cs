using System;

using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Frame.TabControl
{
    /// <summary>
    /// A DataObject dropped on a tab of the main window.
    /// </summary>
    public class TabDropEventArgs : EventArgs
    {
        public TabDropEventArgs(UltraTab tab, MarketManager.Ui.DataObject dataObject)
        {
            this.Tab = tab;
            this.DataObject = dataObject;
        }

        public UltraTab Tab { get; private set; }

        public MarketManager.Ui.DataObject DataObject { get; private set; }
    }
}
