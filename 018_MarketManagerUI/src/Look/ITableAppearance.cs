namespace MarketManager.Ui.Look
{
    /// <summary>
    /// The look of a table: its default font and colours, the selection, the column headers and
    /// the grid lines (the members the matrix, quote list and search tables share).
    /// </summary>
    public interface ITableAppearance : IDefaultFontAppearance, IDefaultColorsAppearance, ISelectionColorsAppearance, ITableHeaderAppearance, ITableGridColorAppearance
    {
    }
}
