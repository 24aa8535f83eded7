/*
 * Contract for adding and removing IServiceSubscriber objects one at a time or all at once,
 * switching online and offline, and reporting availability, each as a bool.
 */
namespace GALSATO.MarketServer.Core
{
	// IServicePublisher 
	public interface IServicePublisher
	{
		// IServicePublisher.AddSubscriberService()
		bool AddSubscriberService(IServiceSubscriber s);

		// IServicePublisher.RemoveSubscriberService()
		bool RemoveSubscriberService(IServiceSubscriber s);
		bool RemoveAllSubscriberService();

		// IServicePublisher.SetOffline()
		bool SetOffline(); 

		// IServicePublisher.SetOnline()
		bool SetOnline();

		// IServicePublisher.IsAvailable()
		bool IsAvailable();
	}
}
