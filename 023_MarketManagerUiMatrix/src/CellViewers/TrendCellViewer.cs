/*
 * Draws a trend arrow from a numeric value per cell, and falls back to base text painting when
 * GetTrendValue returns NaN. Subclasses override GetTrendValue to map other data to numbers.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class TrendCellViewer : CellViewer , ISelfPaintedForReport
    {
        public TrendCellViewer(Painters painters)
            : base(painters)
        {
        }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            double value = GetTrendValue(cell);
            if (!double.IsNaN(value))
            {
                painter.PaintTrendArrow(graphics, value, GetDataQuality(cell), rect, GetOptions(cell));
            }
            else
            {
                base.Paint(cell, graphics, painter, rect);
            }
        }

        /// <summary>
        /// By default this is the cell's double value as CellViewer reads it; any NaN it gives
        /// leads to text painting.
        /// </summary>
        protected virtual double GetTrendValue(MatrixCell cell)
        {
            return GetDoubleValue(cell);
        }
    }
}
