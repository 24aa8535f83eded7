/*
 * Wraps the MarketServiceStatus that MarketService.ProcessServiceStatus hands to
 * OnServiceStatusChange handlers; the constructor sets it once and the getter returns it
 * unchanged.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketSvcStatusEventArgs.
	/// </summary>
	public class MarketSvcStatusEventArgs : EventArgs
	{
		private MarketServiceStatus m_MarketServiceStatus = null;
	
		/// <param name="status"></param>
		public MarketSvcStatusEventArgs(MarketServiceStatus status)
		{
			m_MarketServiceStatus = status;
		}

		public MarketServiceStatus GetMarketServiceStatus()
		{
			return m_MarketServiceStatus;
		}
	}
}
