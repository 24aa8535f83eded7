/*
 * Trace log component codes 0 to 11; PublicAPI aliases Api (1), and News, declared last, is 11.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumTraceLogComponent
	{
		Admin = 0,
		Api = 1,
		Core = 2,
		Parser = 3,
		Protocol = 4,
		RawProtocol = 5,
		Permission = 6,
		Publisher = 7,
		Subscriber = 8,
		Application = 9,
		Updates = 10,
        PublicAPI = Api, News = 11, 
	}
}
