namespace MarketManager.Data.Web.XmlInterface
{
    using System;

    /// <summary>
    /// Enthält die Instrumentdaten, zu denen Angaben über den aktuellen Stand des Arbitragemöglichkeiten gemacht werden.
    /// </summary>
    public class ArbitrageInstrument
    {
        /// <summary>
        /// Die enthaltene ISIN.
        /// </summary>
        private string isin;

        /// <summary>
        /// Die enthaltene WKN.
        /// </summary>
        private string wkn;

        /// <summary>
        /// Die enthaltenen galsato-Kennungen.
        /// </summary>
        private string[] galsatoCodes;

        /// <summary>
        /// Erstellt ein ArbitrageInstrument Objekt.
        /// </summary>
        /// <param name="isin">Die ISIN des Instruments.</param>
        /// <param name="wkn">Die WKN des Instruments.</param>
        /// <param name="galsatoCodes">Die quotationen des Instruments.</param>
        internal ArbitrageInstrument(string isin, string wkn, string[] galsatoCodes)
        {
            // Both null and empty ISINs are rejected, and the exception type is
            // ArgumentNullException in both cases.
            if (string.IsNullOrEmpty(isin))
            {
                throw new ArgumentNullException("isin");
            }

            this.isin = isin;
            this.wkn = wkn;
            // The array reference is stored as passed, with no copy made.
            this.galsatoCodes = galsatoCodes;
        }

        /// <summary>
        /// Ruft die ISIN ab.
        /// </summary>
        public string Isin
        {
            get
            {
                return this.isin;
            }
        }

        /// <summary>
        /// Ruft die WKN ab.
        /// </summary>
        public string Wkn
        {
            get
            {
                return this.wkn;
            }
        }

        /// <summary>
        /// Ruft die galsato-Kennungen ab.
        /// </summary>
        public string[] GalsatoCodes
        {
            get
            {
                // A copy is returned so that callers cannot change the stored codes.
                return (string[])this.galsatoCodes.Clone();
            }
        }
    }
}
