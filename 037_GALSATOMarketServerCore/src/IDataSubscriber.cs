namespace GALSATO.MarketServer.Core
{
	// This is how a publisher interfaces with a subscriber.
	public interface IDataSubscriber
	{
		// Interface with IDataPublisher ...
		void OnPublishDataUpdate(MarketServerRequestID requestID, MarketTalk msUpdate);
		/// <summary>
		/// Pushes a status change for a single request to the subscriber.
		/// </summary>
		void OnPublishDataStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus);
		/// <summary>
		/// Broadcasts carry no request id and go to every subscriber.
		/// </summary>
		void OnPublishBroadcast(MarketTalk mtBroadcast);

		// IDataSubscriber.SubscribeDataPublisher() from API -> Subscriber.SubscribeDataPublisher() -> Subscriber.SubscribeDataService()
		bool SubscribeDataPublisher( IDataPublisher s );

		// IDataSubscriber.UnsubscribeDataPublisher() from API -> DataSubscriber.UnsubscribeDataPublisher() -> DataSubscriber.UnsubscribeDataService()
		bool UnsubscribeDataPublisher( IDataPublisher s );

		// IDataSubscriber.UnsubscribeAllDataPublisher() from API -> DataSubscriber.UnsubscribeDataPublisher() -> DataSubscriber.UnsubscribeDataService()
		bool UnsubscribeAllDataPublisher();

		// Retrieve reference of name
		string GetName();

		// Retrieve credentials
		MarketServerCredentials GetCredentials();
	}
}
