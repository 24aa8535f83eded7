using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// The program's handling of a context menu before it drops down: each tool of the menu is
    /// shown only when the user is permissioned for it.
    /// </summary>
    internal class ContextMenuHelper : IContextMenuHelper
    {
        public void ProcessContextMenu(ToolbarsCreator toolbarCreator, PopupMenuTool popupMenuTool, DataObject dataObject)
        {
            foreach (ToolBase tool in popupMenuTool.Tools)
            {
                toolbarCreator.VisiblePopupMenuItem(popupMenuTool, tool.Key, toolbarCreator.IsToolPermissioned(tool.Key));
            }
        }
    }
}
