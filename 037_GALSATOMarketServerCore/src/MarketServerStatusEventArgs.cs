/*
 * Event data pairing a request ID with the decoded status received for it; both are set once in
 * the constructor and read back through getter methods.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerStatusEventArgs.
	/// </summary>
	public class MarketServerStatusEventArgs : EventArgs
	{
		public MarketServerStatusEventArgs(MarketServerRequestID requestID, MarketServerRequestStatus status)
		{
			m_MarketServerRequestID = requestID ;
			m_MarketServerStatus = status;
		}

		MarketServerRequestStatus m_MarketServerStatus = null;
		MarketServerRequestID m_MarketServerRequestID= null;

		public MarketServerRequestStatus GetMarketServerStatus()
		{
			return m_MarketServerStatus;
		}

		public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
