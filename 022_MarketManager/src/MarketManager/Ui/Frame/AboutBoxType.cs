namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// Variants of the about box.
    /// </summary>
    public enum AboutBoxType
    {
        /// <summary>
        /// Zero is Unknown, so a default-initialized value selects no variant.
        /// </summary>
        Unknown = 0,
        GALSATO = 1,
        GIS = 2
    }
}
