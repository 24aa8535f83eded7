namespace MarketManager.Data.Contribution.Transactions
{
    /// <summary>
    /// Holds the result of a committed transaction.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITransactionResult
    {

        /// <summary>
        /// Gets a value indicating whether this <see cref="TransactionResult"/> is success.
        /// </summary>
        /// <value>
        /// <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        [System.Runtime.InteropServices.DispId(3000)]
        bool Success { get; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        [System.Runtime.InteropServices.DispId(3001)]
        string ErrorMessage { get; }

    }
}
