namespace MarketManager.Ui
{
    /// <summary>
    /// Provides functionality to support usability of tooltip. Tooltip can appear on certain 
    /// special areas of a cell. This interface can be used to check whether these areas exists.
    /// </summary>
    public interface IToolTipSupported
    {
        /// <summary>
        /// Checks if any special area exists (e.g. a change bar)
        /// </summary>
        bool IsToolTipSupported { get; }
    }
}
