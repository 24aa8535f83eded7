using System;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales.CellViewers
{
    /// <summary>
    /// The base class for all the Cell Viewers
    /// It contains a Framework to paint
    /// The background -> Border -> Foreground
    /// </summary>
    public class CellViewer : IDisposable
    {
        #region Fields and Properties

        /// <summary>
        /// The cell that this viewer paints
        /// </summary>
        Cell cell;

        /// <summary>
        /// In most cases the outer border of a cell is hidden
        /// This property makes it visible
        /// </summary>
        bool borderVisible;

        /// <summary>
        /// The left and right margin - this is the margin for the text to be drawn inside of the cell (this does NOT affect the clipping)
        /// </summary>
        public int HorizontalMargin { get; set; } = 2;

        /// <summary>
        /// The Up and down margin - this is the margin for the text to be drawn inside of the cell (this does NOT affect the clipping)
        /// </summary>
        public int VerticalMargin { get; set; } = 0;
        #endregion

        public CellViewer(Cell cell)
        {
            this.cell = cell;
            borderVisible = false;
        }

        /// <summary>
        /// Order matters: background first, then border, then foreground, so text is drawn on top.
        /// </summary>
        protected virtual void Paint(GdiGraphics graphics, PainterBase painter)
        {
            PaintBackground(graphics, painter);
            PaintBorder(graphics, painter);
            PaintForeground(graphics, painter);
        }

        public virtual void PaintBackground(GdiGraphics graphics, PainterBase painter)
        { }

        public virtual void PaintForeground(GdiGraphics graphics, PainterBase painter)
        { }

        /// <summary>
        /// The overloads let subclasses take only the arguments they need; the base versions draw
        /// nothing.
        /// </summary>
        public virtual void PaintForeground(GdiGraphics graphics, PainterBase painter, Rectangle drawRect)
        { }

        public virtual void PaintForeground(GdiGraphics graphics, PainterBase painter, Rectangle drawRect, TextAlignment textAlignment)
        { }

        protected virtual void PaintBorder(GdiGraphics graphics, PainterBase painter)
        {
            if (borderVisible)
            {
            }
        }

        /// <summary>
        /// Subclasses return their own font and colours; the base gives default options.
        /// </summary>
        internal virtual PainterOptions GetPainterOptions(Cell cell)
        {
            return new PainterOptions();
        }

        #region Design Helpers

        /// <summary>
        /// It is used to apply the backcolor
        /// and foreground(depending the type of cell viwer) to a cell design area
        /// </summary>
        /// <param name="obj"></param>
        public virtual void ApplyAppearance(PainterBase painter, IPainterApplicable obj, Cell cell)
        {
        }

        #endregion

        /// <summary>
        /// Only drops the cell reference; the margins and border flag are kept.
        /// </summary>
        public void Dispose()
        {
            this.cell = null;
        }
    }
}
