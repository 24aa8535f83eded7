/*
 * Event arguments that pair a symbol search update with the request ID it answers. Both are fixed
 * in the constructor and returned by GetUpdate and GetMarketServerRequestID, so handlers can route
 * each result to its request.
 */
using System;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSASymbolSearchUpdateEventArgs : EventArgs
	{
		private MSASymbolSearchUpdate m_SymbolSearchUpdate = null;
		private GALSATO.MarketServer.Core.MarketServerRequestID m_MarketServerRequestID = null;

		public MSASymbolSearchUpdateEventArgs ( GALSATO.MarketServer.Core.MarketServerRequestID requestID, MSASymbolSearchUpdate upd )
		{
			m_MarketServerRequestID = requestID;
			m_SymbolSearchUpdate = upd;
		}

		public MSASymbolSearchUpdate GetUpdate()
		{
			return m_SymbolSearchUpdate;
		}

		public GALSATO.MarketServer.Core.MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
