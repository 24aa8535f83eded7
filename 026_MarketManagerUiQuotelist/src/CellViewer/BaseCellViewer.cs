/*
 * Serves as the base painter for quotelist cells and takes both background and foreground painting
 * away from the grid. PaintCellForeground wraps the grid graphics and goes through PaintCell to
 * the virtual PaintCellInternal, and GridVisible decides whether a border follows. Subclasses
 * override GetCellText, GetFieldChange and related hooks, and text, format and color are resolved
 * from cell style properties first, then the viewer's own StyleProperties, then row and column
 * state. One PainterBase does the drawing, the text measuring for auto-fit width and height, and
 * the ApplyCell transfer to non-grid targets.
 */
using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Interfaces;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Extension;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using Xceed.Grid.Editors;
using Xceed.Grid.Viewers;

namespace MarketManager.Ui.Quotelist.CellViewer {
    // Basis-CellViewer für alle CellViewer, die es in der Quotelist gibt

    public class BaseCellViewer : CellViewerManager, IQuotelistCellViewer, IToolTipSupported {
        /// <summary>
        /// Static, so it is shared by every viewer. It only goes up, once for each GetCellText call
        /// that finds a Field.
        /// </summary>
        public static int count = 0;

        /// <summary>
        /// Used for painting and for measuring. GetFittedSizeCore treats a column no wider than
        /// twice this margin as too narrow to measure.
        /// </summary>
        protected int HorizontalMargin = 2;
        protected int VerticalMargin = 0;

        public bool GridVisible = true;                     // falls Gitter sichtbar
        public bool SingleLine = true;                      // falls Text in nur einer Zeile anzuzeigen ist
        public bool EndEllipsis = false;

        /// <summary>
        /// Holds viewer-wide style settings. GetPainterColors checks its COLORS entry only after
        /// cell, row and selection rules.
        /// </summary>
        StyleProperties styleProperties;

        PainterBase valuePainter;

        public BaseCellViewer( PainterBase valuePainter ) {
            this.valuePainter = valuePainter;
            styleProperties = new StyleProperties();
        }

        public StyleProperties StyleProperties {
            get {
                return styleProperties;
            }
        }

        protected override void PaintCellBackground( Cell cell, GridPaintEventArgs e, ref bool handled ) {
            // we paint the cell on our own, so we tell the system to do nothing here
            handled = true;
        }

        protected override void PaintCellForeground( Cell cell, GridPaintEventArgs e, ref bool handled ) {
            handled = true;
            // The GdiGraphics wrapper is disposed right after painting, and the cell is drawn
            // inside its own Bounds.
            using( var cellGraphics = new GdiGraphics( e.Graphics, false ) ) {
                this.PaintCell( cell, cell.ParentColumn, cellGraphics, cell.Bounds );
            }
        }

        /// <summary>
        /// A Field value goes to the painter as a whole so its quality can be shown. Any other
        /// value is painted as text with Undefined quality. The border uses cell.ParentColumn, not
        /// the cellColumn argument.
        /// </summary>
        public virtual void PaintCellInternal( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder ) {

            if( cell.Value is Field ) {
                valuePainter.PaintDefault( graphics, (Field)cell.Value,
                    bounds, this.HorizontalMargin, this.VerticalMargin, GetTextOptions( cell ),
                    GetPainterOptions( cell ) );
            }
            else {
                valuePainter.PaintDefault( graphics, GetCellText( cell ), Field.DataQuality.Undefined,
                    bounds, this.HorizontalMargin, this.VerticalMargin, GetTextOptions( cell ),
                    GetPainterOptions( cell ) );
            }

            if ( paintBorder )
                PaintBorder( cell.ParentColumn, graphics, bounds );
        }

        /// <summary>
        /// The cell must implement IValueCell. A FONT style entry on the cell wins, otherwise the
        /// Normal font is used.
        /// </summary>
        protected virtual PainterFont GetPainterFont( IValueCell cell ) {
            PainterFont painterFont;
            if( cell.StyleProperties.TryGetPainterFontValue( StylePropertyName.FONT, out painterFont ) ) {
                return painterFont;
            }
            return PainterFont.Normal;
        }

