/*
 * Shows the translation of the base cell text, looked up with a fixed key prefix.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Core;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class TranslateCellViewer : CellViewer
    {
        private const string prefix = "TranslateCellViewer.";

        public TranslateCellViewer(Painters painter) : base(painter) { }

        public override string GetCellText(MatrixCell cell)
        {
			// For example, base text "Buy" looks up "TranslateCellViewer.Buy".
			return AppUtils.Translations[prefix + base.GetCellText(cell)];
        }
    }
}
