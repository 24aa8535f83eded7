/*
 * Event arguments that carry a quote update together with the request ID it answers, so handlers
 * can match the quote to their request. Both are set once in the constructor and only read
 * afterwards.
 */
using System;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAQuoteUpdateEventArgs : EventArgs
	{
		private MSAQuoteUpdate m_QuoteUpdate = null;
		private GALSATO.MarketServer.Core.MarketServerRequestID m_MarketServerRequestID = null;

		public MSAQuoteUpdateEventArgs ( GALSATO.MarketServer.Core.MarketServerRequestID requestID, MSAQuoteUpdate upd )
		{
			m_MarketServerRequestID = requestID;
			m_QuoteUpdate = upd;
		}

		public MSAQuoteUpdate GetQuoteUpdate()
		{
			return m_QuoteUpdate;
		}

		public GALSATO.MarketServer.Core.MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
