/*
 * Event data pairing a market service with the request ID being released; both are fixed at
 * construction and exposed only through getter methods, with no setters.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerReleaseRIDEventArgs.
	/// </summary>
	public class MarketServerReleaseRIDEventArgs : EventArgs
	{
		public MarketServerReleaseRIDEventArgs(MarketService ms, MarketServerRequestID requestID)
		{
			m_MarketServerRequestID = requestID ;
			m_MarketService = ms;
		}

		MarketService m_MarketService = null;
		MarketServerRequestID m_MarketServerRequestID= null;

		public MarketService GetMarketService()
		{
			return m_MarketService;
		}

		public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
