namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Class responsible for providing unique Publisher Group ID's
	/// </summary>
	public class PublisherGroupManager
	{
		/// <summary>
		/// Never returned by AssignPublisherGroupID, since that starts at 1000 and counts up.
		/// </summary>
		public const int InvalidPublisherGroupID = -1;
		private static int m_nNextAvailablePublisherGroupID = 1000;
		
		public PublisherGroupManager()
		{}
		
		public static int AssignPublisherGroupID()
		{
			// The increment is not atomic, so two threads calling at the same time can get the
			// same ID. IDs start at 1000 per process, and past int.MaxValue the counter wraps to
			// negative values.
			return m_nNextAvailablePublisherGroupID++;
		}
	}
}
