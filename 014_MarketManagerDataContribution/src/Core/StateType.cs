namespace MarketManager.Data.Contribution.Core
{
    /// <summary>
    /// The sequential values are set by order; None and NotApplicable are fixed at 98 and 99.
    /// </summary>
    public enum StateType
    {
        Available,
        Unavailable,
        Initialising,
        StoppedDueProcessingError,
        InitialStopped,
        UserStop,
        ConfigHalt,
        ThrottleWarning,
        ThrottleExceeded,
        // The add-in's ribbon (019) also names these states; the store raises none of them.
        Connected,
        NotStarted,
        Published,
        None = 98,
        NotApplicable = 99
    }
}
