/*
 * Records the last contribution state for one instrument, exchange, security type and destination:
 * the update time, the quote result and the request status. Clone returns a new instance with all
 * seven public fields copied by assignment.
 */
using System;

using MarketManager.Data.Contribution.Core;

namespace MarketManager.Data.Contribution.Quotes
{
    class QuoteStatistics : ICloneable
    {
        public string Instrument;
        public string Exchange;
        public int SecType;
        public string Destination;

        public DateTime LastUpdate;
        public ContributionQuoteResultType ContributionQuoteResult;
        public RequestStatusType RequestStatus;

        #region ICloneable Members

        //deep clone
        public object Clone()
        {
            QuoteStatistics newItem = new QuoteStatistics();
            newItem.Instrument = Instrument;
            newItem.Exchange = Exchange;
            newItem.LastUpdate = LastUpdate;
            newItem.Destination = Destination;
            newItem.SecType = SecType;
            newItem.ContributionQuoteResult = ContributionQuoteResult;
            newItem.RequestStatus = RequestStatus;
            return newItem;
        }
        #endregion
    }
}
