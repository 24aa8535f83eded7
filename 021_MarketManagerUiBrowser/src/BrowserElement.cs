/*
 * Holds the serializable settings of a browser element: where its content comes from (a URL or a
 * PIB instrument), a title, and control properties. Constructors decide the content source. The
 * one that takes a BrowserDataSource routes the given string into either url or pibInstrument.
 * Appearance handling is inherited from the generic base class.
 */
using System;

using MarketManager.Ui.Browser.Appearance;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Browser
{
    [Serializable]
    public class BrowserElement : SerializablePropertiesWithAppearances<BrowserContentAppearance, EmptyConfigAppearance>, IControlProperties
    {
        private BrowserDataSource source;
        private string url;
        private string pibInstrument;
        private string title = string.Empty;
        private ControlProperties m_ControlProperties;

        internal BrowserDataSource Source
        {
            get { return source; }
            set { source = value; }
        }

        public string URL
        {
            get { return url; }
            set { url = value; }
        }

        public string PibInstrument
        {
            get { return pibInstrument; }
            set { pibInstrument = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public BrowserElement()
        {
            // A parameterless element starts with a fixed default address, and source keeps the
            // enum's default value.
            this.url = "www.market-portal.example";
        }

        /// <summary>
        /// The title keeps its empty-string initializer.
        /// </summary>
        public BrowserElement(string currentUrl)
        {
            this.url = currentUrl;
        }

        public BrowserElement(string currentUrl, string title)
            : this(currentUrl)
        {
            this.title = title;
        }

        /// <summary>
        /// Runs the source-routing constructor first, then replaces the empty default title.
        /// </summary>
        public BrowserElement(string sourceInformation, BrowserDataSource source, string title)
            : this(sourceInformation, source)
        {
            this.title = title;
        }

        /// <summary>
        /// Only the field that matches source receives sourceInformation, and the other stays null.
        /// For example, ("X", PibInstrument) gives pibInstrument "X" and url null, not the default
        /// address.
        /// </summary>
        public BrowserElement(string sourceInformation, BrowserDataSource source)
        {
            this.source = source;

            switch (source)
            {
                case BrowserDataSource.Url:
                    url = sourceInformation;
                    break;
                case BrowserDataSource.PibInstrument:
                    pibInstrument = sourceInformation;
                    break;
                // Any other source value stores neither string, which leaves both null.
                default:
                    break;
            }
        }

        public void OnDeserializationCompleted()
        {
        }

        public ControlProperties ControlProperties
        {
            get
            {
                // The getter never returns null. A null field, including one set to null, is
                // replaced by a new instance on the next read.
                if (m_ControlProperties == null)
                    m_ControlProperties = new ControlProperties();
                return m_ControlProperties;
            }
            set
            {
                m_ControlProperties = value;
            }
        }
    }
}
