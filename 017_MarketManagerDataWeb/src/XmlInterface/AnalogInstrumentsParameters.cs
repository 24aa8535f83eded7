namespace MarketManager.Data.Web.XmlInterface
{

    using System.Collections.Generic;
    using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

    /// <summary>
    /// Abfrage-Parameter zur Ermittlung analoger Instrumente.
    /// </summary>
    public class AnalogInstrumentsParameters : InstrumentRequestParameters<CER_AnalogInstruments>
    {
        /// <summary>
        /// Array aller analogen Instrumente.
        /// </summary>
        private string[] instruments = null;

        /// <summary>
        /// Erstellt ein AnalogInstrumentsParameters.
        /// </summary>
        /// <param name="id">Request-ID.</param>
        /// <param name="instrument">Instrument Identifier.</param>
        public AnalogInstrumentsParameters(string id, string instrument)
            : base(id, instrument, "CER_AnalogInstruments", null)
        {
        }

        /// <summary>
        /// Ergebnis der Abfrage.
        /// </summary>
        /// <remarks>
        /// Aus dem Wert dieser Property können die Ergebnisdaten extrahiert werden.
        /// </remarks>
        internal override BlockType ResponseBlock
        {
            get
            { 
                return base.ResponseBlock;
            }

            set
            {
                // The base setter runs first so that Result reflects the new block.
                base.ResponseBlock = value;

                // If there is no result, the earlier Instruments value stays in place.
                if (this.Result != null)
                {
                    var instrumentList = new List<string>();

                    var elements = this.Result.element;

                    if (elements != null)
                    {
                        for (int i = 0; i < elements.Length; i++)
                        {
                            var element = elements[i];
                            // Only non-empty vwdcode values are collected, so the output can hold
                            // fewer entries than the response has elements.
                            if (!string.IsNullOrEmpty(element.quotedata.vwdcode))
                            {
                                instrumentList.Add(element.quotedata.vwdcode);
                            }
                        }
                    }

                    // A result with no elements gives an empty array rather than null.
                    this.instruments = instrumentList.ToArray();
                }
            }
        }

        /// <summary>
        /// Gibt die hinterlegten Instrumente zurück.
        /// </summary>
        public string[] Instruments
        {
            get
            {
                return this.instruments;
            }
        }
    }
}
