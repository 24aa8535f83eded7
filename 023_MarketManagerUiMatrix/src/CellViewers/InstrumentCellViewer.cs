/*
 * For value cells, shows the row's Instrument text in place of the cell's own value. Other cell
 * types use the standard text.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for InstrumentCellViewer.
	/// </summary>
	public class InstrumentCellViewer : StandardCellViewer

	{
		public InstrumentCellViewer(Painters painter):base(painter)
		{}

		public override string GetCellText(MatrixCell cell)
		{
			if (cell is ValueCell)
			{
				return (cell as ValueCell).Row.Instrument;
			}
			return base.GetCellText (cell);
		}
	}
}
