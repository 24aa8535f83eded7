/*
 * Adds nothing to StandardHeaderCellViewer, so field headers are painted exactly like standard
 * headers but under their own type.
 */
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for FieldHeaderCellViewer.
	/// </summary>
	public class FieldHeaderCellViewer : StandardHeaderCellViewer
	{
		public FieldHeaderCellViewer(Painters painters):base(painters)
		{}
	}
}
