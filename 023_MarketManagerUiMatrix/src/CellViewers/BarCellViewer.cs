using System;

using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Draws a cell's number as a bar whose length is its share of the larger absolute bound of
    /// the column (Column.Min, Column.Max), with the text over it; the bar takes the colour of the
    /// field's change and starts at the side that the BarCellViewerType names.
    /// </summary>
    public class BarCellViewer : CellViewer
    {
        private BarCellViewerType barCellViewerType;
        private int minPixel;

        /// <param name="type">the side the bar starts at</param>
        /// <param name="minPixel">the least width of a bar for a nonzero value</param>
        public BarCellViewer(Painters painters, BarCellViewerType type, int minPixel)
            : base(painters)
        {
            this.barCellViewerType = type;
            this.minPixel = minPixel;
        }

        public BarCellViewerType BarCellViewerType
        {
            get { return barCellViewerType; }
        }

        public int MinPixel
        {
            get { return minPixel; }
        }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            ValueCell valueCell = cell as ValueCell;
            double value = GetCellDoubleValue(cell);
            if (valueCell == null || double.IsNaN(value))
            {
                painter.PaintDefault(graphics, GetCellText(cell), GetDataQuality(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                return;
            }
            double barRelationVal = Math.Max(Math.Abs(valueCell.Column.Max), Math.Abs(valueCell.Column.Min));
            painter.PaintBars(graphics, value, barRelationVal, GetCellFormat(cell), MinPixel,
                GetFieldChange(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), HorizontalMargin, GetOptions(cell));
        }

        /// <summary>
        /// The bar starts where the text is aligned: left, right or centred by the type; Unknown
        /// keeps the viewer's own alignment.
        /// </summary>
        public override TextOptions GetTextOptions(MatrixCell cell)
        {
            TextOptions options = base.GetTextOptions(cell);
            switch (barCellViewerType)
            {
                case BarCellViewerType.Left:
                    return new TextOptions(TextAlignment.NearCenter, options.SingleLine, options.EndEllipsis);
                case BarCellViewerType.Right:
                    return new TextOptions(TextAlignment.FarCenter, options.SingleLine, options.EndEllipsis);
                case BarCellViewerType.Center:
                    return new TextOptions(TextAlignment.CenterCenter, options.SingleLine, options.EndEllipsis);
            }
            return options;
        }

        /// <summary>
        /// The number the bar shows: the cell's field or double value, NaN when it has none.
        /// </summary>
        protected virtual double GetCellDoubleValue(MatrixCell cell)
        {
            return GetDoubleValue(cell);
        }

        /// <summary>
        /// The number whose change colours the bar; NaN when the cell has none.
        /// </summary>
        protected virtual double GetValueForFieldChange(MatrixCell cell)
        {
            return GetDoubleValue(cell);
        }

        public override object Clone()
        {
            BarCellViewer barCellViewer = new BarCellViewer(PainterCollection, barCellViewerType, minPixel);
            SetProperties(barCellViewer);
            return barCellViewer;
        }
    }
}
