namespace GALSATO.MarketServer.Core
{
	// This is how a data publisher interfaces with the Core. ..
	public interface IDataPublisher
	{
		// IDataPublisher.SubscribeData() from Provider
		MarketServerRequestID SubscribeData(IDataSubscriber s, MarketServerCredentials msc, MarketTalk msRequest );

		// IDataPublisher.UnsubscribeData() from Provider
		bool UnsubscribeData(IDataSubscriber s, MarketServerRequestID rid );

		// Contribute data
		// IDataPublisher.ContributeData()
		bool ContributeData(IDataSubscriber s, MarketServerRequestID rid, MarketTalk mtContribution );
		
		// IDataPublisher.UnsubscribeAllData() from Provider
		bool UnsubscribeAllData( DataSubscriber s );

		// IDataPublisher.ProcessSubscriberQueue()
		int ProcessSubscriberQueue();

		// IDataPublisher.GetPublisherName() from Provider
		string GetPublisherName();

		// IDataPublisher.SetDataSource() from IMarketServerProvider
		bool SetDataSource( IDataSource _ids );
	}
}
