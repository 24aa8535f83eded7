namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// defines the type of the element, that should represent a column
    /// </summary>
    public enum ColumnType
    {
        /// <summary>
        /// a value column as the conatiner for the major values of the table
        /// </summary>
        ValueColumn = 0,

        /// <summary>
        /// a header column that is mainly defined to help the user to letterate the value columns
        /// </summary>
        HeaderColumn = 1

    }
}
