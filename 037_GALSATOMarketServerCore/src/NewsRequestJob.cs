/*
 * Holds a request ID and its MarketTalk request together; both fields start null.
 */
namespace GALSATO.MarketServer.Core
{
	public class NewsRequestJob
	{
		public MarketServerRequestID Rid = null;
		public MarketTalk Request = null;

		public NewsRequestJob() { }
	}
}
