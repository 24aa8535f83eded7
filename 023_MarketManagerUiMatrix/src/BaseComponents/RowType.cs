namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// defines the type of the element, that should represent a row
    /// </summary>
    public enum RowType
    {
        /// <summary>
        /// a value row as the conatiner for the major values of the table
        /// </summary>
        ValueRow = 0,

        /// <summary>
        /// Row kinds besides ValueRow, matching the cell kinds in CellType.
        /// </summary>
        TextRow = 1,

        SpacerRow = 2,

        HeaderRow = 3

    }
}
