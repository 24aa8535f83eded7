namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Defines, whether to use columns or rows for calculation
    /// </summary>
    public enum CompareBarType
    {
        /// <summary>
        /// Whether bar values are compared within a column or within a row.
        /// </summary>
        Column = 0,

        Row = 1
    }
}
