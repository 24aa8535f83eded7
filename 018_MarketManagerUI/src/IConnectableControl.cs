namespace MarketManager.Ui
{
    /// <summary>
    /// Schnittstelle für aktivierbare Controls.
    /// </summary>
    public interface IConnectableControl
    {
        /// <summary>
        /// Methode zum Disconnect des Control.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Methode zum Connect des Control.
        /// </summary>
        void Connect();
    }
}
