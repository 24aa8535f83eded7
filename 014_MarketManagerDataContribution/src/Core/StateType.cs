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
        None = 98,
        NotApplicable = 99
    }
}
