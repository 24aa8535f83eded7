/*
 * Draws aggregated recommendations through the painter and reports a fixed fitted width, so sizing
 * to fit does not depend on the content.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for MultipleRecommendationCellViewer.
	/// </summary>
	public class MultipleRecommendationCellViewer : CellViewer, ISelfPaintedForReport
	{
		public MultipleRecommendationCellViewer(Painters painter):base(painter)
		{
		}

		readonly int displayWidth = 150;

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			// Only an AggregatedRecommendationsField value is drawn. Any other value leaves the
			// cell unpainted by this viewer.
			if (cell.Value is AggregatedRecommendationsField)
			{
				AggregatedRecommendationsField aggrRecommendationsField = cell.Value as AggregatedRecommendationsField;
				PainterCollection.GetPainter(this).PaintAggregatedRecommendations(graphics, aggrRecommendationsField, rect, 0, GetOptions(cell));
				return;
			}
		}

		/// <summary>
		/// Returns 150 whatever the cell holds.
		/// </summary>
		internal override int GetFittedWidth(GdiGraphics graphics, MatrixCell cell)
		{
			return displayWidth;
		}
	}
}
