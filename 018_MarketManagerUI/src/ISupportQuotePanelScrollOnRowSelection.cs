using System.Drawing;

using Infragistics.Win.UltraWinGrid;

namespace MarketManager.Ui
{
    /// <summary>
    /// This interface provides a event <see cref="UserRowSelectionChanged"/> which is trigged
    /// when the user select or unselect a row. It provides the rectangle of the grids' editable
    /// uielements relative to the grid itself and an other one of those relative to the owning
    /// container. So its easy to auto scroll the grid.
    /// </summary>
    public interface ISupportQuotePanelScrollOnRowSelection
    {
        /// <summary>
        /// Raised on user row selection, dragging and mouse wheel.
        /// </summary>
        event UserRowSelectionChangedHandler UserRowSelectionChanged;
        event UserRowDraggedHandler UserDragged;
        event MarketManager.Ui.GridMouseWheelHandler GridMouseWheel;
    }

    /// <summary>
    /// Gives the row rectangle relative to grid and container plus header and footer heights,
    /// enough to scroll the container.
    /// </summary>
    public delegate void UserRowSelectionChangedHandler(object sender,
        Rectangle rowRectRelativeToGrid,
        Rectangle rowRectRelativeToContainer,
        int headerHeight, int footerHeiht);

    public delegate void UserRowDraggedHandler(object sender, UserDraggedEventArgs eventArgs);
}
