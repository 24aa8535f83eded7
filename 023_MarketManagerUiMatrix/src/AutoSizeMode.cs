namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Defines the AutoSizeMode the leoad manager should use to set the size of the MarketManager control
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// the width will be equal depending on the location 
        /// </summary>
        Default = 0,

        /// <summary>
        /// the width will be equal depending on the location 
        /// </summary>
        FixedSize = 1,

        /// <summary>
        /// the width will be equal depending on the width of the table
        /// </summary>
        FittedSize = 2,

        /// <summary>
        /// the width will be equal depending on the content 
        /// </summary>
        OptimizeSize = 3,

        /// <summary>
        /// the width of the columns will be approximately equal
        /// </summary>
        ApproximatelyEqualSize = 4,

        /// <summary>
        /// the max needed width of the columns will be approx equal
        /// </summary>
        MaxFittedSize = 5

    }

}
