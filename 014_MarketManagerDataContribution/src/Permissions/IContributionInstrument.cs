namespace MarketManager.Data.Contribution.Permissions
{
    /// <summary>
    /// Readable instance class which also describes the interface of abilities 
    /// of an instance implementation.
    /// 
    /// The only available property currently is:
    /// * Instrument
    /// (more in future)
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IContributionInstrument
    {

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <value>
        /// The instrument.
        /// </value>
        [System.Runtime.InteropServices.DispId(1200)]
        string Instrument { get; }


    }


}
