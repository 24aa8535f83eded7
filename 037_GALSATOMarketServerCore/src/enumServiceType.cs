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
		Generic = 10,
		// names the callers use for the same service types
		SVC_UNDEFINED = Unknown, Undefined = Unknown, UndefinedSubscriber = Unknown, Invalid = Unknown, MST_UNKNOWN = Unknown,
		SVC_PRICE = Price, Stock = Price, SnapShotService = Price,
		SVC_NEWS = News, MST_NEWS = News, NewsXML = News, NewsFlash = News,
		HTTP = Http,
		SVC_PDL = Page, PDL = Page, PdL = Page, WebUIPage = Page, StaticData = Page,
		SVC_CLIENT_NOTIFY = ClientNotify, Notify = ClientNotify,
		SVC_CONFIG = Config, MarketServerConfiguration = Config,
		SVC_CONTRIB = Contrib, Contributions = Contrib,
		SVC_EXCHANGE = Exchange, ExchangeSubscribe = Exchange,
		Trade = 11
	}

}
