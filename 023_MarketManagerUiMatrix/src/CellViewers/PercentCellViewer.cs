/*
 * Standard viewer whose only change is the base Suffix set to " %".
 */
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class PercentCellViewer : CellViewer
    {
        public PercentCellViewer(Painters painters)
            : base(painters)
        {
            Suffix = " %";
        }
    }
}
