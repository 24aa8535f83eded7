/*
 * Paints quotelist value cells so that a Field value is colored by its own sign rather than by its
 * last change. GetFieldChange maps a positive value to Up, a negative one to Down and zero to
 * None, and PaintCellInternal and ApplyCell then pick one of three routes: change coloring,
 * absolute painting by value type, or the base default. PaintCellInternal draws onto GDI graphics
 * and ApplyCell hands the same decision to an IPainterApplicable target. Both read text, options
 * and format through the helpers inherited from BaseCellViewer.
 */
using System;
using Raldator.Gdi;
using MarketManager.Ui.Quotelist.Cells;
using System.Drawing;
using MarketManager.Ui.Look;
using MarketManager.Data.Fields;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Values from datafeeds are colored like their sign

    public class AbsValueColoredCellViewer : StandardCellViewer {
        public AbsValueColoredCellViewer( PainterBase painter )
            : base( painter ) {
        }

        /// <summary>
        /// The change route runs only when the sign gives a defined change and CanPaintCellChange
        /// allows it. The column's BLINK style property set to false blocks it, and so does the
        /// cell's when the painter has repainting enabled. Otherwise a non-null value is painted as
        /// an absolute value, and a null value goes to the base default painting, which draws its
        /// own border.
        /// </summary>
        public override void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics,
            Rectangle rect, bool PaintBorder ) {
            QuotelistValueCell valCell = cell as QuotelistValueCell;
            FieldChange change = GetFieldChange( valCell );

            if( change != FieldChange.Undefined && CanPaintCellChange( valCell, valCell.ParentColumn ) ) {
                ValuePainter.PaintFieldChange( graphics, GetCellText( valCell ), change, rect, this.HorizontalMargin,
                                   this.VerticalMargin, GetTextOptions( cell ), GetPainterOptions( valCell ) );
                if ( PaintBorder ) BaseCellViewer.PaintBorder( cell.ParentColumn, graphics, rect );
            }
            else if( cell.Value != null ) {
                // Each value type calls its own PaintAbsolute overload. The double and long
                // branches use this class's GetTextFormat, so an empty style or column format
                // falls back to the field's FormatString.
                if( cell.Value is double )
                    ValuePainter.PaintAbsolute( graphics, (double)valCell.Value, GetTextFormat( valCell ), rect, this.HorizontalMargin, this.VerticalMargin,
                        GetTextOptions( cell ), GetPainterOptions( valCell ) );
                else if( cell.Value is long )
                    ValuePainter.PaintAbsolute( graphics, (long)valCell.Value, GetTextFormat( valCell ), rect, this.HorizontalMargin, this.VerticalMargin,
                        GetTextOptions( cell ), GetPainterOptions( valCell ) );
                else if( cell.Value is NumericField ) {
                    // This branch calls base.GetTextFormat directly, so it gets only the cell
                    // style or column format and never the field's FormatString fallback.
                    ValuePainter.PaintAbsolute( graphics, (NumericField)valCell.Value, base.GetTextFormat( valCell ), rect, this.HorizontalMargin,
                        this.VerticalMargin, GetTextOptions( cell ), GetPainterOptions( valCell ) );
                }
                // The border is drawn even when the value is none of the three handled types, in
                // which case only the border appears.
                if ( PaintBorder ) BaseCellViewer.PaintBorder( cell.ParentColumn, graphics, rect );
            }
            else {
                base.PaintCellInternal( cell, cellColumn, graphics, rect, PaintBorder );
            }
        }

        /// <summary>
        /// Uses the value's sign, not Field.Change: 1.5 gives Up, -2 gives Down, 0 gives None.
        /// Undefined results when the value is not a Field, is invalid or null, or is neither
        /// double nor integer, and that sends painting to the absolute branch.
        /// </summary>
        protected override FieldChange GetFieldChange( Cell cell ) {
            if( cell.Value is Field ) {
                Field field = GetCellField( cell );
                if( field != null && field.HasValidValue && field.Value != null ) {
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
            }
            return FieldChange.Undefined;
        }

        /// <summary>
        /// Hides the base method rather than overriding it, so only calls made through this class
        /// get the fallback. An example: with no FORMAT_STRING style and an empty column specifier,
        /// the base returns "" and the field's own FormatString is used.
        /// </summary>
        protected string GetTextFormat( QuotelistValueCell cell ) {
            string s = base.GetTextFormat( cell );
            if( String.IsNullOrEmpty( s ) ) {
                Field field = GetCellField( cell );
                if( field != null )
                    return field.FormatString;
            }
            return s;
        }

        /// <summary>
        /// Makes the same three-way choice as PaintCellInternal but applies the result to obj. The
        /// null-value case calls ApplyDefault with the cell text and data quality instead of
        /// delegating to the base class.
        /// </summary>
        public override void ApplyCell( IPainterApplicable obj,
                                            Cell cell,
                                            Rectangle rect ) {


            QuotelistValueCell valCell = cell as QuotelistValueCell;
            FieldChange change = GetFieldChange( valCell );

            if( change != FieldChange.Undefined && CanPaintCellChange( valCell, valCell.ParentColumn ) ) {
                ValuePainter.ApplyFieldChange( obj, GetCellText( valCell ), change, HorizontalMargin, VerticalMargin, GetTextOptions( cell ),
                                   GetPainterOptions( valCell ) );
            }
            else if( cell.Value != null ) {
                if( cell.Value is double )
                    ValuePainter.ApplyAbsolute( obj, (double)valCell.Value, GetTextFormat( valCell ), HorizontalMargin, VerticalMargin,
                        GetTextOptions( cell ), GetPainterOptions( valCell ) );
                else if( cell.Value is long )
                    ValuePainter.ApplyAbsolute( obj, (long)valCell.Value, GetTextFormat( valCell ), HorizontalMargin, VerticalMargin,
                        GetTextOptions( cell ), GetPainterOptions( valCell ) );
                else if( cell.Value is NumericField )
                    ValuePainter.ApplyAbsolute( obj, (NumericField)valCell.Value, GetTextFormat( valCell ), HorizontalMargin, VerticalMargin,
                        GetTextOptions( cell ), GetPainterOptions( valCell ) );
            }
            else {
                ValuePainter.ApplyDefault( obj, GetCellText( valCell ), GetDataQuality( valCell ), HorizontalMargin, VerticalMargin, GetTextOptions( cell ),
                                    GetPainterOptions( valCell ) );
            }

        }
    }
}
