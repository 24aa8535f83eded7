/*
 * Draws a correlation cell. When the cell value reads as a number, both painting and applying hand
 * the cell text and that number to the painter's correlation routines. Otherwise they fall back to
 * the default rendering. Clone builds a new viewer on the same painter collection and copies the
 * shared properties onto it.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for CorrelationValueCellViewer.
	/// </summary>
	internal class CorrelationValueCellViewer : CellViewer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CorrelationValueCellViewer"/> class.
		/// </summary>
		public CorrelationValueCellViewer(Painters painters):base(painters)
		{
			TextOptions = new TextOptions(TextAlignment.FarCenter, true, false);
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			double nValue = CellViewer.GetDoubleValue(cell);
			// NaN means the value could not be read as a double, for example an empty cell, so the
			// base paint is used instead of the correlation painting.
			if (!double.IsNaN(nValue))
			{
				painter.PaintCorrelation(graphics, GetCellText(cell), nValue, rect, this.HorizontalMargin, this.VerticalMargin, GetTextOptions(cell), GetOptions(cell));
			}
			else
			{
				base.Paint (cell, graphics, painter, rect);
			}
		}

		public override object Clone()
		{
			CorrelationValueCellViewer clone = new CorrelationValueCellViewer(PainterCollection);
			// SetProperties carries this viewer's settings onto the clone; without it the clone
			// would keep only what the constructor sets.
			SetProperties(clone);
			return clone;
		}

		public override void ApplyCell(IPainterApplicable obj, MatrixCell cell, PainterOptions options)
		{
			double nValue = CellViewer.GetDoubleValue(cell);

			// This is the same NaN test as in Paint, so the applied look follows the same branch
			// as the on-screen drawing.
			if (!double.IsNaN(nValue))
			{
				this.PainterCollection.GetPainter(this).ApplyCorrelation(obj, GetCellText(cell), nValue, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetOptions(cell));
			}
			else
			{
				this.ApplyDefault(obj, cell, this.PainterCollection.GetPainter(this), GetOptions(cell));
			}
		}
	}
}
