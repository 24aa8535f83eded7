using System;
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Requests the trading hours of an instrument for a number of days (block MSC_TradingHours).
    /// The answer block declares no trading days yet (017's MSC_TradingHours has no members), so
    /// an answer gives an empty series for the instrument.
    /// </summary>
    public class TradingHoursParameters : InstrumentRequestParameters<MSC_TradingHours>
    {
        private readonly int days;

        public TradingHoursParameters(string id, string instrument, int days)
            : base(id, instrument, "MSC_TradingHours", null)
        {
            this.days = days;
        }

        protected override void OnAddParameters(List<RequestedBlockTypeParameter> parameters)
        {
            parameters.Add(new RequestedBlockTypeParameter("days", days.ToString()));
        }

        public TradingHoursSeries TradingHours
        {
            get { return Result == null ? null : new TradingHoursSeries(Instrument); }
        }
    }
}
