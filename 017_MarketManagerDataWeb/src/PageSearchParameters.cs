/*
 * Collects the options for a page search and turns them into a request block keyed
 * "MSC_PageSearch". BeginCreateRequestedBlock builds the parameter list, stores the block in the
 * base's requestedBlock, then reports completion to the interface object it was given. Once the
 * base's responseBlock is set, the answer is read through Result. Options left at their defaults
 * are omitted: count and offset at -1, null arrays and a null sortBy.
 */
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    public class PageSearchParameters : RequestParametersBase
    {
        private string[] text = null;
        private string[] instruments = null;
        /// <summary>
        /// Defaults to "score", so sortBy and ascending are sent even by the constructors that take
        /// no sort arguments.
        /// </summary>
        private string sortBy = "score";
        private int[] referencedPage = null;
        private bool ascending = false;
        private bool disablePage = true;
        private bool andQuery = false;
        /// <summary>
        /// -1 here and in offset means the parameter is left out of the request; 0 is sent.
        /// </summary>
        private int count = -1;
        private int offset = -1;

        public bool AndQuery
        {
            get
            {
                return andQuery;
            }
        }

        public string[] Text
        {
            get
            {
                return text;
            }
        }

        public string[] Instruments
        {
            get
            {
                return instruments;
            }
        }

        public string SortBy
        {
            get
            {
                return sortBy;
            }
        }

        public int[] ReferencedPage
        {
            get
            {
                return referencedPage;
            }
        }

        public bool Ascending
        {
            get
            {
                return ascending;
            }
        }

        public bool DisablePage
        {
            get
            {
                return disablePage;
            }
        }

        public int Offset
        {
            get
            {
                return offset;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// Null before a response arrives, or when the response block is not an MSC_PageSearch.
        /// </summary>
        public MSC_PageSearch Result
        {
            get
            {
                return responseBlock as MSC_PageSearch;
            }
        }

        internal override BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }
        }

        /// <summary>
        /// The only constructor that sets referencedPage and disablePage; passing a null sortBy
        /// drops both sortBy and ascending from the request.
        /// </summary>
        public PageSearchParameters(string id, string[] text, string[] instruments, string sortBy, int[] referencedPage, bool ascending, bool disablePage, bool andQuery, int count, int offset) : base (id)
        {
            this.text = text;
            this.instruments = instruments;
            this.sortBy = sortBy;
            this.referencedPage = referencedPage;
            this.ascending = ascending;
            this.disablePage = disablePage;
            this.andQuery = andQuery;
            this.count = count;
            this.offset = offset;
        }

        /// <summary>
        /// Leaves count and offset at -1, so neither is sent.
        /// </summary>
        public PageSearchParameters(string id, string[] text, string[] instruments, string sortBy, bool ascending, bool andQuery) : base (id)
        {
            this.text = text;
            this.instruments = instruments;
            this.sortBy = sortBy;
            this.ascending = ascending;
            this.andQuery = andQuery;
        }

        /// <summary>
        /// Keeps the default sortBy "score" with ascending false, so the request still asks for
        /// sortBy=score and ascending=false.
        /// </summary>
        public PageSearchParameters(string id, string[] text, string[] instruments, bool andQuery) : base (id)
        {
            this.text = text;
            this.instruments = instruments;
            this.andQuery = andQuery;
        }

        /// <summary>
        /// Count and offset given here are sent only when they are 0 or more.
        /// </summary>
        public PageSearchParameters(string id, string[] text, string[] instruments, bool andQuery, int count, int offset) : base (id)
        {
            this.text = text;
            this.instruments = instruments;
            this.andQuery = andQuery;
            this.count = count;
            this.offset = offset;
        }
        public PageSearchParameters(string id, string[] text, string[] instruments) : base (id)
        {
            this.text = text;
            this.instruments = instruments;
        }

        /// <summary>
        /// Example trace: text {"a","b"}, instruments null, count 10, offset -1, andQuery false and
        /// the default sort yield andQuery=False, count=10, text=a, text=b, sortBy=score,
        /// ascending=false, in that order.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType requestedBlock = new RequestedBlockType();
            requestedBlock.key = "MSC_PageSearch";
            requestedBlock.id = Id;

            List<RequestedBlockTypeParameter> parameters = new List<RequestedBlockTypeParameter>();

            // Always sent; bool.ToString gives "True" or "False" capitalised, unlike the
            // lower-case ascending value below.
            parameters.Add(new RequestedBlockTypeParameter("andQuery", andQuery.ToString()));
            if (count > -1)
            {
                parameters.Add(new RequestedBlockTypeParameter("count", count.ToString()));
            }
            if (offset > -1)
            {
                parameters.Add(new RequestedBlockTypeParameter("offset", offset.ToString()));
            }
            if (text != null)
            {
                // Each element becomes its own parameter under the same repeated name.
                foreach (string txt in text)
                {
                    parameters.Add(new RequestedBlockTypeParameter("text", txt));
                }
            }
            if (instruments != null)
            {
                foreach (string txt in instruments)
                {
                    // Instrument symbols are sent under the name "usedSymbol".
                    parameters.Add(new RequestedBlockTypeParameter("usedSymbol", txt));
                }
            }
            if (referencedPage != null)
            {
                foreach (int page in referencedPage)
                {
                    parameters.Add(new RequestedBlockTypeParameter("referencedPage", page.ToString()));
                }
            }

            // ascending is sent only together with sortBy.
            if (sortBy != null)
            {
                parameters.Add(new RequestedBlockTypeParameter("sortBy", sortBy));
                parameters.Add(new RequestedBlockTypeParameter("ascending", ascending ? "true" : "false"));
            }

            requestedBlock.parameter = parameters.ToArray();
            this.requestedBlock = requestedBlock;
            // Registration comes last, so the interface sees the finished block when it is
            // notified.
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
