/*
 * Draws a numeric cell as a bar scaled against the column's value range, with an empty default
 * cell when the value is not a NumericField. The column's border is drawn in both cases. Auto-fit
 * sizing enforces a minimum of 100 wide and 20 high.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Data.Fields;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    public class BarCellViewer : BaseCellViewer {
        public BarCellViewer( PainterBase painter )
            : base( painter ) {
        }

        static TextAlignment textAlignLeft = new TextAlignment( StringAlignment.Near, StringAlignment.Center );
        static TextAlignment textAlignRight = new TextAlignment( StringAlignment.Far, StringAlignment.Center );
        static TextAlignment textAlignCenter = new TextAlignment( StringAlignment.Center, StringAlignment.Center );

        /// <summary>
        /// The column must be a QuoteListColumn, because its Min and Max set the bar scale: the
        /// larger absolute bound is the full length. With Min -3 and Max 2 the scale is 3, so a
        /// value of 1.5 fills half the bar. The bars use zero margins instead of the viewer's
        /// margins.
        /// </summary>
        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {
            NumericField field = cell.Value as NumericField;
            if( field != null ) {
                QuoteListColumn qlColumn = cellColumn as QuoteListColumn;
                QuotelistValueCell valCell = cell as QuotelistValueCell;

                double max = Math.Max( Math.Abs( qlColumn.Min ), Math.Abs( qlColumn.Max ) );
                ValuePainter.PaintBars( graphics, field, max, GetTextFormat( valCell ), bounds, 0, 0, 0.5f, GetTextOptions( cell ), GetPainterOptions( valCell ) );
            }
            else {
                // A non-numeric value paints empty text, but its data quality is still passed to
                // the painter.
                ValuePainter.PaintDefault( graphics, "", GetDataQuality( cell ), bounds, this.HorizontalMargin, this.VerticalMargin, GetTextOptions( cell ), GetPainterOptions( cell ) );
            }

            if( paintBorder )
                BaseCellViewer.PaintBorder( cellColumn, graphics, bounds );
        }

        private static void PaintCellText( Cell cell, Column cellColumn, GdiGraphics graphics,
            Field cellField, double cellValue, ref Rectangle textBounds, ref Color textColor,
            TextAlignment textAlign ) {

            if( cellColumn.FormatSpecifier.Length == 0 )
                graphics.DrawString( cellField.ToString(), textBounds, textColor, textAlign );
            else
                graphics.DrawString( cellValue.ToString( cellColumn.FormatSpecifier ), textBounds, textColor, textAlign );
        }

        /// <summary>
        /// Adds 4 to the measured text width and never goes below 100: a measured width of 60 gives
        /// 100, and 120 gives 124.
        /// </summary>
        protected override int GetFittedWidthCore( Cell cell, AutoWidthMode mode,
            Graphics graphics, bool printing ) {
            return Math.Max( this.GetFittedSizeCore( cell, graphics ).Width + 4, 100 );
        }

        protected override int GetFittedHeightCore( Cell cell, AutoHeightMode mode,
            int cellDisplayWidth, Graphics graphics, bool printing ) {
            return Math.Max( this.GetFittedSizeCore( cell, graphics ).Height + 2, 20 );
        }

        /// <summary>
        /// Takes a Field, so this overload does not replace the base GetFieldChange(Cell). It
        /// returns the sign of the value the same way AbsValueColoredCellViewer does, and the field
        /// must not be null.
        /// </summary>
        protected MarketManager.Data.Fields.FieldChange GetFieldChange( Field field ) {
            if( field.HasValidValue && field.Value != null ) {
                if( field.IsDoubleValue ) {
                    if( field.DoubleValue > 0 ) return FieldChange.Up;
                    if( field.DoubleValue < 0 ) return FieldChange.Down;
                    return FieldChange.None;
                }
                else if( field.IsIntegerValue ) {
                    if( field.IntegerValue > 0 ) return FieldChange.Up;
                    if( field.IntegerValue < 0 ) return FieldChange.Down;
                    return FieldChange.None;
                }
            }
            return FieldChange.Undefined;
        }
    }
}
