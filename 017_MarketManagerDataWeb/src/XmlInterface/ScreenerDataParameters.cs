/*
 * Describes a request for the STK_ScreenerData block of one instrument, forwarding the caller's
 * language to the shared base.
 */
namespace MarketManager.Data.Web.XmlInterface
{
    public class ScreenerDataParameters : InstrumentRequestParameters<GeneratedByXsd.STK_ScreenerData>
    {
        #region Constructors

        public ScreenerDataParameters(string id, string instrument, string language)
            : base(id, instrument, "STK_ScreenerData", language)
        {
        }

        #endregion
    }
}
