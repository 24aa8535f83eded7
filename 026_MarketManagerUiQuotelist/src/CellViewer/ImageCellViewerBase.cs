using System.Drawing;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Basis der Bild-CellViewer der Quotelist: zeigt statt des Werts ein Bild, wenn ShowImage es erlaubt

    public class ImageCellViewerBase : BaseCellViewer {
        private ImageId imageId;

        public ImageCellViewerBase( PainterBase painter, ImageId imageId )
            : base( painter ) {
            this.imageId = imageId;
        }

        protected virtual bool ShowImage( Cell cell ) {
            return true;
        }

        /// <summary>
        /// Without the image only the background is painted.
        /// </summary>
        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {
            ValuePainter.PaintImage( graphics, ShowImage( cell ) ? imageId : ImageId.None, GetDataQuality( cell ), bounds, GetPainterOptions( cell ) );
            if( paintBorder )
                PaintBorder( cellColumn, graphics, bounds );
        }
    }
}
