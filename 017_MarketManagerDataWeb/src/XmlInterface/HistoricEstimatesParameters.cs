using MarketManager.Data.Common.CentralObjects;
using MarketManager.Data.Common.Commands;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Web.XmlInterface.Parsers;
using MarketManager.Data.Web.XmlInterface.VhdXmlServices;

namespace MarketManager.Data.Web.XmlInterface
{
    public class HistoricEstimatesParameters : InstrumentRequestParameters<STK_HistoricEstimates>
    {
        /// <summary>
        /// Passes the block name "STK_HistoricEstimates" to the base request, with null for the
        /// last argument; id and instrument are handed on unchanged.
        /// </summary>
        public HistoricEstimatesParameters(string id,string instrument) : base(id, instrument, "STK_HistoricEstimates", null)
        {


        }
    }
}
