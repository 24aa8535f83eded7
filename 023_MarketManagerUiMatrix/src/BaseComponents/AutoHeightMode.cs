namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// Defines how the row height should be adjusted when the width of a cell in the row will be substracted or added
    /// </summary>
    public enum AutoHeightMode
    {

        /// <summary>
        /// The row height is not adjusted.
        /// </summary>
        None = 0,
        /// <summary>
        /// one row height will be additionally added when the width is less (will be added) then or equal (will be subtracted) than a single cell contain no line breaks
        /// </summary>
        SingleRow = 1,

        /// <summary>
        /// one row height will be additionally added depending on the width of the column
        /// </summary>
        AllContent = 2
    }
}
