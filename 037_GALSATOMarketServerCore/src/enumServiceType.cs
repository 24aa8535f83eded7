namespace GALSATO.MarketServer.Core
{
	// NOTE: THESE ARE ORDERED AS IN THE MARKET TALK PROTOCOL ...
	public enum enumServiceType
	{
		/// <summary>
		/// Values match the protocol numbering; keep them explicit.
		/// </summary>
		Unknown = 0,
		Price = 1,
		News = 2,
		SymbolSearch = 3,
		Http = 4,
		Page = 5,
		ClientNotify = 6,
		Config = 7,
		Contrib = 8,
		Exchange = 9,
		Generic = 10
	}

}
