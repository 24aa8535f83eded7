/*
 * Paints valid integers from 0 to 5 as a row of five stars, using the value as the star count. All
 * other cells go to the base viewer's text painting.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Zeigt eine ganze Zahl als Sterne (höchstens fünf); andere Werte als Text

    public class StarCellViewer : BaseCellViewer {
        private const int maxNumberOfStars = 5;

        public StarCellViewer( PainterBase painter )
            : base( painter ) {
        }

        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {
            Field field = GetCellField( cell );
            // Example: 3 paints three of five stars, while 6, -1, a non-integer or an invalid
            // value goes to the base painter.
            if( field != null && field.HasValidValue && field.IsIntegerValue && field.IntegerValue >= 0 && field.IntegerValue <= maxNumberOfStars ) {
                // The vertical margin is (height - 14) / 2, clamped at 0: a height of 20 gives 3,
                // and a height of 10 gives 0.
                ValuePainter.PaintStars( graphics, maxNumberOfStars, (int)field.IntegerValue, true, GetDataQuality( cell ), bounds,
                    3, Math.Max( 0, ( bounds.Height - 14 ) / 2 ), GetTextOptions( cell ).Alignment, GetPainterOptions( cell ) );
                if( paintBorder )
                    PaintBorder( cellColumn, graphics, bounds );
            }
            else {
                base.PaintCellInternal( cell, cellColumn, graphics, bounds, paintBorder );
            }
        }
    }
}
