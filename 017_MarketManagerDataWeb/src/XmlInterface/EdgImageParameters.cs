using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Requests a chart image; the instrument is always treated as a galsato code.
    /// </summary>
    public class EdgImageParameters : InstrumentRequestParameters<IMG_Result>
    {
        public EdgImageParameters(string id, string instrument)
            : base(id, instrument, true, "IMG_ChartEDG", null)
        {
            
        }

        public string RelativeImageUrl
        {
            get
            {
                // Throws if accessed before a matching response has arrived, since Result is then
                // null.
                return this.Result.request;
            }
        }
    }
}
