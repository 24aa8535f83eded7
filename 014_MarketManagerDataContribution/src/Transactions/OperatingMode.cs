namespace MarketManager.Data.Contribution.Transactions
{
    /// <summary>
    /// Operating mode of the implementation.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum OperatingMode
    {
        /// <summary>
        /// repeatable mode (default)
        /// </summary>
        Repeatable,
        /// <summary>
        /// non repeatable mode
        /// </summary>
        NonRepeatable
    }
}
