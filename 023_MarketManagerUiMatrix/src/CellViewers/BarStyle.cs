namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Defines the barstyle
    /// </summary>
    public enum BarStyle
    {
        /// <summary>
        /// found the left border
        /// </summary>
        Default = 0,

        /// <summary>
        /// found the left border
        /// </summary>
        Near = 1,

        /// <summary>
        /// found the center
        /// </summary>
        Center = 2,

        /// <summary>
        /// found the right border
        /// </summary>
        Far = 3
    }
}
