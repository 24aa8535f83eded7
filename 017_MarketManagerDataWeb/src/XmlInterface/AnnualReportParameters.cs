/*
 * Requests the "STK_AnnualReport" block for one instrument in a given language, adding only the
 * block key.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class AnnualReportParameters : InstrumentRequestParameters<STK_AnnualReport>
    {
        public AnnualReportParameters(String id, String instrument, String language) : base(id, instrument, "STK_AnnualReport", language)
        { }
    }
}
