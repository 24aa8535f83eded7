/*
 * Requests historic estimates for one instrument, passing the block name "STK_HistoricEstimates"
 * and null to the base constructor.
 */
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class HistoricEstimatesParameters : InstrumentRequestParameters<STK_HistoricEstimates>
    {
        public HistoricEstimatesParameters(string id,string instrument) : base(id, instrument, "STK_HistoricEstimates", null)
        {


        }
    }
}
