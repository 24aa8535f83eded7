/*
 * Paints header cells and applies their look to design areas, always with a bold font,
 * table-header colors and data quality Good. Painting reads the text from the header cell given to
 * the constructor, while ApplyAppearance reads it from the cell passed in.
 */
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales.CellViewers
{
    public class HeaderCellViewer : CellViewer
    {
        /// <summary>
        /// A typed copy of the constructor's cell, kept next to the base class's private field so
        /// that the header's Text and TextOptions can be reached.
        /// </summary>
        HeaderCell cell;

        public HeaderCellViewer(HeaderCell cell)
            : base(cell)
        {
            this.cell = cell;
        }

        public override void PaintForeground(GdiGraphics graphics, PainterBase painter, Rectangle drawRect)
        {
            painter.PaintDefault(graphics, cell.Text, Field.DataQuality.Good, drawRect, HorizontalMargin, VerticalMargin,
                cell.TextOptions, GetPainterOptions(cell));
        }

        public void PaintBackground(GdiGraphics graphics, PainterBase painter, Rectangle rect)
        {

        }

        internal override PainterOptions GetPainterOptions(Cell cell)
        {
            return new PainterOptions(PainterFont.Bold, PainterColors.TableHeader);
        }

        public override void ApplyAppearance(PainterBase painter, IPainterApplicable obj, Cell cell)
        {
            // Expects a HeaderCell; the cast is what gives access to TextOptions.
            painter.ApplyDefault(obj, cell.Text, Field.DataQuality.Good, this.HorizontalMargin, this.VerticalMargin,
                      (cell as HeaderCell).TextOptions, GetPainterOptions(cell));
        }
    }
}
