namespace MarketManager.Data.Contribution
{
    /// <summary>
    /// Rules for when contributed data is deleted.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ContributionDataDeleteMode
    {
        OnEmptyValue,
        ExplicitAndEmptyValue,
        OnlyExplicit,
        // 019's add-in sets it.
        FeedbackOnly

    }


    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ContributionActionType
    {
        TryPut,
        TryDelete,
        Put,
        Delete,
        /// <summary>
        /// Fixed at 99 so the value stays apart from the ordered actions above.
        /// </summary>
        Unknown = 99
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ContributionDataMode
    {
        OnlyChanges,
        All,
        StoreDefault,
        Unknown,
        // 019's add-in sets it.
        RealtimeAndFeedback,
        // The modes 019's put functions name (galsatoPutRecord, galsatoPutPage) and its formula parser's default.
        Insert,
        Locked,
        Clear,
        standard
    }


    /// <summary>
    /// Stopped is pinned to 2, so no member has the value 1.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ContributionOperatingMode
    {

        Running,
        Stopped = 2
    }

    /// <summary>
    /// Member names keep their casing, so changing them changes any text form read or written.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum ContributionDestinations
    {
        LOCAL,
        CUSTOMER,
        GLOBAL,
        // The destinations 019's galsatoPutPage description names.
        Jsonp,
        Server,
        Client
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ContributionStoreMessageType
    {
        Information,
        Warning,
        Error
    }

}
