/*
 * Audit action codes, numbered from 0 in declaration order with LOGON first.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumAuditAction
	{
		LOGON = 0,
		LOGOFF,
		REQ,
		REL,
		SESSION_REQUEST,
		SESSION_REJECT,
		SESSION_ACCEPT,
		SESSION_CONFIRM
	}
}
