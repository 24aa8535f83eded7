/*
 * Event arguments that carry a parsed page update together with the request ID it belongs to, so
 * handlers can match the page to their request. Both are set once in the constructor and only read
 * afterwards.
 */
using System;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAPageUpdateEventArgs : EventArgs
	{
		private MSAPageUpdate m_PageUpdate = null;
		private GALSATO.MarketServer.Core.MarketServerRequestID m_MarketServerRequestID = null;

		public MSAPageUpdateEventArgs ( GALSATO.MarketServer.Core.MarketServerRequestID requestID, MSAPageUpdate upd )
		{
			m_MarketServerRequestID = requestID;
			m_PageUpdate = upd;
		}

		public MSAPageUpdate GetPageUpdate()
		{
			return m_PageUpdate;
		}

		public GALSATO.MarketServer.Core.MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
