/*
 * Status codes for a contribution request. Values 0 to 20 run in sequence, internal states start
 * at 21, add-in states start at 50, and Unknown is 99. QuoteStatePanel stores these as ints in its
 * DETAILEDSTATE cell, so renumbering any member changes what existing grids display.
 */
namespace MarketManager.Data.Contribution.Core
{
    public enum RequestStatusType
    {

        NotDefined,
        Ok,
        NotLoggedOn,
        Stale,
        AlreadyRequested,
        NotRequested,
        NoPermission,
        Rename,
        ResourceExceeded,
        RequestDelayed,
        Delete,
        Timeout,
        NotFound,
        InvalidRequest,
        ServiceOutage,
        InternalError,
        ServiceNotAvaiable,
        FunctionNotImplemented,
        QueryAccepted,
        QueryInProgress,
        QueryCompleted,

        //Internal
        Requested = 21,
        ThrottleWarning = 22,
        ThrottleExceeded = 23,
        NotPermissionedSymbol = 24,
        NotPermissionedExchange = 25,
        NotPermissionedSecType = 26,
        InvalidParameters = 27,

        //Addin specific status
        NoUpdate = 50,
        Initialising = 51,
        StoppedDueProcessingError = 52,
        InitialStopped = 53,
        UserStop = 54,
        ConfigHalt = 55,
        NoServicePermission = 56,
        Unknown = 99

    }
}
