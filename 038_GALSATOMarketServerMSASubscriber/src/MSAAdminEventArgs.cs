/*
 * Carries one admin reply to OnAdminEvent handlers: the request ID the reply belongs to and the
 * MSAAdminUpdate parsed from it. Both are set once by the constructor and read through the two
 * getters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "MSA")]
	public class MSAAdminEventArgs : EventArgs
	{
		private MSAAdminUpdate					m_AdminUpdate = null;
		private MarketServerRequestID			m_MarketServerRequestID = null;

		public MSAAdminEventArgs(MarketServerRequestID requestID, MSAAdminUpdate upd)
		{
			m_MarketServerRequestID = requestID;
			m_AdminUpdate = upd;
		}

    public MSAAdminUpdate GetAdminUpdate()
    {
        return m_AdminUpdate;
    }

    public MarketServerRequestID GetMarketServerRequestID()
    {
        return m_MarketServerRequestID;
    }
	}
}
