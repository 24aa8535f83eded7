using System;
using System.Collections.Generic;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Base class for requests classes of MSC_CorporateActions block
    /// </summary>
    public class CorporateActionsParameters : InstrumentRequestParametersBase
    {
        /// <summary>
        /// Start date for request of corporate actions
        /// </summary>
        protected DateTime startDateTime;
        /// <summary>
        /// End date for request of corporate actions
        /// </summary>
        protected DateTime endDateTime;
        /// <summary>
        /// Shows if dividends should be factorized or not from request
        /// </summary>
        protected bool withFactorizedDividends;
        /// <summary>
        /// List of corporate actions received from request
        /// </summary>
        protected List<MarketManager.Data.Web.XmlInterface.GeneratedByXsd.CorporateAction> corporateActions;

        /// <summary>
        /// Initializes a new instance of the <see cref="CorporateActionsParameters"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="startDateTime">start date for request</param>
        /// <param name="endDateTime">end date for request</param>
        /// <param name="withFactorizedDividends">parameters used for dividend corporate actions - request positiv and correctly factorized dividends</param>
        public CorporateActionsParameters(string id, string instrument, DateTime startDateTime, DateTime endDateTime, bool withFactorizedDividends)
            : base(id, instrument)
        {
            this.startDateTime = startDateTime;
            this.endDateTime = endDateTime;
            this.withFactorizedDividends = withFactorizedDividends;
        }

        /// <summary>
        /// Returns corporate actions belonging to the request
        /// </summary>
        public List<MarketManager.Data.Web.XmlInterface.GeneratedByXsd.CorporateAction> CorporateActions {
            get {
                return this.corporateActions;
            }
        }

        /// <summary>
        /// The start date and time.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return this.startDateTime; }
        }

        /// <summary>
        /// The end date and time.
        /// </summary>
        public DateTime EndDateTime
        {
            get { return this.endDateTime; }
        }

        internal override GeneratedByXsd.BlockType ResponseBlock
        {
            get
            {
                return responseBlock;
            }
            set
            {
                base.ResponseBlock = value;

                // The cast below assumes the reply is always MSC_CorporateActions; a reply of
                // another block type would throw.
                if (this.ResponseBlock != null)
                {
                    GeneratedByXsd.CorporateAction[] actions = ((GeneratedByXsd.MSC_CorporateActions)this.ResponseBlock).corporateAction;
                    // If the reply has no actions, CorporateActions stays as it was before, which
                    // is null on a first reply, not an empty list.
                    if (actions != null)
                    {
                        // Each reply with actions builds a new list, so actions from earlier
                        // replies are not kept.
                        corporateActions = new List<GeneratedByXsd.CorporateAction>();
                        foreach (GeneratedByXsd.CorporateAction action in actions)
                        {
                            corporateActions.Add(action);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Creates the requested block from the specific parameters for this request.
        /// </summary>
        /// <param name="instrument">An instrument name</param>
        /// <param name="secType">Type of the instrument.</param>
        protected override void CreateRequestedBlock(string instrument, Common.SecType secType)
        {
            GeneratedByXsd.RequestedBlockType requestedBlock = new GeneratedByXsd.RequestedBlockType(); ;

            requestedBlock.key = "MSC_CorporateActions";
            requestedBlock.id = this.Id;

            // add parameters    
            List<GeneratedByXsd.RequestedBlockTypeParameter> parameters = new List<GeneratedByXsd.RequestedBlockTypeParameter>();

            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbol", instrument));

            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
            // Start is always sent; a default DateTime would send DateTime.MinValue formatted as a
            // date.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("start", startDateTime.ToString(RequestParametersBase.dateTimeFormatString)));
            // DateTime.MinValue means "no end date", so the end parameter is left out and the
            // service uses its own range.
            if (endDateTime != DateTime.MinValue)
            {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("end", endDateTime.ToString(RequestParametersBase.dateTimeFormatString)));
            }
            // Sent as TRUE or FALSE in upper case, unlike the True/False that bool.ToString gives
            // elsewhere.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("withFactorizedDividends", withFactorizedDividends.ToString().ToUpper()));

            requestedBlock.parameter = parameters.ToArray();

            this.requestedBlock = requestedBlock;

            base.CreateRequestedBlock(instrument, secType);
        }
    }
}
