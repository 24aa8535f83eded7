using System;
using Raldator.Common.Data;
using MarketManager.Data.Common;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Intraday request for every trade, bid and ask of an instrument, sent as tick events: trades
    /// fill the request's data series, bids and asks the two series given beside it.
    /// </summary>
    public class IntradayTradeBidAskParametersBase : IntradayParametersBase
    {
        public IntradayTradeBidAskParametersBase(string id, string instrument, SecType secType, DateTime startDateTime, DateTime endDateTime, int aggregateCount,
            IDataSeries tradeDataSeries, IDataSeries bidDataSeries, IDataSeries askDataSeries)
            : base(id, instrument, secType, startDateTime, endDateTime, new Period(TimeUnit.Tick, 0), TimeSeriesValues.Tick, false, aggregateCount, tradeDataSeries, TickType.AllTrades)
        {
            this.additionalDataSeries = new IDataSeries[] { bidDataSeries, askDataSeries };
        }

        public IDataSeries BidDataSeries
        {
            get { return this.additionalDataSeries[0]; }
        }

        public IDataSeries AskDataSeries
        {
            get { return this.additionalDataSeries[1]; }
        }

        /// <summary>
        /// Trades, bids and asks together.
        /// </summary>
        protected override string TickTypeAsString
        {
            get { return "TRADE_BID_ASK"; }
        }

        public override Type GetProtobufTradeType()
        {
            return typeof(protobuf.TickEvent);
        }

        public override IntradayParametersBase Clone()
        {
            return new IntradayTradeBidAskParametersBase(Id, Instrument, secType, startDateTime, endDateTime, aggregateCount, dataSeries, BidDataSeries, AskDataSeries);
        }
    }
}
