namespace MarketManager.Data.Web.XmlInterface
{
    using System;

    using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

    /// <summary>
    /// Abfrage-Parameter für die Ermittlung des Verzeichnisses der Schätzungen.
    /// </summary>
    public class EstimatesDirectoryParameters : RequestParametersBase
    {
        /// <summary>
        /// Referenzdatum.
        /// </summary>
        private DateTime timeStamp;

        /// <summary>
        /// Symbole (WKNs / ISINs) aus dem Verzeichnis.
        /// </summary>
        private string[] symbols;
        /// <summary>
        /// Erstellt ein EstimatesDirectoryParameters Objekt.
        /// </summary>
        /// <param name="id">Die Request-Id.</param>
        /// <param name="timeStamp">Das Datum für welches die Schätzungen abgefragt werden sollen.</param>
        public EstimatesDirectoryParameters(string id, DateTime timeStamp)
            : base(id)
        {
            // The time of day is stored as passed, but only the format string decides which part
            // of it is sent.
            this.timeStamp = timeStamp;
        }

        /// <summary>
        /// Gibt das Datum für welches die Schätzungen abgefragt werden sollen.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
        }

        /// <summary>
        /// Ergebnis der Abfrage.
        /// </summary>
        /// <remarks>
        /// Aus dem Wert dieser Property können die Ergebnisdaten extrahiert werden.
        /// </remarks>
        public DirectoryList Result
        {
            get
            {
                return this.responseBlock as DirectoryList;
            }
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
                // The base setter runs first so that Result casts the new block.
                base.ResponseBlock = value;

                var list = this.Result;

                // When the block is not a DirectoryList, Symbols keeps its previous value, which
                // is null at first.
                if (list != null)
                {
                    this.symbols = new string[list.symbol.Length];
                    // The symbols are copied into a separate array, so later changes to the
                    // response object do not show up in Symbols.
                    list.symbol.CopyTo(this.symbols, 0);
                }
            }
        }

        /// <summary>
        /// Returns the symbols requested.
        /// <value>Array of symbols.</value>
        /// </summary>
        public string[] Symbols
        {
            get
            {
                return this.symbols;
            }
        }

        /// <summary>
        /// Erstellt das requested Block. Muss der Unterklasse zur Implementierung überlassen werden,
        /// da der Dokument-Response-Parser je nach Request diesen Block z.B. im Body erwartet.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            var newRequestedBlock = new RequestedBlockType();

            // set key
            newRequestedBlock.key = "STK_Estimates_Directory";

            newRequestedBlock.id = this.Id;

            // The reference date is formatted with the shared format string from the base class,
            // so it matches the other requests.
            var referenceDateValue = new RequestedBlockTypeParameter("referenceDate", this.timeStamp.ToString(dateTimeFormatString));
            newRequestedBlock.parameter = new RequestedBlockTypeParameter[] { referenceDateValue };

            // The block must be assigned before completion is registered, because the request
            // reads it afterwards.
            this.requestedBlock = newRequestedBlock;

            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
