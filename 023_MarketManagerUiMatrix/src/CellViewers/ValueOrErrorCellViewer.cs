/*
 * Standard viewer that greys out empty cells: a null value switches to the disabled colours with
 * the default font, and anything else keeps the base options.
 */
using MarketManager.Ui.Look;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix.BaseComponents;
using Raldator.Gdi;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class ValueOrErrorCellViewer : CellViewer
    {
        public ValueOrErrorCellViewer(Painters painters) : base(painters){ }
        public ValueOrErrorCellViewer(Painters painters, TextOptions textOptions) : base(painters, textOptions) { }

        protected internal override MarketManager.Ui.Look.PainterOptions GetOptions(MarketManager.Ui.Matrix.BaseComponents.MatrixCell cell)
        {
            if( cell.Value == null )
                return new MarketManager.Ui.Look.PainterOptions(PainterFont.Default, MarketManager.Ui.Look.PainterColors.Disabled);
            return base.GetOptions(cell);
        }

        private ValueOrErrorCellViewer CloneValueOrErrorCellViewer()
        {
            // The clone is built with only the painters, so any other state reaches it solely
            // through SetProperties.
            ValueOrErrorCellViewer clone = new ValueOrErrorCellViewer(this.PainterCollection);
            this.SetProperties(clone);
            return clone;
        }

        /// <summary>
        /// Returns a new ValueOrErrorCellViewer so the null-value colouring carries over to copies.
        /// </summary>
        public override object Clone()
        {
            return CloneValueOrErrorCellViewer();
        }
    }
}
