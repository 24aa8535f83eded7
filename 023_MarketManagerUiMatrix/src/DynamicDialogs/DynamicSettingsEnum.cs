namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    /// <summary>
    /// Settings that a grid settings dialog can show.
    /// </summary>
    public enum DynamicSettingsEnum
    {
        /// <summary>
        ///<para>Display the border around the matrix</para> 
        /// </summary>
        GridBorder = 0,

        /// <summary>
        ///<para>Display alternately colored rows in the matrix</para> 
        /// </summary>
        AlternateRows = 1,

        /// <summary>
        ///<para>Set a timer to sort the matrix after a defined interval</para> 
        /// </summary>
        SortInterval = 2,

        /// <summary>
        ///<para>Set a footer ar the top of the matrix</para> 
        /// </summary>
        HeaderFix = 3,

        /// <summary>
        ///<para>Set a header with the top of the matrix</para> 
        /// </summary>
        ColumnHeaderFix = 4,

        /// <summary>
        ///<para>Optimize the height of the rows in the matrix to the text size</para> 
        /// </summary>
        RowHeightOptimize = 5,

        /// <summary>
        /// Number of decimal places shown for values.
        /// </summary>
        DecimalPlaces = 6
    }
}
