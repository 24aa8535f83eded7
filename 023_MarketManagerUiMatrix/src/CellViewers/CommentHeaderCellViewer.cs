using MarketManager.Ui.Look;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Matrix.BaseComponents;
using Raldator.Gdi;
using MarketManager.Ui.HeadingsManager;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Implements a CellViewer to draw the Header of Cyber-Empfehlungen (Comments) for Quotelists
	/// </summary>
	/// <remarks>
	/// CellViewer: erklärt die zu verwendenden Zeichnung für die Matrixcell, CellViewer "weiß" ,
	/// was angezeigt werden soll  (cell.text / image, distanzen, schriftart), wird allerdings "von ausserhalb" aufgerufen.
	/// </remarks>
	public class CommentHeaderCellViewer : ImageOrTextCellViewer
	{
		private const int splitterWidth = 2;
        /// <summary>
        /// Creates a new CommentHeaderCellViewer Instance
        /// </summary>
		public CommentHeaderCellViewer(Painters painter) :
			base(painter, ImageOrTextMode.TextAndImage)
		{
		}

		/// <summary>
		/// Returns the enumeration member indicating which image to paint.
		/// Each member of the enumeration is mapped to an image resource embedded
		/// this assembly.
		/// </summary>
		/// <param name="cell">MatrixCell</param>
		/// <returns>identifier for an embedded resource bitmap</returns>
		protected override ImageId GetImageId(MatrixCell cell)
		{
			if (cell is ValueCell)
			{
				// The lock state comes from the column property, so every cell in a column shows
				// the same icon.
				QuotelistColumnLocked lck = ((ValueCell)cell).Column.ColumnProperty.IsLocked;
				if (lck == QuotelistColumnLocked.locked)
					return ImageId.Table_Locked;
				else
					return ImageId.Table_UnLocked;
			}
			else
				return ImageId.None;
		}

		/// <summary>
		/// Paints the text of the MatrixCell
		/// </summary>
		/// <param name="cell">the MatrixCell</param>
		/// <param name="graphics">the graphics</param>
		/// <param name="painter">the PainterBase</param>
		/// <param name="rect">the target rectangle</param>
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			ImageId i = GetImageId(cell);
			// Cells that are not ValueCells get Unknown and are drawn by the base viewer.
			if (i == ImageId.None)
			{
				base.Paint(cell, graphics, painter, rect);
			}
			else
			{
				painter.PaintTextAndImage(graphics, GetCellText(cell), i, 0, rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), Field.DataQuality.Unknown, base.GetOptions(cell));
			}
		}

	}
}
