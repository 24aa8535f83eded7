using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerUpdateEventArgs.
	/// </summary>
	public class MarketServerUpdateEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are set once in the constructor and never changed, so handlers see the same
		/// request and message the publisher passed.
		/// </summary>
		MarketTalk m_MarketServerUpdate = null;
		MarketServerRequestID m_MarketServerRequestID = null;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="requestID">RequestID object</param>
		/// <param name="upd">market server response message</param>
		public MarketServerUpdateEventArgs(MarketServerRequestID requestID, MarketTalk upd)
		{
			m_MarketServerRequestID = requestID;
			m_MarketServerUpdate = upd;
		}

		/// <summary>
		/// Returns the message as passed in, so a handler that changes it changes what later
		/// handlers see.
		/// </summary>
		public MarketTalk GetMarketServerUpdate()
		{
			return m_MarketServerUpdate;
		}

		public MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
