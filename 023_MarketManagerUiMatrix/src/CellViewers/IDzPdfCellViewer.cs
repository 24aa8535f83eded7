using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// A cell viewer that can show a pdf document for a cell
    /// </summary>
    public interface IDzPdfCellViewer
    {
        /// <summary>
        /// Tells whether a pdf is available for the given cell.
        /// </summary>
        bool HasPdf(MatrixCell cell);

        string Key { get; }
    }
}
