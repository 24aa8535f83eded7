namespace GALSATO.MarketServer.Core
{
	// NOTE: THESE ARE ORDERED AS IN THE MARKET TALK PROTOCOL ...
	public enum enumRequestStatus
	{
		/// <summary>
		/// Values are implicit and sequential, so inserting or reordering a member changes every
		/// wire value after it.
		/// </summary>
		NotDefined = 0,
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
		Requested,
		ThrottleWarning,
		ThrottleExceeded,
		ThrottleInformation,
		NotPermissionedSymbol,
		NotPermissionedExchange,
		NotPermissionedSecType,
		InvalidParameters,
		
		Session_Accepted,
		Session_Rejected,
		Session_Confirm,

		// names the callers use for the same statuses
		GALSATO_STATUS_OK = Ok,
		GALSATO_STATUS_REQUEST_ACCEPTED = QueryAccepted,
		GALSATO_STATUS_IN_PROGRESS = QueryInProgress,
		GALSATO_STATUS_REQUEST_INVALID = InvalidRequest,
		GALSATO_STATUS_REQUEST_FAILED = InternalError,
		GALSATO_STATUS_REQUEST_REFUSED = AlreadyRequested,
		ReasonAlreadyRequested = AlreadyRequested,
		ReasonServiceOutage = ServiceOutage,
		ReasonNoInstrumentsMatched = NotFound
	}
}
