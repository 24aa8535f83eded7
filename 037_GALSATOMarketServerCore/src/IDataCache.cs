namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Per-request cache of market data, used to build recaps for new subscribers and broadcasts.
	/// </summary>
	public interface IDataCache
	{
		bool Reset();
		bool UpdateCacheData( MarketTalk mtUpdate );
		bool UpdateCacheStatus( MarketServerRequestStatus msrs );
		MarketTalk GenerateRecap( MarketServerRequestID rid, uint uServiceID );

		// Build a MarketTalk object to be used as a recap for the Broadcasts
		MarketTalk BuildBroadcastRecap( uint uServiceID );

		bool IsComplete();
		string DumpXML();
		string DumpAsText();

		galsatoPermission GlobalPermission { get; }
		string Request { get; }
		bool Broadcast { get; }
		uint SecurityType { get; }
	}
}
