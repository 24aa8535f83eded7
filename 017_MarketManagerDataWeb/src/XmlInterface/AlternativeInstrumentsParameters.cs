namespace MarketManager.Data.Web.XmlInterface
{
    using System;
    using System.Collections.Generic;

    using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

    /// <summary>
    /// Instrument, das zum Vergleich herangezogen wird. Dieses
    /// Instrument hat eine Gewichtung, je größer die Gewichtung
    /// desto höher die Ähnlichkeit.
    /// </summary>
    public class WeightedInstrument
    {
        /// <summary>
        /// Das Instrument, das zur Ermittlung von Alternativen
        /// herangezogen wird.
        /// </summary>
        public readonly string Instrument;

        /// <summary>
        /// Die Gewichtung des Instruments im Verhältnis zum Ausgangsinstrument.
        /// </summary>
        public readonly float Weight;

        /// <summary>
        /// Erstellt ein WeightedInstrument.
        /// </summary>
        /// <param name="instrument">Das Instrument, das zur Ermittlung von Alternativen herangezogen wird.</param>
        /// <param name="weight">Die Gewichtung des Instruments im Verhältnis zum Ausgangsinstrument.</param>
        public WeightedInstrument(string instrument, float weight)
        {
            this.Instrument = instrument;
            this.Weight = weight;
        }

        /// <summary>
        /// Dient zum absteigenden Sortieren der WeightedInstruments.
        /// </summary>
        internal static int CompareDescending(WeightedInstrument lhs, WeightedInstrument rhs)
        {
            // A null entry and a NaN weight are both treated as invalid, so neither needs special
            // handling by callers of the sort.
            var lhsFloatValid = (lhs != null) && (!float.IsNaN(lhs.Weight));
            var rhsFloatValid = (rhs != null) && (!float.IsNaN(rhs.Weight));

            // Reversing the operands gives the descending order: weights 0.8 and 0.3 give Sign(0.3
            // - 0.8) = -1, so 0.8 comes first.
            if (lhsFloatValid && rhsFloatValid)
            {
                // Math.Sign keeps the result in -1..1 instead of truncating a small float
                // difference such as 0.4 to zero.
                return Math.Sign(rhs.Weight - lhs.Weight);
            }
            // Valid weights sort ahead of invalid ones, so null or NaN entries end up at the tail.
            if (lhsFloatValid)
            {
                return -1;
            }
            if (rhsFloatValid)
            {
                return 1;
            }
            // Two invalid entries compare as equal; their relative order is not defined because
            // List.Sort is not stable.
            return 0;
        }
    }

    /// <summary>
    /// Request-Parameter zum Abfragen vergleichbarer Instrumente anhand eines
    /// gegebenen Instruments.
    /// </summary>
    public class AlternativeInstrumentsParameters : InstrumentRequestParameters<MSC_AlternativeInstruments>
    {
        /// <summary>
        /// Der Offset, mit dem die Abfrage gestartet wird (die ersten offset-Resultate
        /// werden ausgelassen).
        /// </summary>
        private int offset;

        /// <summary>
        /// Die Anzahl an Resultaten, die zurückgegeben werden soll.
        /// </summary>
        private int count;

        /// <summary>
        /// Array aller gewichteten Instrumente in absteigend nach Gewichtung sortierter Reihenfolge.
        /// </summary>
        private WeightedInstrument[] instruments = null;

        /// <summary>
        /// Erstellt ein Parameterobjekt zum Abfragen der Alternativen Instrumente.
        /// </summary>
        /// <param name="id">ID zu Identifizierung von Request/Response.</param>
        /// <param name="instrument">WKN oder ISIN des Instruments, zu dem die Alternativen abgefragt werden sollen.</param>
        /// <param name="offset">Abfrage-Offset (wie viele Instrumente sollen übersprungen werden).</param>
        /// <param name="count">Anzahl an Instrumenten, die als Ergebnis erwartet werden.</param>
        public AlternativeInstrumentsParameters(string id, string instrument, int offset, int count)
            : base(id, instrument, "MSC_AlternativeInstruments", null)
        {
            // Both values are stored unchecked and sent as given in OnAddParameters.
            this.offset = offset;
            this.count = count;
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
                // The base setter runs first so that Result reflects the new block before it is
                // parsed.
                base.ResponseBlock = value;

                // If the response holds no result, the previous Instruments array is kept
                // unchanged.
                if (this.Result != null)
                {
                    var result = new List<WeightedInstrument>();

                    // A result with no elements still produces an empty array rather than null.
                    if (this.Result.element != null)
                    {
                        foreach (var e in this.Result.element)
                        {
                            var instrumentData = e.instrumentdata;

                            if (instrumentData != null)
                            {
                                // The WKN takes precedence; the ISIN is used only when the WKN is
                                // null or empty.
                                if (!string.IsNullOrEmpty(e.instrumentdata.wkn))
                                {
                                    result.Add(new WeightedInstrument(instrumentData.wkn, e.weight));
                                }
                                else if (!string.IsNullOrEmpty(instrumentData.isin))
                                {
                                    result.Add(new WeightedInstrument(instrumentData.isin, e.weight));
                                }
                            }
                        }
                    }

                    // Sorting is done once here, so the Instruments getter can return the array in
                    // descending weight order with no further work.
                    result.Sort(WeightedInstrument.CompareDescending);
                    this.instruments = result.ToArray();
                }
            }
        }

        /// <summary>
        /// Gibt die Instrumente an, die für den Vergleich herangezogen werden.
        /// </summary>
        /// <remarks>Die Instrumente sind über den Gewichtungswert absteigend sortiert.</remarks>
        public WeightedInstrument[] Instruments
        {
            get
            {
                return this.instruments;
            }
        }

        /// <summary>
        /// Hook-Methode, um nach dem Erstellen der Parameter den Offset und die Anzahl
        /// der gewünschten Instrumente in die Liste einzufügen.
        /// </summary>
        /// <param name="parameters">Liste der bisher existierenden Parameter.</param>
        protected override void OnAddParameters(List<RequestedBlockTypeParameter> parameters)
        {
            // The base parameters are added first, and offset and count follow them in the
            // parameter list.
            base.OnAddParameters(parameters);
            // Formatted with the current culture; plain integers contain no culture-specific
            // separators.
            parameters.Add(new RequestedBlockTypeParameter("offset", this.offset.ToString()));
            parameters.Add(new RequestedBlockTypeParameter("count", this.count.ToString()));
        }
    }
}
