/*
 * Draws a rating as up to maxNumberOfStars stars, passing showInactive through, when the cell
 * holds a non-negative whole number; otherwise it draws plain text.
 */
using System;
using System.Linq;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class StarCellViewer : CellViewer
    {
        private int maxNumberOfStars;
        private bool showInactive;

        /// <summary>
        /// Height the stars are centred in; in taller rows the surplus is split into vertical
        /// margin.
        /// </summary>
        private const int maxRowHeightWithoutVertMargin = 14;

        public StarCellViewer(Painters painters, int maxNumberOfStars, bool showInactive)
            : base(painters)
        {
            this.maxNumberOfStars = maxNumberOfStars;
            this.showInactive = showInactive;
        }

        protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
        {
            // -1 marks that there is no usable count. A negative int, a non-integer or invalid
            // NumericField, or any other type takes the text path.
            int numberOfStars = -1;
            if (cell.Value is int)
            {
                numberOfStars = (int)cell.Value;
            }
            else if (cell.Value is NumericField)
            {
                NumericField nfield = (NumericField)cell.Value;
                if (nfield.IsIntegerValue && nfield.HasValidValue)
                {
                    numberOfStars = (int)nfield.IntegerValue;
                }
            }

            if (numberOfStars >= 0)
            {
                // Example: a 20-pixel rect gives (20 - 14) / 2 = 3, while a 10-pixel rect would
                // give -2 and is clamped to 0.
                int vertMargin = Math.Max(0, (rect.Height - maxRowHeightWithoutVertMargin) / 2);
                painter.PaintStars(graphics, this.maxNumberOfStars, numberOfStars, this.showInactive, this.GetDataQuality(cell), rect,
                    3, vertMargin, this.GetTextOptions(cell).Alignment, this.GetOptions(cell));
            }
            else
            {
                painter.PaintDefault(graphics, this.GetCellText(cell), this.GetDataQuality(cell), rect, this.HorizontalMargin, this.VerticalMargin, this.GetTextOptions(cell), this.GetOptions(cell));
            }
        }

        public override object Clone()
        {
            // Recreated from the constructor arguments, then SetProperties is applied to the copy.
            StarCellViewer clone = new StarCellViewer(this.PainterCollection, this.maxNumberOfStars, this.showInactive);
            this.SetProperties(clone);
            return clone;
        }
    }
}
