/*
 * Paints an AggregatedRecommendationsField value through ValuePainter with the cell's painter
 * options. Any other value falls back to the default painter with empty text.
 */
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zeigt die zusammengefassten Analystenempfehlungen eines Instruments als Balken

    public class MultipleRecommendationCellViewer : BaseCellViewer {
        public MultipleRecommendationCellViewer( PainterBase painter )
            : base( painter ) {
        }

        /// <summary>
        /// Any other value paints only the background.
        /// </summary>
        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {
            // The as cast yields null both for a null value and for a value of any other type, so
            // both take the fallback.
            AggregatedRecommendationsField field = cell.Value as AggregatedRecommendationsField;
            if( field != null )
                ValuePainter.PaintAggregatedRecommendations( graphics, field, bounds, 0, GetPainterOptions( cell ) );
            else
                ValuePainter.PaintDefault( graphics, "", GetDataQuality( cell ), bounds, this.HorizontalMargin, this.VerticalMargin, GetTextOptions( cell ), GetPainterOptions( cell ) );
            // The border is drawn last, over the content, in both branches.
            if( paintBorder )
                PaintBorder( cellColumn, graphics, bounds );
        }
    }
}
