/*
 * Requests the "STK_CompanyProfile" block for one instrument in a given language, adding only the
 * block key.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class CompanyProfileParameters : InstrumentRequestParameters<STK_CompanyProfile>
    {

        public CompanyProfileParameters(String id, String instrument, String language) : base(id, instrument, "STK_CompanyProfile", language)
        { }

    }
}
