/*
 * Image-only viewer built on ImageOrTextCellViewer, with no image id of its own and no overrides.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PdfCellViewer: ImageOrTextCellViewer
    {
        public PdfCellViewer(Painters painter)
            :base(painter, ImageOrTextMode.Image)
        {
        }
    }
}
