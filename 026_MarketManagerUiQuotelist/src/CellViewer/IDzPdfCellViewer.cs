namespace MarketManager.Ui.Quotelist.CellViewer
{
    using Xceed.Grid;

    /// <summary>
    /// Schnittstelle für den Viewer, der das dzPdf symbol anzeigt
    /// </summary>
    public interface IDzPdfCellViewer
    {
        /// <summary>
        /// Gets whether at least one pdf download is possible for the given cell
        /// </summary>
        /// <param name="cell">Cell for which to download</param>
        /// <returns>true if any pdf is available, false otherwise</returns>
        bool HasPdf(Cell cell);

        /// <summary>
        /// Gets the key
        /// </summary>
        string Key { get; }
    }
}
