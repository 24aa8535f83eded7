namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServiceStatus.
	/// </summary>
	public class MarketServiceStatus : MarketTalk
	{
		public readonly bool Available;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="uServiceID"></param>
		/// <param name="fAvailable"></param>
		/// <param name="msUpdate"></param>
		public MarketServiceStatus(uint uServiceID, bool fAvailable, MarketTalk msUpdate)
			: base(msUpdate)
		{
			// The copy constructor copies the source message's header and body, and then the
			// service ID is overwritten.
			Available = fAvailable;
			Header.ServiceID = uServiceID;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="uServiceID"></param>
		/// <param name="fAvailable"></param>
		public MarketServiceStatus(uint uServiceID, bool fAvailable)
		{
			// Builds a header-only status message, with no body, carrying the service ID and the
			// availability flag.
			Available = fAvailable;
			Header = new MarketTalkHeader();
			Header.ServiceID = uServiceID;
		}
	}
}
