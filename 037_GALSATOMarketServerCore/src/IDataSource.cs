namespace GALSATO.MarketServer.Core
{
	// This is how a data publisher interfaces with market talk servers.
	public interface IDataSource
	{
		// IDataSubscriber.SubscribeData()
		bool SubscribeDataFromDataSource( IDataSubscriber s, MarketServerRequestID rid, MarketServerCredentials msc, MarketTalk msRequest );

		// IDataSubscriber.UnsubscribeData()
		bool UnsubscribeDataFromDataSource( IDataSubscriber s, MarketServerRequestID rid );

		/// <summary>
		/// Sends a contribution to the data source on behalf of the subscriber, for the given
		/// request id.
		/// </summary>
		bool ContributeDataToDataSource( IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution );

		bool DataSourceAvailable { get; }
		string DataSourceName { get; }
	}
}
