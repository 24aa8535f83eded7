/*
 * Holds a valuta key, its instrument and a value date. The key and the instrument are fixed at
 * construction, while the date can still be changed afterwards through the setter.
 */
using System;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// HandleValutaRequestGen ist ein träger der ValutaKey ValutaInstrument den aktuellen Wert der Valuta.
    /// </summary>
    internal class HandleValutaRequestGen : IHandleValutaRequest
    {
        string valutaKey;
        string valutaInstrument;
        DateTime valuta;

        /// <summary>
        /// Internal Constructor.
        /// </summary>
        internal HandleValutaRequestGen(string valutaKey, string valutaInstrument, DateTime valuta)
        {
            this.valutaKey = valutaKey;
            this.valutaInstrument = valutaInstrument;
            this.valuta = valuta;
        }

        public string ValutaKey
        {
            get { return valutaKey; }
        }

        public string ValutaInstrument
        {
            get { return valutaInstrument; }
        }

        public DateTime Valuta
        {
            get { return valuta; }
            set
            {
                // Assigns only when the new date differs; because DateTime compares by ticks,
                // setting an equal date leaves the field as it was, and nothing else happens
                // either way.
                if (valuta != value)
                {
                    valuta = value;
                }
            }
        }
    }
}
