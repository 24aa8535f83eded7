using System.Collections.Generic;
namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Contains properties that are necessary in order to request an arbitrage.
    /// </summary>
    public class ArbitrageParameters: InstrumentRequestParametersBase
    {
        /// <summary>
		/// Defines how the result set will be sorted.
		/// </summary>
		protected ArbitrageSortBy sortBy;
		/// <summary>
		/// The sort order.
		/// </summary>
		protected bool ascending;
        /// <summary>
        /// Preferred exchange codes, in order of preference; an index of 0 ranks first when the
        /// result is sorted.
        /// </summary>
        private List<string> userExchangeList;
        /// <summary>
        /// Stays empty until a reply with quote data arrives, so callers never see null here.
        /// </summary>
        private string[] instruments = new string[0];

        /// <summary>
        /// Set only while sorting a reply, and only when at least one compared quote is on a
        /// preferred exchange.
        /// </summary>
        private bool hasUserExchanges = false;
        private bool useGalsatoCodeSymbolStrategy = true;
        /// <summary>
		/// Initializes a new instance of the <see cref="ArbitrageParameters"/> class.
		/// </summary>
		/// <param name="id">A client side key for clearer client-middleware communication.</param>
		/// <param name="instrument">VWDCODE.</param>
		/// <param name="sortBy">Defines how the result set will be sorted.</param>
		/// <param name="ascending">States the sort order.</param>
        public ArbitrageParameters(string id, string instrument, List<string> userExchangeList, ArbitrageSortBy sortBy, bool ascending, bool validateInstrument)
			: base(id, instrument, validateInstrument)
		{
			this.sortBy = sortBy;
			this.ascending = ascending;
            this.userExchangeList = userExchangeList;
		}

        public ArbitrageParameters(string id, string instrument, ArbitrageSortBy sortBy, bool ascending, bool validateInstrument)
            : this(id, instrument, new List<string>(), sortBy, ascending, validateInstrument) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArbitrageParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="sortBy">Defines how the result set will be sorted.</param>
        /// <param name="ascending">States the sort order.</param>
        public ArbitrageParameters(string id, string instrument, List<string> userExchangeList, ArbitrageSortBy sortBy, bool ascending)
            : this(id, instrument, userExchangeList, sortBy, ascending, true) { }

        /// <summary>
		/// Initializes a new instance of the <see cref="ArbitrageParameters"/> class.
		/// </summary>
		/// <param name="id">A client side key for clearer client-middleware communication.</param>
		/// <param name="instrument">VWDCODE.</param>
        public ArbitrageParameters(string id, string instrument, List<string> userExchangeList)
            : this(id, instrument, userExchangeList, ArbitrageSortBy.MarketGalsato, true) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArbitrageParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        public ArbitrageParameters(string id, string instrument, MarketManager.Data.Web.XmlInterface.SymbolStrategy symbolStrategy)
            : this(id, instrument, new List<string>(), ArbitrageSortBy.MarketGalsato, true) {
            // Passing a strategy explicitly replaces the default vwdcode strategy; if it is None,
            // no symbolStrategy parameter is sent.
            this.useGalsatoCodeSymbolStrategy = false;
            this.symbolStrategy = symbolStrategy;
        }

        private MarketManager.Data.Web.XmlInterface.SymbolStrategy symbolStrategy = MarketManager.Data.Web.XmlInterface.SymbolStrategy.None;

        public MarketManager.Data.Web.XmlInterface.SymbolStrategy SymbolStrategy {
            get {
                return symbolStrategy;
            }
            // Any assignment, even of None, turns off the vwdcode default for the next request
            // block.
            set {
                useGalsatoCodeSymbolStrategy = false;
                symbolStrategy = value;
            }
        }

        /// <summary>
		/// The parsed result of the request.
		/// </summary>
		public GeneratedByXsd.MSC_Quotes Result
		{
			get { return responseBlock as GeneratedByXsd.MSC_Quotes; }
		}
		/// <summary>
		/// Defines how the result set was sorted.
		/// </summary>
		public ArbitrageSortBy ArbitrageSortBy
		{
			get { return this.sortBy; }
		}
		/// <summary>
		/// The sort order.
		/// </summary>
		public bool Ascending
		{
			get { return this.ascending; }
		}

        public string[] Instruments
        {
            get{
                return instruments;
            }
        }

        internal override GeneratedByXsd.BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }
            set
            {
                base.ResponseBlock = value;

                // A reply without quote data leaves Instruments as it was, which is empty unless
                // an earlier reply filled it.
                if (Result != null && Result.quotedata != null)
                {
                    instruments = new string[Result.quotedata.Length];

                    int count = 0;

                    // The reply array is copied so that sorting leaves Result.quotedata in the
                    // order the service sent it.
                    List<GeneratedByXsd.QuoteData> newList = new List<GeneratedByXsd.QuoteData>();
                    newList.AddRange(Result.quotedata);
                    newList.Sort(this.CompareByUserExchangeList);

                    // Instruments ends up holding the vwdcode of each quote in preferred-exchange
                    // order.
                    foreach(GeneratedByXsd.QuoteData galsatoInfo in newList) {
                        instruments[count++] = galsatoInfo.vwdcode;
                    }
                }
            }
        }

        /// <summary>
        /// Quotes on preferred exchanges come first, by list position; the rest follow, ordered by
        /// market code. Example: with the list [B, A], the markets A, C, B sort as B, A, C.
        /// </summary>
        private int CompareByUserExchangeList(GeneratedByXsd.QuoteData lhs, GeneratedByXsd.QuoteData rhs) {
            // A market code that is not in the list ranks as -1, which means "not preferred".
            int leftCust = userExchangeList.Contains(lhs.marketGalsato) ? userExchangeList.IndexOf(lhs.marketGalsato) : -1;
            int rightCust = userExchangeList.Contains(rhs.marketGalsato) ? userExchangeList.IndexOf(rhs.marketGalsato) : -1;
            if (leftCust >= 0 || rightCust >= 0) {
                this.hasUserExchanges = true;
            }

            if (leftCust == -1 && rightCust == -1) {
                return lhs.marketGalsato.CompareTo(rhs.marketGalsato);
            } else if (rightCust == -1) 
                return -1;
            else if (leftCust == -1)
                return 1;
            else
                return leftCust.CompareTo(rightCust);
        }

        public bool UseGalsatoCodeSymbolStrategy {
            get {
                return useGalsatoCodeSymbolStrategy;
            }
            set {
                useGalsatoCodeSymbolStrategy = value;
            }
        }

        public bool HasUserExchanges {
            get {
                return hasUserExchanges;
            }
        }

        /// <summary>
		/// Creates the requested block from the specific parameters for this request.
		/// </summary>
		/// <param name="instrument">An instrument name. If it's the name of an index list then simple remove the "IND_" prefix.
		/// If it's the name of a fund, leave the "!".</param>
		/// <param name="secType">Type of the instrument.</param>
		protected override void CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)
        {
            GeneratedByXsd.RequestedBlockType requestedBlock = new GeneratedByXsd.RequestedBlockType(); ;

            requestedBlock.key = "MSC_Quotes";
            requestedBlock.id = this.Id;

            // add parameters    
            List<GeneratedByXsd.RequestedBlockTypeParameter> parameters = new List<GeneratedByXsd.RequestedBlockTypeParameter>();

            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbol", instrument));
            // The vwdcode strategy wins over SymbolStrategy until UseGalsatoCodeSymbolStrategy is
            // turned off.
            if (useGalsatoCodeSymbolStrategy) {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
            } else if (symbolStrategy != MarketManager.Data.Web.XmlInterface.SymbolStrategy.None) {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", symbolStrategy.ToString()));
            }
            // Paging is disabled so the reply holds every exchange and the sort covers them all.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("disablePaging", "true"));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("sortBy", this.sortBy.ToString()));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("ascending", this.ascending.ToString()));

            requestedBlock.parameter = parameters.ToArray();

            // The block has to be stored before the base call, because that call reports this
            // request's block as complete.
            this.requestedBlock = requestedBlock;

            base.CreateRequestedBlock(instrument, secType);
        }

    }
}
