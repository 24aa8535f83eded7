/*
 * Header viewer that centres text and uses the table header font and colours for every cell.
 */
using Raldator.Gdi;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
namespace MarketManager.Ui.Matrix.CellViewers
{
    public class StandardHeaderCellViewer : CellViewer
    {
        public StandardHeaderCellViewer(Painters painters) : base(painters, TextOptions.CenterCenter) { }

        /// <summary>
        /// Ignores the cell and returns the viewer's own TextOptions for every cell.
        /// </summary>
        public override TextOptions GetTextOptions(MarketManager.Ui.Matrix.BaseComponents.MatrixCell cell)
        {
            return TextOptions;
        }

        protected internal override PainterOptions GetOptions(MarketManager.Ui.Matrix.BaseComponents.MatrixCell cell)
        {
            return new PainterOptions(global::MarketManager.Ui.Look.PainterFont.TableHeader, PainterColors.TableHeader) ;
        }
    }
}
