namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Defines the barstyle
    /// </summary>
    public enum BarCellViewerType
    {
        /// <summary>
        /// Where the bar starts in its cell; Unknown is the default.
        /// </summary>
        Unknown = 0,
        Center = 1,
        Left = 2,
        Right = 3
    }
}
