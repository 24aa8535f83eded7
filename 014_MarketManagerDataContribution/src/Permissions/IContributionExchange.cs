namespace MarketManager.Data.Contribution.Permissions
{
    /// <summary>
    /// Readable instance class which also describes the interface of abilities 
    /// of an instance implementation.
    /// 
    /// he only available property currently is:
    /// * Exchange
    /// (more in future)
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IContributionExchange
    {

        /// <summary>
        /// Gets the exchange.
        /// </summary>
        /// <value>
        /// The exchange.
        /// </value>
        [System.Runtime.InteropServices.DispId(1100)]
        string Exchange { get; }

    }

}
