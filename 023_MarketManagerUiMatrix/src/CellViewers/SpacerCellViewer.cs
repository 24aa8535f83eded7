/*
 * Paints a spacer cell as a fill in the default colour and draws no text.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class SpacerCellViewer : CellViewer
    {
        public SpacerCellViewer(Painters painters) : base(painters) { }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            // Fills the cell's RelativeRectangle, not the rect passed in.
            painter.FillRectangle(graphics, cell.RelativeRectangle, PainterColors.Default);
        }
    }
}
