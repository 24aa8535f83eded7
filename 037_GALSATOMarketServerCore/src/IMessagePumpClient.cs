/*
 * Callback contract with one handler each for subscribe, unsubscribe and contribute requests and
 * for published status, data and broadcasts. Each handler returns a bool, and GetName is declared
 * alongside them.
 */
namespace GALSATO.MarketServer.Core
{
	public interface IMessagePumpClient
	{
		bool OnProcessSubscribeData( MarketServerRequestID rid, MarketTalk mt, IDataSubscriber s, MarketServerCredentials msc );
		bool OnProcessUnsubscribeData( IDataSubscriber s, MarketServerRequestID rid );
		bool OnProcessContributeData( MarketServerRequestID rid, MarketTalk mt, IDataSubscriber s, MarketServerCredentials msc );

		bool OnProcessPublishStatus( MarketServerRequestID rid, MarketServerRequestStatus mts );
		bool OnProcessPublishData( MarketServerRequestID rid, MarketTalk mt );
		bool OnProcessPublishBroadcast( MarketTalk mt );

		string GetName();
	}
;}
