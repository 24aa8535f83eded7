/*
 * Single-method contract that accepts a MarketServiceStatus and reports success as a bool.
 */
namespace GALSATO.MarketServer.Core
{
	public interface IMarketServiceStatus
	{
		bool UpdateServiceStatus(MarketServiceStatus msServiceStatus);
	}
}
