/*
 * Paints a matrix cell as text, a 16-pixel country flag, or both, handing the drawing to the given
 * painter; the mode passed in picks the layout unless no country id is supplied, in which case
 * text alone is drawn.
 */
using Raldator.Gdi;
using MarketManager.Ui.Images;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using System.Drawing;
using Field = MarketManager.Data.Fields.Field;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class TextAndFlagCellViewer : ImageOrTextCellViewer
    {
        private const string propertyName = "TextAndFlagCellViewer";

        public TextAndFlagCellViewer(Painters painters, ImageOrTextMode mode)
          : base(painters, mode)
        {
        }

        protected void Paint(
          MatrixCell cell,
          GdiGraphics graphics,
          PainterBase painter,
          GdiRectangle rect,
          ImageOrTextMode mode,
          string text,
          string countryId)
        {
            // A null or empty country id leaves no flag to draw, so every mode falls back to plain
            // text.
            if (string.IsNullOrEmpty(countryId))
                mode = ImageOrTextMode.Text;

            // A mode outside the four cases below paints nothing.
            switch (mode)
            {
                case ImageOrTextMode.Text:
                    // Text-only painting passes a fixed Good data quality, while the flag modes
                    // take the cell's own quality.
                    painter.PaintDefault(graphics, text, Field.DataQuality.Good, (Rectangle)rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
                    break;
                case ImageOrTextMode.Image:
                    painter.PaintCountryFlag(graphics, ImageHelper.CountryFlagSize.Px16, countryId, GetDataQuality(cell), (Rectangle)rect, GetOptions(cell));
                    break;
                case ImageOrTextMode.ImageAndText:
                    painter.PaintTextAndCountryFlag(graphics, ImageHelper.CountryFlagSize.Px16, countryId, 30, text, (Rectangle)rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetDataQuality(cell), GetOptions(cell));
                    break;
                case ImageOrTextMode.TextAndImage:
                    // Same arguments as ImageAndText, with the text ahead of the flag arguments,
                    // which selects the other overload.
                    painter.PaintTextAndCountryFlag(graphics, text, ImageHelper.CountryFlagSize.Px16, countryId, 30, (Rectangle)rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetDataQuality(cell), GetOptions(cell));
                    break;
            }
        }
    }
}
