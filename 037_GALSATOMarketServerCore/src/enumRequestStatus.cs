/*
 * Request status codes take their values from declaration order, so Ok is 1, InvalidParameters 28
 * and Session_Confirm 31. Inserting a member shifts every value after it. The aliases map other
 * names onto these values and add none. The block from 100 up has values of its own.
 */
namespace GALSATO.MarketServer.Core
{
	// NOTE: THESE ARE ORDERED AS IN THE MARKET TALK PROTOCOL ...
	public enum enumRequestStatus
	{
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
		/// <summary>
		/// Throttle statuses are 22, 23 and 24, and the three NotPermissioned statuses that follow
		/// are 25 to 27.
		/// </summary>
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
		/// <summary>
		/// Because these share values with the members above, a switch cannot list an alias beside
		/// its target, and ToString on such a value may return either name.
		/// </summary>
		GALSATO_STATUS_REQUEST_ACCEPTED = QueryAccepted,
		GALSATO_STATUS_IN_PROGRESS = QueryInProgress,
		GALSATO_STATUS_REQUEST_INVALID = InvalidRequest,
		GALSATO_STATUS_REQUEST_FAILED = InternalError,
		GALSATO_STATUS_REQUEST_REFUSED = AlreadyRequested,
		ReasonAlreadyRequested = AlreadyRequested,
		ReasonServiceOutage = ServiceOutage,
		ReasonNoInstrumentsMatched = NotFound,
		OK = Ok, Available = Ok,
		OK_INSTRUMENT_AVAILABLE_NO_LONGER = Rename,
		OK_NUMRECORDS = QueryCompleted, DataComplete = QueryCompleted, Completed = QueryCompleted,
		ERROR_FATAL_API = InternalError,
		ERROR_FATAL_NOT_ENTITLED = NoPermission, NotPermissioned = NoPermission, Rejected = NoPermission,
		ERROR_AUTHENTICATION = NotLoggedOn, ErrorAuthorization = NotLoggedOn, NotConnected = NotLoggedOn,
		ERROR_BAD_REQUEST = InvalidRequest,
		ERROR_SERVER_COULD_NOT_COMPLETE_REQUEST = ServiceOutage, NetworkDown = ServiceOutage,
		ERROR_CLIENT_COULD_NOT_COMPLETE_REQUEST = NotFound,
		NotAvailable = ServiceNotAvaiable,
		ErrorParameters = InvalidParameters,
		InProgess = QueryInProgress, PendingRequest = QueryAccepted, Subscribed = Requested,
		PendingRefresh = Stale, Expired = Delete, NotSubscribed = NotRequested,
		RequestTimeout = Timeout, TimeOut = Timeout, SaturationPrevention = ResourceExceeded,
		SessionAccepted = Session_Accepted, SessionRejected = Session_Rejected,
		MS_STS_NOERROR = Ok, MS_STS_NOTPERMISSIONED = NoPermission, MS_STS_UNKNOWNNAME = NotFound,
		REQUEST_NOPERMISSIONS = NoPermission, REQUEST_INITIAL_UNAVAILABLE = NotFound, REQUEST_CYCLICAL_UNAVAILABLE = ServiceOutage,
		REQUEST_COMPLETE = QueryCompleted, REQUEST_FAILED = NotFound, REQUEST_RELEASED = NotRequested,

		// statuses the callers name that have no counterpart above
		OK_CLOSING_CONNECTIONS = 100,
		/// <summary>
		/// Values count up from 100, so OK_NO_STREAMING is 101 and SessionRejectedExclusive, the
		/// last, is 112.
		/// </summary>
		OK_NO_STREAMING,
		OK_LIVE,
		ERROR_FATAL_REQUEST_TRANSLATION,
		ERROR_BACKEND_PERMISSIONS,
		ERROR_BACKEND_AUTH_FAILED,
		ERROR_WRONG_HTTP_PASSWORD,
		ERROR_CLIENT_RESET_REQUEST,
		ERROR_CACHE_RESET_REQUEST,
		DataUpdate,
		PendingUpdate,
		SessionDown,
		SessionRejectedExclusive
	}
}