        /// <summary>
        /// Priority runs as: cell COLORS style, always-selected MultiQLValueRow, column-manager
        /// cell, selected and selectable row, the viewer's COLORS style, alternate row, Normal. So
        /// BasisPreisLaufzeitCellViewer, whose viewer style is Always, still shows Selected colors
        /// on a selected row.
        /// </summary>
        protected virtual PainterColors GetPainterColors( Cell cell ) {
            PainterColors colors = PainterColors.Undefined;
            if( (cell as IValueCell).StyleProperties.TryGetPainterColorsValue( StylePropertyName.COLORS, out colors ) ) {
                return colors;
            }
            if( cell.ParentRow is MultiQLValueRow && ((MultiQLValueRow)cell.ParentRow).IsAlwaysSelected ) {
                return PainterColors.Always;
            }
            else if( cell is QuotelistColumnManagerCell ) {
                return PainterColors.Columnmanager;
            }
            else if( cell.ParentRow.IsSelected && cell.ParentRow.CanBeSelected ) {
                return PainterColors.Selected;
            }
            else if( styleProperties.TryGetPainterColorsValue( StylePropertyName.COLORS, out colors ) ) {
                return colors;
            }
            else if( cell.ParentRow is QuotelistValueRow && ((QuotelistValueRow)cell.ParentRow).Alternate ) {
                return PainterColors.AlternateRow;
            }
            else {
                return PainterColors.Normal;
            }

        }

        protected virtual PainterOptions GetPainterOptions( Cell cell ) {
            return new PainterOptions() {
                Font = GetPainterFont( cell as IValueCell ),
                Colors = GetPainterColors( cell )
            };
        }

        protected virtual TextOptions GetTextOptions( Cell cell ) {
            // Alignment comes from the column's HorizontalAlignment, so the column must be a
            // QuoteListColumn.
            return new TextOptions( ThirdPartyCaster.GetTextAlignment( (cell.ParentColumn as QuoteListColumn).HorizontalAlignment ), this.SingleLine, this.EndEllipsis );
        }

        /// <summary>
        /// Returns "" for a null value or for a Field without a valid value. A field whose metadata
        /// Id is "18" shows its Instrument instead of its value. A double uses the column specifier
        /// when one is set, for example "F2" turns 1.234 into "1.23", and otherwise uses
        /// field.ToString().
        /// </summary>
        public virtual string GetCellText( Cell cell ) {
            Field field = GetCellField( cell );
            if( field != null ) {
                count++;
                if( field.MetaData.Id.Equals( "18" ) ) {
                    return field.Instrument;
                }
                if( field.HasValidValue ) {
                    if( field.IsDoubleValue ) {
                        if( cell.ParentColumn.FormatSpecifier.Length > 0 )
                            return field.DoubleValue.ToString( cell.ParentColumn.FormatSpecifier );
                        return field.ToString();
                    }
                    else if( field.IsIntegerValue ) {
                        // Integers always go through the specifier, and an empty specifier gives
                        // the default formatting.
                        return field.IntegerValue.ToString( cell.ParentColumn.FormatSpecifier );
                    }
                    return field.ToString();
                }
            }
            else if( cell.Value != null ) {
                return cell.Value.ToString();
            }
            return "";
        }

        protected virtual Field.DataQuality GetDataQuality( Cell cell ) {
            var field = GetCellField( cell );
            if( field != null ) return field.Quality;
            return Field.DataQuality.Undefined;
        }

        public static Field GetCellField( Cell cell ) {
            return cell.Value as Field;
        }

        protected virtual bool CanPaintCellChange( QuotelistValueCell cell, Column column ) {
            bool repaintField = true;
            QuoteListColumn quoteListColumn = (QuoteListColumn)column;
            // The out call overwrites the initial true. A missing BLINK entry therefore keeps the
            // result true, while an explicit false on the column always blocks change painting.
            if( quoteListColumn.StyleProperties.TryGetBoolValue( StylePropertyName.BLINK, out repaintField ) && !repaintField )
                return false;
            // A cell-level false blocks change painting only while the painter's RepaintEnabled is
            // set.
            if( cell.StyleProperties.TryGetBoolValue( StylePropertyName.BLINK, out repaintField ) && !repaintField && this.valuePainter.RepaintEnabled )
                return false;

            return true;
        }

        /// <summary>
        /// A FORMAT_STRING style on the cell is returned as is, even when empty. Otherwise the
        /// column specifier is used, and "" if that is also empty.
        /// </summary>
        protected virtual string GetTextFormat( QuotelistValueCell cell ) {
            string s;
            if( cell.StyleProperties.TryGetStringValue( StylePropertyName.FORMAT_STRING, out s ) ) {
                return s;
            }
            if( !String.IsNullOrEmpty( cell.ParentColumn.FormatSpecifier ) )
                return cell.ParentColumn.FormatSpecifier;

            return "";
        }

        protected virtual FieldChange GetFieldChange( Cell cell ) {
            Field field = GetCellField( cell );
            if( field != null ) return field.Change;
            return FieldChange.Undefined;
        }

        /// <summary>
        /// Reads GridVisible from the column's viewer, not the caller's, so the column's setting
        /// decides. The rectangle is shifted up one pixel from the cell bounds. The viewer must be
        /// a BaseCellViewer for the cast to work.
        /// </summary>
        public static void PaintBorder( Column cellColumn, GdiGraphics graphics, Rectangle bounds ) {
            if( cellColumn.CellViewerManager is IQuotelistCellViewer ) {
                bool gridVisible = ( cellColumn.CellViewerManager as BaseCellViewer ).GridVisible;
                if( gridVisible )
                    ( cellColumn.CellViewerManager as BaseCellViewer ).ValuePainter.DrawRectangle( graphics, new Rectangle( bounds.X, bounds.Y - 1, bounds.Width, bounds.Height ), PainterColors.Border );
            }
        }

