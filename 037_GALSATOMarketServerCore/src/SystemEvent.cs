namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// A new event starts with severity inf and type Unspecifed until the caller sets them.
    /// </summary>
    public class SystemEvent
    {
        public string Message;
        public _SystemEventSeverity EventSeverity = _SystemEventSeverity.inf;
        public _SystemEventType EventType = _SystemEventType.Unspecifed;
        public string Source;

        /// <summary>
        /// Members take the default ordinal values 0 to 5 in the order listed.
        /// </summary>
        public enum _SystemEventSeverity
        {
            dbg,
            inf,
            err,
            wrn,
            ftl,
            prm
        }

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
            Message_User
        }
    }
}
