/*
 * Symbol search result message that only copies a MarketTalk and adds no fields.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSASymbolSearchUpdate : GALSATO.MarketServer.Core.MarketTalk
	{
		public MSASymbolSearchUpdate( GALSATO.MarketServer.Core.MarketTalk msUpdate ) : base( msUpdate )
		{
		}
	}
}
