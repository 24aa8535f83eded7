/*
 * Paints nothing in the cell. Anything that asks this viewer for its painter options gets the
 * table-header font with the default colours.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for DummyCellViewer.
	/// </summary>
	public class DummyCellViewer : CellViewer
	{
		public DummyCellViewer(Painters painters):base(painters)
		{
		}

		protected internal override PainterOptions GetOptions(MatrixCell cell)
		{
			return new PainterOptions(PainterFont.TableHeader, PainterColors.Default);
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
		}
	}
}
