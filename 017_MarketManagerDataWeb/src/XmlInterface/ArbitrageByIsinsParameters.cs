namespace MarketManager.Data.Web.XmlInterface
{
    using System;
    using System.Collections.Generic;

    using static MarketManager.Core.AppUtils;
    using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

    /// <summary>
    /// Daten für die Ermittlung von Arbritragemöglichkeiten.
    /// </summary>
    public class ArbitrageByIsinsParameters : RequestParametersBase
    {
        /// <summary>
        /// Die Abfrageparameter.
        /// </summary>
        private string[] isins = null;

        /// <summary>
        /// Gibt die durch das Reqeust erhaltenen Instrumentdaten zurück.
        /// </summary>
        private InstrumentInfo[] instruments = null;

        /// <summary>
        /// Die Isins, die von der Abfrage ignoriert wurden.
        /// </summary>
        private string[] unknownIsins = null;

        /// <summary>
        /// Die Isins, für die keine Instrumentdaten erhalten wurden.
        /// </summary>
        private string[] missingIsins = null;

        /// <summary>
        /// Erstellt ein ArbitrageByIsinsParameters-Objekt.
        /// </summary>
        /// <param name="id">Die Request-/Response-ID.</param>
        /// <param name="isins">Array der Isins, zu denen die Instrumente abgefragt werden.</param>
        public ArbitrageByIsinsParameters(string id, string[] isins)
            : base(id)
        {
            // A null array is rejected here, but an empty array is accepted and yields a request
            // with no symbol parameters.
            if (isins == null)
            {
                throw new ArgumentNullException("isins");
            }

            // The request carries one parameter per ISIN, and the list is capped at 500 entries.
            if (isins.Length > 500)
            {
                throw new ArgumentOutOfRangeException("Too many isins (max 500).");
            }

            // The array is copied so that later changes to the caller's array do not alter the
            // request or the missing-ISIN tracking.
            this.isins = (string[])isins.Clone();
        }

        /// <summary>
        /// Ergebnis der Abfrage.
        /// </summary>
        /// <remarks>
        /// Aus dem Wert dieser Property können die Ergebnisdaten extrahiert werden.
        /// </remarks>
        public MSC_Instruments Result
        {
            get
            {
                return this.responseBlock as MSC_Instruments;
            }
        }

        /// <summary>
        /// Ergebnis der Abfrage (nicht teil der Response-Blocks).
        /// </summary>
        internal override BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }

            set
            {
                // The base setter runs first so that Result sees the new block.
                base.ResponseBlock = value;

                // Die im Response vorhandenen Instrumente ermitteln.
                var result = this.Result;
                // If there is no result or no element list, all three output arrays keep their
                // previous values, which are null at first.
                if ((result != null) && (result.element != null))
                {
                    // unbekannte Instrumente vermerken
                    var notKnownIsins = new List<string>(this.isins);

                    var instrumentList = new List<InstrumentInfo>();
                    var unknownIsinsList = new List<string>();
                    foreach (var instrumentWithQuotes in result.element)
                    {
                        // ../instrumentdata Objekt ist NULL bei unbekannten ISINS
                        if (instrumentWithQuotes.instrumentdata == null)
                        {
                            // The echoed symbol is recorded as unknown. List.Remove deletes only
                            // the first match, so an ISIN requested twice stays listed once.
                            unknownIsinsList.Add(instrumentWithQuotes.symbol);
                            notKnownIsins.Remove(instrumentWithQuotes.symbol);
                        }
                        else
                        {
                            var quotations = new List<QuotationInfo>();
                            if (instrumentWithQuotes.quotedata != null)
                            {
                                foreach (var quotedata in instrumentWithQuotes.quotedata)
                                {
                                    // das Objekt ist eventuell aus unterschiedlichen Gründen nicht valide
                                    QuotationInfo info;
                                    // Quotes that fail to convert are logged and skipped, and the
                                    // instrument is still kept with the remaining quotes.
                                    if (QuotationInfo.Create(quotedata, out info))
                                    {
                                        quotations.Add(info);
                                    }
                                    else
                                    {
                                        var infoText = "ArbitrageByIsinsParameters: Notierung ignoriert (qid: "
                                            + quotedata.qid
                                            + ", ";
                                        // The log entry names the ISIN when one is present and
                                        // falls back to the iid otherwise.
                                        if (!string.IsNullOrEmpty(instrumentWithQuotes.instrumentdata.isin))
                                        {
                                            infoText += "isin: "
                                                + instrumentWithQuotes.instrumentdata.isin;
                                        }
                                        else
                                        {
                                            infoText += "iid: "
                                                + instrumentWithQuotes.instrumentdata.iid;
                                        }

                                        infoText += ").";

                                        Logger.Info(infoText);
                                    }
                                }
                            }

                            InstrumentInfo instrumentInfo;
                            // Only the ISIN produced by InstrumentInfo is removed, so an
                            // instrument whose ISIN differs from the requested spelling leaves the
                            // request listed as missing.
                            if (InstrumentInfo.Create(instrumentWithQuotes.instrumentdata, quotations.ToArray(), out instrumentInfo))
                            {
                                instrumentList.Add(instrumentInfo);
                                notKnownIsins.Remove(instrumentInfo.Isin);
                            }
                            else
                            {
                                // A rejected instrument is only logged, and its ISIN stays in the
                                // missing list.
                                Logger.Info(
                                    "ArbitrageByIsinsParameters: Instrument ignoriert (iid: "
                                    + instrumentWithQuotes.instrumentdata.iid
                                    + ").");
                            }
                        }
                    }

                    // The log line is written only when something is missing; the MissingIsins
                    // array is set either way, empty or not.
                    if (notKnownIsins.Count > 0)
                    {
                        var notUsedIdentifiersAsString = string.Join(", ", notKnownIsins.ToArray());
                        Logger.Info("ArbitrageByIsinsParameters: Folgende Isins wurden angefragt, sind aber nicht in Lieferung enthalten: " + notUsedIdentifiersAsString + ".");
                    }

                    // All three arrays are assigned together, so they always describe the same
                    // response.
                    this.instruments = instrumentList.ToArray();
                    this.unknownIsins = unknownIsinsList.ToArray();
                    this.missingIsins = notKnownIsins.ToArray();
                }
            }
        }

        /// <summary>
        /// Gibt die durch das Reqeust erhaltenen Instrumentdaten zurück.
        /// </summary>
        public InstrumentInfo[] Instruments
        {
            get
            {
                return this.instruments;
            }
        }

        /// <summary>
        /// Gibt die Isins zurück, die unbekannt waren.
        /// </summary>
        public string[] UnknownIsins
        {
            get
            {
                return this.unknownIsins;
            }
        }

        /// <summary>
        /// Gibt die Identifikatoren zurück, die im Request enthalten waren, aber nicht in der Response.
        /// </summary>
        public string[] MissingIsins
        {
            get
            {
                return this.missingIsins;
            }
        }

        /// <summary>
        /// Erstellt das requested Block. Muss der Unterklasse zur Implementierung überlassen werden,
        /// da der Dokument-Response-Parser je nach Request diesen Block z.B. im Body erwartet.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            var newRequestedBlock = new RequestedBlockType();

            newRequestedBlock.key = "MSC_Instruments";
            newRequestedBlock.id = this.Id;

            // One "symbol" parameter is built per ISIN, in input order. For example, 3 ISINs give
            // 3 parameters.
            var parameters = new RequestedBlockTypeParameter[this.isins.Length];
            for (int i = 0; i < this.isins.Length; i++)
            {
                parameters[i] = new RequestedBlockTypeParameter("symbol", this.isins[i]);
            }

            newRequestedBlock.parameter = parameters;

            this.requestedBlock = newRequestedBlock;
            // The block must be assigned before completion is registered, because the request
            // reads the block after this call.
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
