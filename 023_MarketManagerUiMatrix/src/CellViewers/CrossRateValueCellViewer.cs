/*
 * Shows cross rates as plain text with no change colouring. GetFieldChange is fixed to Neutral,
 * and Paint always goes to the painter's default text routine along with the cell's data quality.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for CrossRateValueCellViewer.
	/// </summary>
	public class CrossRateValueCellViewer : CellViewer
	{
		public CrossRateValueCellViewer(Painters painters):base(painters)
		{
			TextOptions = new TextOptions(TextAlignment.FarCenter, true, false);
		}
	
		/// <summary>
		/// Returns Neutral whatever the cell holds, so any logic that asks for the change status
		/// sees no movement.
		/// </summary>
		protected override FieldChange GetFieldChange(MatrixCell cell)
		{
			return FieldChange.Neutral;
		}
		
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			painter.PaintDefault(graphics, GetCellText(cell), GetDataQuality(cell), rect, this.HorizontalMargin, this.VerticalMargin, GetTextOptions(cell), GetOptions(cell));
		}
	}
}
