namespace MarketManager.Data.Contribution.Permissions
{
    /// <summary>
    /// Readable instance class which also describes the interface of abilities 
    /// of an instance implementation.
    /// 
    /// The only available property currently is:
    /// * Destination
    /// (more in future)
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IContributionDestination
    {

        /// <summary>
        /// Gets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        string Destination { [System.Runtime.InteropServices.DispId(1000)] get; }

    }

}
