namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Defines the upcoming order of the table cell values
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// None means the column is not sorted.
        /// </summary>
        None = 0,
        Ascending = 1,
        Descending = 2
    }
}
