/*
 * Message origins with explicit values 0 to 8. MessageSource_NotDefined, 0, is the default, and 7
 * and 8 are the two service-status sources.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumMessageSource
	{
		MessageSource_NotDefined = 0,
		MessageSource_SubscribeData = 1,
		MessageSource_ContributeData = 2,
		MessageSource_UnsubscribeData = 3,
		MessageSource_PublishBroadcast = 4,
		MessageSource_PublishData = 5,
		MessageSource_PublishStatus = 6,
		MessageSource_PublishServiceStatus = 7,
		MessageSource_MarketServiceServiceStatus = 8
	}
}
