/*
 * Draws an SRRI scale of MaxCount elements through PaintSRRI from the cell's integer value, and
 * falls back to text for anything else.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;
using System.Drawing;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class SrriCellViewer : PaintElementCellViewer
    {
        /// <summary>
        /// Defaults to 7 elements at least 14 pixels wide, so the drawn area is at least 98 pixels
        /// plus both margins.
        /// </summary>
        public SrriCellViewer(Painters painter)
            : this(painter, 7, 14)
        {
        }

        public SrriCellViewer(Painters painter, int maxSrriElements, int minElementWidth)
            : base(painter, maxSrriElements, minElementWidth)
        {
        }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            int srriValue;
            // Values below 1, nulls and parse failures fall back to base text painting.
            if (TryParseInt(cell, out srriValue) && srriValue >= 1)
            {
                painter.PaintSRRI(graphics, MaxCount, srriValue, GetCorrectRectangle((global::System.Drawing.Rectangle)rect),
                    4, 0, GetOptions(cell));
            }
            else
            {
                base.Paint(cell, graphics, painter, rect);
            }
        }
    }
}
