namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// Adefine the available cell types
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// initial value
        /// </summary>
        None = 0,

        /// <summary>
        /// the cell type which contain the main values of the table
        /// </summary>
        ValueCell = 1,

        /// <summary>
        /// this cell will contain only texts
        /// </summary>
        TextCell = 2,

        /// <summary>
        /// this cell will contain no values, just a tiny spacer
        /// </summary>
        SpacerCell = 3,

        /// <summary>
        /// this is a header which is fixed to the table in either horizontal or vertical direction
        /// </summary>
        ColumnHeaderCell = 4,

        /// <summary>
        /// this is a header which is fixed to the table in either horizontal or vertical direction
        /// </summary>
        RowHeaderCell = 5,

        /// <summary>
        /// this is the cell in the upper left corner, that shows either the row- or column heading
        /// </summary>
        CornerCell = 6
    }
}
