using System;
using System.Collections.Generic;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Base class for requests belonging to blocks with only one request parameter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class InstrumentRequestParameters<T> : InstrumentRequestParametersBase
        where T : class
    {
        private string key;
        private string language;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRequestParameters{T}"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="instrument">The instrument.</param>
        /// <param name="instrumentIsGalsatoCode">if set to <c>true</c> [instrument is galsato code].</param>
        /// <param name="key">The key.</param>
        /// <param name="language">The language.</param>
        /// <exception cref="System.ArgumentNullException">key</exception>
        public InstrumentRequestParameters(string id, string instrument, bool instrumentIsGalsatoCode, string key, string language)
            : base(id, instrument, instrumentIsGalsatoCode)
        {
            // Key is the block name sent to the service; without it the request cannot be
            // addressed, so it fails at construction.
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");

            this.key = key;
            this.language = language;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRequestParameters{T}"/> class.
        /// </summary>
        /// <param name="id">A client side key for clearer client-middleware communication.</param>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="key">Name of the requested block.</param>
        /// <param name="language">If set to <c>null</c> the current selected language from the MarketspaceManager is used.</param>
        public InstrumentRequestParameters(string id, string instrument, string key, string language)
            : this(id, instrument, true, key, language) { }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <value>The result.</value>
        public T Result
        {
            get { return responseBlock as T; }
        }

        /// <summary>
        /// Override this method to add custom parameters to the request.
        /// </summary>
        /// <param name="parameters">Prepopulated parameter list. Instrument and/or language are already added.</param>
        protected virtual void OnAddParameters(List<MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter> parameters)
        {
        }

        /// <summary>
        /// Creates the requested block from the specific parameters for this request.
        /// </summary>
        /// <param name="instrument">VWDCODE.</param>
        /// <param name="secType">Type of the instrument.</param>
        protected override void CreateRequestedBlock(string instrument, MarketManager.Data.Common.SecType secType)
        {
            GeneratedByXsd.RequestedBlockType requestedBlock = new GeneratedByXsd.RequestedBlockType(); ;

            requestedBlock.key = key;
            requestedBlock.id = this.Id;

            // add parameters    
            List<GeneratedByXsd.RequestedBlockTypeParameter> parameters = new List<GeneratedByXsd.RequestedBlockTypeParameter>();

            // Parameter order: symbol, then symbolStrategy, then language, then the subclass
            // parameters from OnAddParameters.
            parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbol", instrument));

            // The vwdcode strategy is sent only when the instrument is a vwdcode; otherwise the
            // service reads the symbol its own way.
            if (this.InstrumentIsGalsatoCode)
            {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("symbolStrategy", "vwdcode"));
            }

            // A null or empty language leaves the parameter out, so the service picks the
            // language.
            if (!string.IsNullOrEmpty(language))
            {
                parameters.Add(new GeneratedByXsd.RequestedBlockTypeParameter("language", language.ToString()));
            }

            // Subclasses add their parameters here, before the list is frozen into an array.
            this.OnAddParameters(parameters);

            requestedBlock.parameter = parameters.ToArray();

            // Stored before the base call, because that call reports this block as complete.
            this.requestedBlock = requestedBlock;

            base.CreateRequestedBlock(instrument, secType);
        }
    }
}
