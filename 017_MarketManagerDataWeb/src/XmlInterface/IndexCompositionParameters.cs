using System.Collections.Generic;

namespace MarketManager.Data.Web.XmlInterface
{
    public class IndexCompositionParameters : InstrumentRequestParametersBase
    {
        private string[] instruments = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexCompositionParameters"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="instrument">The instrument.</param>
        public IndexCompositionParameters(string id, string instrument) :
            base(id, instrument) { }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public MarketManager.Data.Web.XmlInterface.GeneratedByXsd.MSC_List_Constituents Result {
            get {
                // This is a hard cast, so a reply of another block type throws instead of giving
                // null.
                return (MarketManager.Data.Web.XmlInterface.GeneratedByXsd.MSC_List_Constituents)this.responseBlock;
            }
        }

        /// <summary>
        /// Gets the instruments.
        /// </summary>
        /// <value>The instruments.</value>
        public string[] Instruments {
            get {
                // The list is built once, on first access after a reply, and cached; a later reply
                // does not rebuild it.
                if (this.instruments == null) {
                    GeneratedByXsd.MSC_List_Constituents result = Result;

                    // Before any reply this returns null, not an empty array.
                    if (result != null) {
                        List<string> list = new List<string>();

                        if (result.element != null) {
                            foreach (GeneratedByXsd.InstrumentQuoteElement quote in result.element) {
                                // Assumes every element carries quotedata; an element without it
                                // throws here.
                                list.Add(quote.quotedata.vwdcode);
                            }
                        }

                        this.instruments = list.ToArray();
                    }
                }

                return this.instruments;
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

            requestedBlock.key = "MSC_List_Constituents";
            requestedBlock.id = this.Id;

            // add parameters    
            List<GeneratedByXsd.RequestedBlockTypeParameter> parameters = new List<GeneratedByXsd.RequestedBlockTypeParameter>();

            // Constituent lists are keyed by listid rather than symbol.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("listid", instrument));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
            // Paging is off so every member of the index comes back in one reply, sorted by name.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("disablePaging", "true"));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("sortBy", "name"));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("ascending", "true"));

            requestedBlock.parameter = parameters.ToArray();

            this.requestedBlock = requestedBlock;

            base.CreateRequestedBlock(instrument, secType);
        }
    }
}
