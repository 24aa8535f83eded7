/*
 * Requests a page of results from the "GIS_ResearchFinder" block for one instrument. The
 * constructor stores the paging and sorting choices, and BeginCreateRequestedBlock later turns
 * them into block parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class GISResearchParameter : InstrumentRequestParameters<GIS_ResearchFinder>
    {
        private int offset;
        private int count;

        private String sortBy = String.Empty;
        private bool ascending = false;

        public GISResearchParameter(string id, string instrument, int count, int offset, String sortBy, Boolean ascending)
            : base(id, instrument, "GIS_ResearchFinder", null)
        {
            this.count = count;
            this.offset = offset;
            this.sortBy = sortBy;
            this.ascending = ascending;
        }

        /// <summary>
        /// Sends symbol, offset, count, sortBy and ascending as strings. For example, offset 20 and
        /// count 10 become "20" and "10". Because ascending uses bool.ToString, it is sent as
        /// "True" or "False". The block is stored before registering, so the completed registration
        /// sees the finished block.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType rb = new RequestedBlockType();
            rb.key = "GIS_ResearchFinder";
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
