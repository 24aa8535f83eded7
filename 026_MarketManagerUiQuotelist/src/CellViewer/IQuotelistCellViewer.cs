namespace MarketManager.Ui.Quotelist.CellViewer
{
    using System.Drawing;
    using Raldator.Gdi;
    using MarketManager.Ui.Look;
    using Xceed.Grid;

    /// <summary>
    /// Schnittstelle für die Quotelist Zellen Viewer
    /// </summary>
    public interface IQuotelistCellViewer
    {
        /// <summary>
        /// Zeichnet die Zelle
        /// </summary>
        /// <param name="cell">Die zu zeichnende Zelle</param>
        /// <param name="cellColumn">Die ursprüngliche Spalte der Zelle</param>
        /// <param name="graphics">Gdi Graphics Object</param>
        /// <param name="bounds">Die Zeichenfläche</param>
        void PaintCell(Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds);

        /// <summary>
        /// Gets or sets the painter responsible for rendering the cell value
        /// </summary>
        PainterBase ValuePainter { get; set; }
    }
}
