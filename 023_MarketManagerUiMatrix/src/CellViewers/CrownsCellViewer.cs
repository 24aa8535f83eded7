/*
 * Renders a non-negative integer cell as a row of crowns, up to a configured maximum, and can also
 * show the inactive ones. Any other value is painted as default text.
 */
using System;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for CrownsCellViewer.
	/// </summary>
	public class CrownsCellViewer:PaintElementCellViewer
	{
		private int maxNumberOfCrowns;
		private bool showInactive;
		private const int maxRowHeightWithoutVertMargin = 14;
		/// <summary>
		/// Defaults to at most five crowns, with the inactive ones shown.
		/// </summary>
		public CrownsCellViewer(Painters painter):this(painter, 5, true)
		{
		}

		public CrownsCellViewer(Painters painters, int maxNumberOfCrowns, bool showInactive):base(painters, maxNumberOfCrowns, 14)
		{
			this.maxNumberOfCrowns = maxNumberOfCrowns;
			this.showInactive = showInactive;
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			int crownValue;
		
			// A value that cannot be parsed, or a negative one, is drawn as text instead of
			// crowns.
			if (TryParseInt(cell, out crownValue) && crownValue >= 0)
			{				
				// This is half of the spare height, clamped at zero. For example, a rect height of
				// 20 gives (20-14)/2 = 3, and a height of 10 gives 0.
				int yVertPadding = Math.Max(0, (rect.Height - maxRowHeightWithoutVertMargin)/2);
				painter.PaintCrowns(graphics, maxNumberOfCrowns, crownValue, showInactive,GetDataQuality(cell), rect, 3, 1, GetTextOptions(cell).Alignment, GetOptions(cell));
			}
			else
			{
				painter.PaintDefault(graphics, GetCellText(cell), GetDataQuality(cell), rect, this.HorizontalMargin, this.VerticalMargin, GetTextOptions(cell), GetOptions(cell));
			}
		}
	}
}