        /// <summary>
        /// Public entry point. Whether a border is drawn follows this viewer's GridVisible.
        /// </summary>
        public void PaintCell( Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds ) {
            this.PaintCellInternal( cell, cellColumn, graphics, bounds, this.GridVisible );
        }

        protected static TextAlignment GetAlignment( Xceed.Grid.HorizontalAlignment inputAlign ) {
            return ThirdPartyCaster.GetTextAlignment( inputAlign );
        }

        public IContentAppearance GetAppearance() {
            // Requires the painter to be a ContentPainter.
            ContentPainter painter = ValuePainter as ContentPainter;
            return painter.Appearance;
        }

        public virtual void ApplyCell( IPainterApplicable obj,
                                        Cell cell,
                                        Rectangle rect ) {
            QuotelistValueCell valCell = cell as QuotelistValueCell;
            ValuePainter.ApplyDefault( obj, GetCellText( cell ), GetDataQuality( cell ), this.HorizontalMargin, this.VerticalMargin, GetTextOptions( cell ),
                                GetPainterOptions( valCell ) );
        }

        /// <summary>
        /// The 4 pixels are added to the measured text width, and no minimum width applies here.
        /// </summary>
        protected override int GetFittedWidthCore( Cell cell, AutoWidthMode mode, Graphics graphics, bool printing ) {
            return this.GetFittedSizeCore( cell, graphics ).Width + 4;
        }

        protected override int GetFittedHeightCore( Cell cell, AutoHeightMode mode, int cellDisplayWidth, Graphics graphics, bool printing ) {
            // Adds 2 to the measured height and never goes below 20: a measured 14 gives 20.
            return Math.Max( this.GetFittedSizeCore( cell, graphics ).Height + 2, 20 );
        }

        protected internal virtual Size GetFittedSizeCore( Cell cell, Graphics graphics ) {
            // Wraps the plain Graphics so that both overloads measure the same way.
            using( var gdiGraphics = new GdiGraphics( graphics, false ) ) {
                return this.GetFittedSizeCore( cell, gdiGraphics );
            }
        }

        protected internal virtual Size GetFittedSizeCore( Cell cell, GdiGraphics gdiGraphics ) {
            Size size = new Size( 0, 0 );
            // Checks the field directly, because the ValuePainter getter would throw on null. It
            // logs and returns a zero size instead.
            if( valuePainter == null ) {
                AppUtils.Logger.Info( "kein ValuePainter in MM.Ui.QuoteList.BaseCellViewer, Methode 'GetFittedSizeCore'" );
                return size;
            }
            string text = this.GetCellText( cell );
            // Measures inside the column width and a fixed height of 100. EndEllipsis is turned
            // off so the measurement covers the whole text.
            Rectangle rectangle = new Rectangle( 0, 0, cell.ParentColumn.Width, 100 );
            TextOptions textAlign = this.GetTextOptions( cell );
            textAlign.EndEllipsis = false;
            // A width that is positive but too narrow is widened to 2*HorizontalMargin+1. With a
            // margin of 2, width 3 becomes 5 so measuring can go ahead. A width of 0 stays 0 and
            // gives a zero size.
            if( rectangle.Width <= 2 * HorizontalMargin && rectangle.Width > 0 )
                rectangle.Width = 2 * HorizontalMargin + 1;
            if( !String.IsNullOrEmpty( text ) && rectangle.Width > 2 * HorizontalMargin && rectangle.Height > 2 * VerticalMargin ) {
                size = this.ValuePainter.MeasureString( gdiGraphics, text, rectangle, this.HorizontalMargin, this.VerticalMargin, textAlign,
                                    this.GetPainterFont( cell as IValueCell ) );
                // Single-line text takes its height from the font metric instead of the measured,
                // possibly wrapped, height.
                if( textAlign.SingleLine )
                    size.Height = ValuePainter.GetTextMetric( gdiGraphics, this.GetPainterFont( cell as IValueCell ) ).Height;
            }
            return size;
        }

        /// <summary>
        /// The getter throws NullReferenceException when no painter is set, while the setter
        /// accepts null.
        /// </summary>
        public PainterBase ValuePainter {
            get {
                if( valuePainter == null ) {
                    throw new NullReferenceException( "MM.Ui.QuoteList.CellViewer: ValuePainter ist null" );
                }
                return valuePainter;
            }
            set {
                valuePainter = value;
            }
        }

        public virtual bool IsToolTipSupported {
            get {
                return true;
            }
        }

    }
}
