/*
 * Holds one slot's data: where the message came from, the publisher and subscriber endpoints, and
 * the request-related objects. Reset returns the slot to an empty, unavailable state.
 */
namespace GALSATO.MarketServer.Core
{
    public class QueuedMessage
    {
        public enumMessageSource src;
        public IDataPublisher pub;
        public IDataSubscriber sub;
        public MarketTalk mt;
        public MarketServerRequestStatus msrs;
        public MarketServerRequestID rid;
        public MarketServerCredentials msc;
        public MarketService ms;

        public bool available;

        /// <summary>
        /// Clears every reference so the slot holds none of the previous message's objects, sets
        /// the source to MessageSource_NotDefined and marks the slot not available.
        /// </summary>
        public void Reset()
        {
            src = enumMessageSource.MessageSource_NotDefined;
			pub = null;
            sub = null;
            mt = null;
            msrs = null;
            rid = null;
            msc = null;
            ms = null;
            available = false;
        }

    }
}
