/*
 * Builds a generic search-metadata request whose block key is the name of the type argument T. The
 * request is sent with the current culture string as locale, any additional search parameters from
 * the base class, and a providerId of "websim" when constructed with isWebSim set.
 */
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {

    public class SearchMetadataAnalysisParameters<T> : SearchMetadataParameters<T> where T:class{
        private bool isWebSim = false;

        public SearchMetadataAnalysisParameters(string id, bool isWebSim):base(id) {
            this.isWebSim = isWebSim;
        }

        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase) {
            RequestedBlockType requestedBlock = new RequestedBlockType();
            // Example: T = ED_MetaData gives the key "ED_MetaData".
            requestedBlock.key = typeof(T).Name;
            requestedBlock.id = this.Id;

            // Assigning Locales replaces any locales already set on the shared request object.
            xmlInterfaceRequestBase.Locales = new string[] { AppUtils.Settings.CultureString };

            List<RequestedBlockTypeParameter> parameters = new List<RequestedBlockTypeParameter>();
            // Additional parameters come first, so the providerId parameter, when present, is
            // always last.
            if (additionalSearchParameters.Count > 0) {
                parameters.AddRange(additionalSearchParameters);
            }
            if (isWebSim) {
                parameters.Add(new RequestedBlockTypeParameter("providerId", "websim"));
            }
            requestedBlock.parameter = parameters.ToArray();
            this.requestedBlock = requestedBlock;
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
