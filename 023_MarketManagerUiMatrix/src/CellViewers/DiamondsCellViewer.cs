/*
 * Draws a non-negative integer cell as diamonds, at most MaxCount of them, inside the rectangle
 * returned by GetCorrectRectangle. Other values go to the base paint.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for DiamondsCellViewer.
	/// </summary>
	public class DiamondsCellViewer:PaintElementCellViewer
	{
		/// <summary>
		/// Defaults to up to five diamonds with a minimum width of 14.
		/// </summary>
		public DiamondsCellViewer(Painters painter):this(painter, 5, 14)
		{
		}

		public DiamondsCellViewer(Painters painter, int maxDiamonds, int minDiamondWidth):base(painter, maxDiamonds, minDiamondWidth)
		{
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			int diamondValue;
			if (TryParseInt(cell, out diamondValue) && diamondValue >= 0)
			{
				// The painter here is looked up from PainterCollection rather than taken from the
				// parameter, and data quality is passed as Unknown.
				PainterCollection.GetPainter(this).PaintDiamonds(graphics, MaxCount, diamondValue, true, Field.DataQuality.Unknown, GetCorrectRectangle(rect), 3, 0, GetTextOptions(cell).Alignment, GetOptions(cell));
			}
			else
			{
				base.Paint(cell, graphics, painter, rect);
			}
		}
	}
}
