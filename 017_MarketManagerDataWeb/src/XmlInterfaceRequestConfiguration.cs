using System.Net;

namespace MarketManager.Data.Web
{
    /// <summary>
    /// Connection settings for the XML interface; instances are filled field by field or via Copy
    /// from a template.
    /// </summary>
    public class XmlInterfaceRequestConfiguration
    {
        public string Url = null;
        public IWebProxy Proxy = null;
        public int ParametersCountMax = 100;

        public string TickDataFormat = "PROTOBUF";
        public string HistoricDataFormat = "PROTOBUF";

        /// <summary>
        /// The variant of the XML-Interface that should be used ("passive" or "")
        /// If empty, the xmlInterfaceRequest uses the default variant
        /// </summary>
        public string Variant = string.Empty;

        /// <summary>
        /// Copies every field; Proxy is shared by reference with the template rather than
        /// duplicated.
        /// </summary>
        internal void Copy(XmlInterfaceRequestConfiguration template)
        {
            this.Url = template.Url;
            this.Proxy = template.Proxy;
            this.ParametersCountMax = template.ParametersCountMax;
            this.HistoricDataFormat = template.HistoricDataFormat;
            this.TickDataFormat = template.TickDataFormat;
            this.Variant = template.Variant;
        }
    }
}
