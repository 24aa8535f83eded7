/*
 * Subclasses the subscriber API so that every market service it creates is an MSA service type,
 * and forwards service status changes to those services. The base API calls CreateMarketService to
 * build each service. The switch in CreateMarketService picks a specialised class by service type
 * and falls back to the generic MSAMarketService. Because of that fallback, the cast in
 * ProcessServiceStatus holds for every service this API creates. Suspend and Resume force the
 * provider offline or online and report failure as false rather than throwing.
 */
using System;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Subscriber;
using GALSATO.MarketServer.Core.Logging;
using System.Timers;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// Provides an example of a subclassed MSA
	/// </summary>
	public class MSAMarketServerAPI : MarketServerAPI
    {

        /// <summary>
        /// Static, so every instance of this API writes to the same logger.
        /// </summary>
        private static ILog log = LoggerFactory.GetLogger("MSA_API");

        /// <summary>
        /// Constructor
        /// </summary>
        public MSAMarketServerAPI()
            : base()
        {
			// Registered in the constructor so that status changes arriving through the base API
			// reach the service's own ServiceStatusUpdate from the first connection on.
			OnServiceStatusChange += new ServiceStatusHandler(ProcessServiceStatus);
        }

		/// <summary>
		/// MarketService ServiceStatusChange Event Callback handler.
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="msea"></param>
		private void ServiceStatusUpdate(object ms, MarketSvcStatusEventArgs msea)
		{
		    MSAMarketService msa = (MSAMarketService) StaticMarketService(msea.GetMarketServiceStatus().ServiceID-1);
			msa.ServiceStatusUpdate(msea.GetMarketServiceStatus().Available);
		}

		/// <summary>
		/// MarketServiceAPI ServiceStatusChange Event Callback handler.
		/// </summary>
		/// <param name="ms"></param>
		/// <param name="msea"></param>
		private void ProcessServiceStatus(MarketService ms, MarketSvcStatusEventArgs msea)
		{
			// The cast relies on CreateMarketService returning only MSAMarketService or its
			// subclasses.
			MSAMarketService msa = (MSAMarketService) ms;
			// Only the availability flag is passed on; the service reacts through its own
			// availability handlers.
			msa.ServiceStatusUpdate(msea.GetMarketServiceStatus().Available);
		}

        /// <summary>
        /// Defines market service classes for the Subscriber API to instantiate.  Called by the Subscriber API
        /// as a subclass may override its behavior.
        /// </summary>
        /// <param name="msType"></param>
        /// <param name="uServiceID"></param>
        /// <param name="strServiceName"></param>
        /// <param name="msParameterSet"></param>
        /// <param name="fCacheActive"></param>
        /// <returns></returns>
        protected override MarketService CreateMarketService(enumServiceType msType, uint uServiceID, string strServiceName, MarketServerParameterSet msParameterSet, bool fCacheActive)
		{
			MarketService ms = null;

			// Each branch passes the same arguments, so only the concrete class differs by service
			// type.
			switch(msType)
			{
				case enumServiceType.Stock:
					ms = new MSAMarketService_Price(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
				case enumServiceType.NewsXML:
					ms = new MSAMarketService_NewsXML(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
				case enumServiceType.HTTP:
					ms = new MSAMarketService_HTTP(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
                case enumServiceType.WebUIPage:
                    ms = new MSAMarketService_Page(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
                    break;
                case enumServiceType.Notify:
                    ms = new MSAMarketService_Notify(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
                    break;
                case enumServiceType.Config:
                    ms = new MSAMarketService_Config(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
                    break;
				case enumServiceType.Contrib:
					ms = new MSAMarketService_Contrib(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
				case enumServiceType.SymbolSearch:
					ms = new MSAMarketService_SymbolSearch(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
				case enumServiceType.Exchange:
					ms = new MSAMarketService_Exchange(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
                // Any other service type still gets an MSAMarketService, which keeps the cast in
                // ProcessServiceStatus valid.
                default:
					ms = new MSAMarketService(this, msType, uServiceID, strServiceName, msParameterSet, fCacheActive);
					break;
			}
			return ms;
        }

        /// <summary>
        /// Suspend API
        /// </summary>
        /// <returns></returns>
        public bool Suspend()
        {
            try
            {
                log.Info("MSA API will be suspended now ...", Component.General);
                // Any exception from the provider is logged below, and the caller sees false
                // instead of an exception.
                MyProvider.ForceOffline();
                return true;
            }
            catch (Exception exc)
            {
                log.Error("Suspend(): Exception: " + exc.Message, exc, Component.General);
                return false;
            }
        }

        /// <summary>
        /// Resume API 
        /// </summary>
        /// <returns></returns>
        public bool Resume()
        {
            try
            {
                log.Info("MSA API will be resumed now ...", Component.General);
                // Mirrors Suspend: the provider is forced online, and a failure is logged and
                // turned into false.
                MyProvider.ForceOnline();
                return true;
            }
            catch (Exception exc)
            {
                log.Error("Resume(): Exception: " + exc.Message, exc, Component.General);
                return false;
            }
        }
	}
}
