namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// Variants of the application start screen.
    /// </summary>
    public enum AppStartscreenType
    {
        /// <summary>
        /// Zero is Unknown, so a default-initialized value selects no variant.
        /// </summary>
        Unknown = 0,
        GALSATO = 1,
        GIS = 2
    }
}
