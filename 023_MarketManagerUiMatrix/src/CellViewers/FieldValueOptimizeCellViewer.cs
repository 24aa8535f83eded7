/*
 * Paints a cell with a change direction fixed at construction instead of one read from the data.
 * The preset FieldChange is mapped to -1, 0 or +1 and passed with the cell text to the painter's
 * absolute-value routine.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for FieldValueOptimizeCellViewer.
	/// </summary>
	public class FieldValueOptimizeCellViewer:CellViewer
	{
		public FieldValueOptimizeCellViewer(Painters painters, FieldChange change):base(painters)
		{
			PredefinedFieldChange = change;
		}

		/// <summary>
		/// Down gives -1 and Up gives 1. Neutral and every other status give 0. The cell argument
		/// is not read.
		/// </summary>
		protected double GetFieldChangeValue(MatrixCell cell)
		{
			switch (PredefinedFieldChange)
			{
				case FieldChange.Neutral: 
					return 0;
				case FieldChange.Down:
					return -1;
				case FieldChange.Up:
					return 1;
			}
			return 0;
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			painter.PaintAbsolute(graphics, GetCellText(cell), GetFieldChangeValue(cell), rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
		}
	}
}
