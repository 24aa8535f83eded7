/*
 * Base for server classes built on an MSAMarketService. The constructor hooks the service's
 * OnRequestUpdate event to a virtual handler that subclasses override, and Dispose unhooks that
 * handler and drops the service.
 */
using System;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.GenericServers
{
    public abstract class GenericServerBase : IDisposable
    {
        protected MSAMarketService service;
		protected MarketTalkIterator iterator;

		internal GenericServerBase(MSAMarketService service)
		{
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			this.service = service;
            this.service.OnRequestUpdate += service_OnRequestUpdate;
		}

		public MSAMarketService Service
		{
			get { return this.service; }
		}

		protected virtual void service_OnRequestUpdate(MarketService ms, MarketServerUpdateEventArgs objectUpdate)
		{
		}

		#region IDisposable Members

		public void Dispose()
		{
            if (this.service != null)
            {
                this.service.OnRequestUpdate -= service_OnRequestUpdate;
                // After Dispose, Service returns null and a second Dispose does nothing.
                this.service = null;
            }
		}
		#endregion
	}
}
