namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// Defines how the cell size should be changed, when changing the cell text length
    /// </summary>
    public enum CellSizeChangeType
    {
        /// <summary>
        /// The text length handler in ValueCell handles only the other two members; None leaves the
        /// size unchanged.
        /// </summary>
        None = 0,
        ColumnWidthChange = 1,
        RowHeightChange = 2,
    }
}
