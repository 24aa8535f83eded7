/*
 * Pairs a request ID with the MSAConfigUpdate built from its reply, for passing configuration data
 * to event handlers. Both values are fixed at construction and exposed through getters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "MSA")]
	public class MSAConfigEventArgs : EventArgs
	{
		private MSAConfigUpdate						m_ConfigUpdate = null;
		private MarketServerRequestID			m_MarketServerRequestID = null;

		public MSAConfigEventArgs(MarketServerRequestID requestID, MSAConfigUpdate upd)
		{
			m_MarketServerRequestID = requestID;
			m_ConfigUpdate = upd;
		}

    public MSAConfigUpdate GetConfigUpdate()
    {
        return m_ConfigUpdate;
    }

    public MarketServerRequestID GetMarketServerRequestID()
    {
        return m_MarketServerRequestID;
    }
	}
}
