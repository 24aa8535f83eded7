/*
 * Formats cells by value type and paints them with the Always color set. The constructor places
 * that color set in the viewer's style properties, so it applies unless a cell style, an
 * always-selected row, a column-manager cell or a selected row takes priority.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Core;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.CellViewer {
    public class BasisPreisLaufzeitCellViewer : BaseCellViewer {
        public BasisPreisLaufzeitCellViewer( PainterBase painter )
            : base( painter ) {
            this.StyleProperties.Add( StylePropertyName.COLORS, PainterColors.Always );
        }

        static GdiBrush brushUnselectedState = new GdiSolidBrush( Color.Lavender );

        /// <summary>
        /// A valid NumericField uses the column specifier or its own ToString, and DateTime uses
        /// the current culture's short date. A decimal is formatted with "n", using the
        /// application's NumberFormatInfo when Settings exist: under the invariant culture 1234.5m
        /// becomes "1,234.50". An invalid NumericField or any other type falls back to
        /// cell.Value.ToString().
        /// </summary>
        public override string GetCellText( Cell cell ) {
            String result = String.Empty;
            if( cell.Value != null ) {
                if( cell.Value is NumericField && ( (Field)( cell.Value as NumericField ) ).HasValidValue ) {
                    double valueDouble = ( cell.Value as NumericField ).NumericValue;
                    result = !String.IsNullOrEmpty( cell.ParentColumn.FormatSpecifier ) ? ( cell.Value as NumericField ).ToString( cell.ParentColumn.FormatSpecifier ) : ( cell.Value as NumericField ).ToString();
                }
                else {
                    if( cell.Value is DateTime ) {
                        result = Convert.ToDateTime( cell.Value ).ToShortDateString();
                    }
                    else {
                        if( cell.Value is Decimal ) {
                            if( AppUtils.Settings != null ) {
                                result = ((decimal)cell.Value).ToString( "n", AppUtils.Settings.NumberFormatInfo );
                            }
                            else {
                                result = ((decimal)cell.Value).ToString( "n" );
                            }
                        }
                        else {
                            result = cell.Value.ToString();
                        }
                    }
                }
            }
            return result;
        }
    }
}
