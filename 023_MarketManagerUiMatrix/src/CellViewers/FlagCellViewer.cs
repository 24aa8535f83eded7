/*
 * Treats the cell text as a country code and draws it as a 16-pixel flag. When the text is empty
 * or null, it falls back to text aligned near on both axes.
 */
using Raldator.Gdi;
using MarketManager.Ui.Images;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for FlagCellViewer.
	/// </summary>
	public class FlagCellViewer : CellViewer, ISelfPaintedForReport
	{
		public FlagCellViewer(Painters painters):base(painters)
		{}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			string country = GetCellText(cell);
			if (!string.IsNullOrEmpty(country))
			{
				// Calls base.GetOptions, so a subclass override of GetOptions does not affect the
				// flag branch, though it does affect the text branch.
				painter.PaintCountryFlag(graphics, ImageHelper.CountryFlagSize.Px16, country, GetDataQuality(cell), rect, base.GetOptions(cell));
			}
			else
			{
				painter.PaintDefault(graphics, country, GetDataQuality(cell), rect, this.HorizontalMargin, this.VerticalMargin, TextOptions.NearNear, GetOptions(cell));
			}
		}
	}
}
