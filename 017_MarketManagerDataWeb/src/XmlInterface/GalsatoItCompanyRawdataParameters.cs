namespace MarketManager.Data.Web.XmlInterface
{
    using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
    /// <summary>
    /// Exposes the fields of the company raw data response block; every property returns null until
    /// a response block has been set.
    /// </summary>
    public class GalsatoItCompanyRawdataParameters : InstrumentRequestParameters<STK_GalsatoItCompanyRawdata>
    {
        public GalsatoItCompanyRawdataParameters(string id, string instrument, string language)
            : base(id, instrument, "STK_GalsatoItCompanyRawdata", language)
        {
        }

        public string OriginalXml
        {
            get
            {
                // The null check covers only the block itself; the cast is expected to succeed
                // because the base class is typed to this block.
                if (this.responseBlock != null)
                {
                    // Returns the unparsed raw data string as delivered, not re-serialized from
                    // the parsed fields.
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).rawdata;
                }
                return null;
            }
        }

        /// <summary>
        /// Url für die Unternehmensstruktur.
        /// </summary>
        public string CompanyStructure
        {
            get
            {
                if (this.responseBlock != null)
                {
                    // The link comes straight from the response; nothing here checks that it is a
                    // well-formed URL.
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).orgPdfRequest;
                }
                return null;
            }
        }

        /// <summary>
        /// Url für das Unternehmensinfo-PDF.
        /// </summary>
        public string CompanyInfoPdf
        {
            get
            {
                if (this.responseBlock != null)
                {
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).pdfRequest;
                }
                return null;
            }
        }

        /// <summary>
        /// Die vom Anbieter entwickelte Sektorgliederung, aus welcher die Sektorgliederung analog zu Galsato
        /// abgeleitet wird. Diese Information ist noch nicht gemappt und kann somit nur als String,
        /// nicht als enum InternetCompany.ISectorGroup genutzt werden.
        /// </summary>
        public string Sector
        {
            get
            {
                if (this.responseBlock != null)
                {
                    // Passed through as a provider string, so callers must compare text values
                    // rather than enum members.
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).sector;
                }
                return null;
            }
        }

        /// <summary>
        /// Der Anbieter ermittelt die Indexgruppe aus den vorhandenen Indizes, in denen der Handelsplatz Mitglied ist,
        /// und leitet sie, analog zu Galsato, mit Priorisierung ab.
        /// Diese Information ist noch nicht gemappt und kann somit nur als String,
        /// nicht als enum InternetCompany.IMarketIndicatorGroup genutzt werden.
        /// </summary>
        public string Market
        {
            get
            {
                if (this.responseBlock != null)
                {
                    // Like Sector, this is the unmapped provider text for the index group.
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).market;
                }
                return null;
            }
        }

        /// <summary>
        /// Die (eindeutige) galsato Identifikationsnummer zum Wertpapier.
        /// </summary>
        public string IID
        {
            get
            {
                if (this.responseBlock != null)
                {
                   // Reads through the nested instrumentdata element, as do ISIN, CompanyName and
                   // WKN below.
                   return (this.responseBlock as STK_GalsatoItCompanyRawdata).instrumentdata.iid;
                }
                return null;
            }
        }

        /// <summary>
        /// Die ISIN ist eine standardisierte, eindeutige Identifikationsnummer für Wertpapiere im internationalen Wertpapiergeschäft.
        /// Mit einer ISIN kann das Wertpapier weltweit eindeutig identifiziert werden.
        /// </summary>
        public string ISIN
        {
            get
            {
                if (this.responseBlock != null)
                {
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).instrumentdata.isin;
                }
                return null;
            }
        }

        /// <summary>
        /// Der Firmenname des Unternehmens.
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (this.responseBlock != null)
                {
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).instrumentdata.name;
                }
                return null;
            }
        }

        /// <summary>
        /// Die WKN ist eine sechsstellige Identifikationsnummer für Wertpapiere.
        /// Erfasst werden alle an einer Wertpapierbörse in Deutschland gelisteten Wertpapiere.
        /// </summary>
        public string WKN
        {
            get
            {
                if (this.responseBlock != null)
                {
                    return (this.responseBlock as STK_GalsatoItCompanyRawdata).instrumentdata.wkn;
                }
                return null;
            }
        }
    }
}
