/*
 * Describes one system event as a mutable record of message text, source, severity and event type.
 * Both nested enums add alias names that share the values of their primary members.
 */
namespace GALSATO.MarketServer.Core
{
    public class SystemEvent
    {
        /// <summary>
        /// Message and Source have no initializer, so they stay null until a caller sets them.
        /// </summary>
        public string Message;
        /// <summary>
        /// New events start with inf severity and the Unspecifed type.
        /// </summary>
        public _SystemEventSeverity EventSeverity = _SystemEventSeverity.inf;
        public _SystemEventType EventType = _SystemEventType.Unspecifed;
        public string Source;

        /// <summary>
        /// Values run dbg 0 through prm 5, so err (2) sits below wrn (3); ordering comparisons on
        /// this enum do not follow severity.
        /// </summary>
        public enum _SystemEventSeverity
        {
            dbg,
            inf,
            err,
            wrn,
            ftl,
            prm,
        	/// <summary>
        	/// Info, Warning and Error equal inf, wrn and err, so equality checks treat each pair
        	/// as one value.
        	/// </summary>
        	Info = inf, Warning = wrn, Error = err
        }

        /// <summary>
        /// The primary members take consecutive values from Unspecifed 0 to Message_User 15.
        /// </summary>
        public enum _SystemEventType
        {
            Unspecifed,
            Provider_ConnectionError,
            Provider_Connected,
            Provider_Disconnected,
            MarketService_Available,
            MarketService_Unavailable,
            Logon_SerialNumberInvalid,
            Logon_Accepted,
            Logon_NotPermissioned,
            Logon_ResourceExceeded,
            Session_Accepted,
            Session_Confirm,
            Session_Rejected,
            SessionManager_Temporary_Unreachable,
            Message_System,
            Message_User,
        	// names the callers use for the same events, and the ones with no counterpart
        	MSAPI_SYSTEMEVENT_Logon_OK = Logon_Accepted, ProviderOnLine = Logon_Accepted,
        	MSAPI_SYSTEMEVENT_Logon_FailedNotPermissioned = Logon_NotPermissioned, ErrorNotPermissioned = Logon_NotPermissioned,
        	MSAPI_SYSTEMEVENT_Logon_FailedResourceExceeded = Logon_ResourceExceeded,
        	WarningNotPermissioned = Logon_SerialNumberInvalid,
        	ProviderLost = Provider_Disconnected,
        	MSAPI_SYSTEMEVENT_Logon_SessionAccepted = Session_Accepted, SessionManager_Accepted = Session_Accepted,
        	MSAPI_SYSTEMEVENT_Logon_SessionToBeConfirmed = Session_Confirm,
        	MSAPI_SYSTEMEVENT_Logon_SessionRejected = Session_Rejected, SessionManager_Rejected = Session_Rejected, SYSTEM_EVT_SESSIONREJECT = Session_Rejected, Reject = Session_Rejected,
        	MSAPI_SYSTEMEVENT_SessionServer_Failover = SessionManager_Temporary_Unreachable, SessionManager_Connection_Lost = SessionManager_Temporary_Unreachable,
        	ProviderLogonRejected,
        	MSAPI_SYSTEMEVENT_Logon_FailedWrongPass = ProviderLogonRejected,
        	SessionManager_Timeout
        }
    }
}
