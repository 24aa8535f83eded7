using System.Windows.Forms;
using System.Drawing;
using Raldator.Gdi;

namespace MarketManager.Ui
{
    /// <summary>
    /// central interface to layout tooltip cells and tooltip table container. It allows
    /// getting the real size of a tooltip cell if content will not fit into original cell's
    /// size - done by <see cref="GetFittedSize(GdiGraphics)"/>. Tocheck, if a tooltip appears
    /// on a certain area of a cell (like a change bar) there is an <see cref="IToolTipSupported.IsToolTipSupported"/>
    /// for this purpose
    /// </summary>
    public interface ITooltipCell : IToolTipSupported
    {
        /// <summary>
        /// Text depends on the mouse position, since a cell may have special areas.
        /// </summary>
        string GetCellText(Point mouseLocation);

        /// <summary>
        /// Size the content needs, which may exceed Width and Height.
        /// </summary>
        Size GetFittedSize(GdiGraphics graphics);

        int Width { get; }

        int Height { get; }

        Point Location { get; }

        CellToolTip ParentToolTip { get; set; }

        void PaintCell(GdiGraphics graphics, Rectangle rect);
    }

    public interface ITooltipTableContainer
    {
        /// <summary>
        /// Size the container grants the cell.
        /// </summary>
        Size GetFittedSize(ITooltipCell cell);
    }
}
