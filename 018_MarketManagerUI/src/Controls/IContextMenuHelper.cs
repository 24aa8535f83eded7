/*
 * Lets an implementer fill a context popup menu, given the toolbars creator and a DataObject for
 * context.
 */
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Helper-Interface for creating contextmenus
    /// </summary>
    public interface IContextMenuHelper
    {
        void ProcessContextMenu(ToolbarsCreator toolbarCreator, PopupMenuTool popupMenuTool, DataObject dataObject);
    }
}
