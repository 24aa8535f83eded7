using System;

namespace MarketManager.Data.Web.XmlInterface
{
    #region class InstrumentRequestParametersBase
    /// <summary>
    /// Base class for requests of security values. Takes care of a key symbol for custom code completion for the
    /// Market Manager.
    /// </summary>
    public abstract class InstrumentRequestParametersBase : RequestParametersBase
    {
        private string instrument;
        private bool instrumentIsGalsatoCode;
        /// <summary>
        /// Set in BeginCreateRequestedBlock; CreateRequestedBlock uses it, so it must not run
        /// before BeginCreateRequestedBlock.
        /// </summary>
        private IXmlInterfaceRequestBase xmlInterfaceRequestBase;

        /// <summary>
        /// Created in CreateRequestedBlock
        /// </summary>
        protected MarketManager.Data.Common.SecType secType = MarketManager.Data.Common.SecType.Unknown;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRequestParametersBase"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="instrument">The instrument.</param>
        /// <param name="instrumentIsGalsatoCode">if set to <c>true</c> [instrument is GALSATO code].</param>
        protected InstrumentRequestParametersBase(string id, string instrument, bool instrumentIsGalsatoCode)
            : base(id)
        {
            this.instrument = instrument;
            this.instrumentIsGalsatoCode = instrumentIsGalsatoCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRequestParametersBase"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="instrument">The instrument.</param>
        protected InstrumentRequestParametersBase(string id, string instrument)
            : this(id, instrument, true)
        { }

        /// <summary>
        /// VWDCODE.
        /// </summary>
        public string Instrument
        {
            get { return this.instrument; }
        }

        /// <summary>
        /// Gets a value indicating whether [instrument is GALSATO code].
        /// </summary>
        /// <value><c>true</c> if [instrument is GALSATO code]; otherwise, <c>false</c>.</value>
        public bool InstrumentIsGalsatoCode
        {
            get { return this.instrumentIsGalsatoCode; }
        }

        /// <summary>
        /// Gets the API request object.
        /// </summary>
        /// <value>The request.</value>
        protected IXmlInterfaceRequestBase Request
        {
            get { return xmlInterfaceRequestBase; }
        }

        /// <summary>
        /// Creates the requested block from the specific parameters for this request.
        /// </summary>
        /// <param name="instrument">An instrument name. If it's the name of an index list then simple remove the "IND_" prefix.
        /// If it's the name of a fund, leave the "!".</param>
        /// <param name="secType">Type of the instrument.</param>
        protected virtual void CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)
        {
            // Every override must call this last, after setting requestedBlock, so that the
            // request sees a finished block.
            this.xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }

        internal protected override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            this.xmlInterfaceRequestBase = xmlInterfaceRequestBase;

            // A vwdcode is first checked by the request object, which then calls back with a
            // possibly changed symbol and type. Any other instrument is used as given.
            if (this.instrumentIsGalsatoCode)
            {
                // This method will write requestedBlock and call "CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)" from this class                    
                string instrumentNonConst = instrument;
                this.xmlInterfaceRequestBase.ValidateInstrument(
                    ref instrumentNonConst,
                    ref secType,
                    new ValidateInstrumentCallbackDelegate(CreateRequestedBlock));
            }
            else
            {
                // This method will write requestedBlock and call "CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)" from sub classes
                this.CreateRequestedBlock(instrument, secType);
            }
        }
    }
    #endregion
}
