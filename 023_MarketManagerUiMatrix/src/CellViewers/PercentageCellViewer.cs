/*
 * Numeric factor viewer configured with factor 100, a " %" suffix and the two-decimal format
 * "##0.00".
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PercentageCellViewer : NumericFactorCellViewer
    {
        public PercentageCellViewer(Painters painter)
            :base(100.0, " %", "##0.00", painter)
        {
        }

        /// <summary>
        /// Always draws plain text through PaintDefault, using the cell's text, data quality,
        /// margins and options.
        /// </summary>
        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            painter.PaintDefault(graphics, GetCellText(cell), GetDataQuality(cell), rect, this.HorizontalMargin, this.VerticalMargin, this.GetTextOptions(cell), this.GetOptions(cell));
        }
    }
}
