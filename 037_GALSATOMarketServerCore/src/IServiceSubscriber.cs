namespace GALSATO.MarketServer.Core
{
	// IServiceSubscriber
	public interface IServiceSubscriber
	{
		// IServiceSubscriber.OnPublisherServiceAvailable()
		void OnPublisherServiceAvailable(IServicePublisher obj);

		// IServiceSubscriber.OnPublisherServiceUnavailable()
		void OnPublisherServiceUnavailable(IServicePublisher obj);

		// IServiceSubscriber.SubscribePublisherService()
		bool SubscribePublisherService(IServicePublisher s);

		// IServiceSubscriber.UnsubscribePublisherService()
		bool UnsubscribePublisherService(IServicePublisher s);

		// IServiceSubscriber.UnsubscribeAllPublisherService()
		bool UnsubscribeAllPublisherService();

		// IServiceSubscriber.ProcessBroadcast()
		bool ProcessBroadcast(IServicePublisher s, MarketTalk mtBroadcast);

		// IServiceSubscriber.GetName()
		string GetName();
	}
}
