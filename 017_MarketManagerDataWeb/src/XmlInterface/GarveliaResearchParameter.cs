/*
 * Builds the request for the "GARVELIA_ResearchFinder" block from values the constructor stores.
 * Building happens only when BeginCreateRequestedBlock is called, and that method ends by
 * reporting the finished block back to the request it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Requests a page of research documents for one instrument from the GARVELIA research finder
    /// block.
    /// </summary>
    public class GarveliaResearchParameter : InstrumentRequestParameters<GARVELIA_ResearchFinder>
    {
        /// <summary>
        /// Offset and count are sent as decimal text, and the server applies no paging of its own
        /// here.
        /// </summary>
        private int offset;
        private int count;

        private String sortBy = String.Empty;
        private bool ascending = false;

        public GarveliaResearchParameter(string id, string instrument, int count, int offset, String sortBy, Boolean ascending)
            : base(id, instrument, "GARVELIA_ResearchFinder", null)
        {
            this.count = count;
            this.offset = offset;
            this.sortBy = sortBy;
            this.ascending = ascending;
        }

        /// <summary>
        /// The parameters go out in a fixed order: symbol, offset, count, sortBy, ascending. sortBy
        /// is passed through unchanged. The boolean is written as "True" or "False" via
        /// bool.ToString. requestedBlock must be assigned before
        /// RegisterCreateRequestBlockCompleted is called, because the registration is the
        /// completion signal.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType rb = new RequestedBlockType();
            rb.key = "GARVELIA_ResearchFinder";
            rb.id = this.Id;
            List<RequestedBlockTypeParameter> parameter = new List<RequestedBlockTypeParameter>();
            parameter.Add(new RequestedBlockTypeParameter("symbol", Instrument));
            parameter.Add(new RequestedBlockTypeParameter("offset", offset.ToString()));
            parameter.Add(new RequestedBlockTypeParameter("count", count.ToString()));
            parameter.Add(new RequestedBlockTypeParameter("sortBy", sortBy));
            parameter.Add(new RequestedBlockTypeParameter("ascending", ascending.ToString()));
            rb.parameter = parameter.ToArray();
            this.requestedBlock = rb;

            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }

    }
}
