using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Parameters to request convensys data.
    /// </summary>
    public class ConvensysParameters : InstrumentRequestParametersBase
    {
        private bool figures;
        /// <summary>
        /// Defaults to vwdcode; the constructor that takes a strategy sends its value as given,
        /// with no check.
        /// </summary>
        private string symbolStrategy = "vwdcode";

        /// <summary>
        /// Initializes a new instance of the <see cref="ConvensysParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="figures"><c>true</c> if figures are requested; otherwise <c>false</c>, if original xml is requested.</param>
        public ConvensysParameters(string id, string instrument, bool figures)
            : base(id, instrument)
        {
            this.figures = figures;
        }

        public ConvensysParameters(string id, string instrument, bool figures, string symbolStrategy)
            : this(id, instrument, figures) {
            // A null here would send an empty symbolStrategy parameter rather than leave it out.
            this.symbolStrategy = symbolStrategy;
        }


        /// <summary>
        /// The parsed result of the request.
        /// </summary>
        public GeneratedByXsd.STK_ConvensysRawdata Result
        {
            get { return responseBlock as GeneratedByXsd.STK_ConvensysRawdata; }
        }

        /// <summary>
        /// To get a basic display of the result.
        /// </summary>
        /// <value>The unparsed xml.</value>
        public string OriginalXml
        {
            get
            {
                // Returns null until a reply of type STK_ConvensysRawdata has arrived.
                GeneratedByXsd.STK_ConvensysRawdata result = Result;
                if (result != null)
                    return result.rawdata;
                else
                    return null;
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

            requestedBlock.key = "STK_ConvensysRawdata";
            requestedBlock.id = this.Id;

            // add parameters    
            System.Collections.Generic.List<GeneratedByXsd.RequestedBlockTypeParameter> parameters = new System.Collections.Generic.List<GeneratedByXsd.RequestedBlockTypeParameter>();

            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbol", instrument));
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", this.symbolStrategy));
            // keydata true asks for figures, and false asks for the raw XML that OriginalXml
            // returns.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("keydata", this.figures ? "true" : "false"));

            requestedBlock.parameter = parameters.ToArray();

            this.requestedBlock = requestedBlock;

            // This runs last so the completion is reported only after requestedBlock is set.
            base.CreateRequestedBlock(instrument, secType);
        }
    }
}
