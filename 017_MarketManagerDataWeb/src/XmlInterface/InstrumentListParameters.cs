/*
 * Requests all members of one list by id through the "MSC_List_Constituents" block, then exposes
 * the typed response and an array of instrument codes taken from it. The codes are read once from
 * the response and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface {
    public class InstrumentListParameters : RequestParametersBase {

        private string listId;
        private string[] instruments = null;

        public InstrumentListParameters(string id, string listId) : base(id, true) {
            // Both null and empty ids are rejected, and each raises ArgumentNullException.
            if (String.IsNullOrEmpty(listId)) {
                throw new ArgumentNullException("listId");
            }
            this.listId = listId;
        }

        /// <summary>
        /// This returns null before a response arrives. A block of another type makes the cast
        /// throw.
        /// </summary>
        public MSC_List_Constituents Result {
            get {
                return (MSC_List_Constituents)this.responseBlock;
            }
        }

        /// <summary>
        /// The array is built on first access after a response exists and is cached from then on.
        /// Before a response it returns null and retries on the next access. A later response is
        /// not reflected once cached. A response with no elements yields an empty array.
        /// </summary>
        public string[] Instruments {
            get {
                if (this.instruments == null) {
                    MSC_List_Constituents response = this.Result;
                    if (response != null) {
                        List<string> instrumentsList = new List<string>();
                        if (response.element != null) {
                            foreach (InstrumentQuoteElement instrument in response.element) {
                                // Every element is expected to carry quote data with a galsato code.
                                instrumentsList.Add(instrument.quotedata.vwdcode);
                            }
                        }
                        this.instruments = instrumentsList.ToArray();
                    }
                }
                return this.instruments;
            }
        }

        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase) {
            RequestedBlockType rb = new RequestedBlockType();
            rb.key = "MSC_List_Constituents";
            rb.id = Id;
            List<RequestedBlockTypeParameter> parameter = new List<RequestedBlockTypeParameter>();
            parameter.Add(new RequestedBlockTypeParameter("listid", this.listId));
            // Paging is disabled so the whole list arrives in one block. Unlike the research
            // requests, ascending is sent here as the lowercase literal "true".
            parameter.Add(new RequestedBlockTypeParameter("disablePaging", "true"));
            parameter.Add(new RequestedBlockTypeParameter("sortBy", "none"));
            parameter.Add(new RequestedBlockTypeParameter("ascending", "true"));
            rb.parameter = parameter.ToArray();
            requestedBlock = rb;

            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
