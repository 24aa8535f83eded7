namespace MarketManager.Ui
{
    /// <summary>
    /// interface to support control DisplayChanged event
    /// </summary>
    public interface INotifyDisplay
    {
        /// <summary>
        /// Called with true when the control becomes visible and false when hidden.
        /// </summary>
        void DisplayChanged(bool isDisplayed);
    }
}
