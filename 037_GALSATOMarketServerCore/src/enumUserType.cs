namespace GALSATO.MarketServer.Core
{
	// enumeration of a MarketTalk user's class
	// This doesn't really relate to anything in our new Permissioning System, where there are
	// server based permission rules stating who is permissioned to get what data ..
	public enum enumUserType
	{
		/// <summary>
		/// User class in MarketTalk; the note above says it is unrelated to the server-based
		/// permission rules.
		/// </summary>
		Standard = 0,
		Administrator = 1,
		AdminUser = Administrator
	}
}
