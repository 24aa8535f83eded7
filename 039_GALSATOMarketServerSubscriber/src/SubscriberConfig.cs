/*
 * Holds the XPath strings that locate the subscriber's market service and provider entries in the
 * configuration XML.
 */
using log4net;

namespace GALSATO.MarketServer.Subscriber
{
	class SubscriberConfig
	{
		public const string CONFIG_XPATH_MARKETSERVICES    = "//MarketServerConfig//MarketServerSubscriber/MarketServices/MarketService";
		public const string CONFIG_XPATH_PROVIDERS         = "//MarketServerConfig//MarketServerSubscriber/Providers/Provider";
	}
}
