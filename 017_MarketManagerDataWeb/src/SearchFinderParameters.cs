/*
 * Holds search-request settings and results. The non-generic base keeps the shared state, builds
 * no request and returns null Elements. SearchFinderParameters<T> fills in the request: its block
 * key is the service name, or T's name when none is given, and T also decides the name of the
 * query parameter. The responseBlock set later is read as an IFinder for Total and Elements. The
 * ResponseBlock setter also converts any typed metadata into a dictionary keyed by metadata type.
 * Extra parameters added to AdditionalParameters before the request is built are appended after
 * the built-in ones.
 */
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    /// <summary>
    /// Gives callers one non-generic type for any finder search, whatever T the concrete request
    /// uses.
    /// </summary>
    public class SearchFinderParametersGeneric : RequestParametersBase, IFinder
    {
        /// <summary>
        /// Query for search
        /// </summary>
        protected string query;

        /// <summary>
        /// Offset of search results
        /// </summary>
        protected int offset;

        /// <summary>
        /// Count of search results
        /// </summary>
        protected int count;

        /// <summary>
        /// Total out of result count
        /// </summary>
        protected int total;

        /// <summary>
        /// How search should be sorted
        /// </summary>
        protected string sortBy;

        /// <summary>
        /// ascending
        /// </summary>
        protected bool ascending;

        /// <summary>
        /// The name of the concrete service used for the query
        /// </summary>
        protected string service;

        /// <summary>
        /// Additional search parameters
        /// </summary>
        protected List<RequestedBlockTypeParameter> additionalSearchParameters = new List<RequestedBlockTypeParameter>();

         /// <summary>
        /// Metadata block of result
        /// May be NULL or empty
        /// </summary>
        protected Dictionary<string, SearchMetadataEntries> metadata = null;

        /// <summary>
        /// Sets only the id; the query, sort and service start as null and offset and count as 0.
        /// </summary>
        public SearchFinderParametersGeneric(string id) : base (id)
        { }

        public virtual int Total
        {
            get
            {
                return total;
            }
        }

        public string Query
        {
            get
            {
                return query;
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

        public string SortBy
        {
            get
            {
                return sortBy;
            }
        }

        public bool Ascending
        {
            get
            {
                return ascending;
            }
        }

        /// <summary>
        /// Returns the live list, so entries added by callers before BeginCreateRequestedBlock go
        /// into the request.
        /// </summary>
        public List<RequestedBlockTypeParameter> AdditionalParameters
        {
            get
            {
                return additionalSearchParameters;
            }
        }

        /// <summary>
        /// Null in this base; the typed subclass returns an empty array instead when there is no
        /// result.
        /// </summary>
        public virtual IFinderElement[] Elements
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null until a response carrying metadata has been set on a typed subclass.
        /// </summary>
        public Dictionary<string, SearchMetadataEntries> Metadata
        {
            get
            {
                return metadata;
            }
        }

        /// <summary>
        /// Builds no block and never calls RegisterCreateRequestBlockCompleted; only the typed
        /// subclass produces a request.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
        }

        /// <summary>
        /// Passes through unchanged, so the typed subclass can extend the setter.
        /// </summary>
        internal override BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }
            set
            {
                base.ResponseBlock = value;
            }
        }
    }

    /// <summary>
    /// The class constraint allows the "as T" conversion in the ResponseBlock setter.
    /// </summary>
    public class SearchFinderParameters<T> : SearchFinderParametersGeneric where T: class
    {
        public SearchFinderParameters(string id, string query, int offset, int count, string sortBy, bool ascending, string service) : base(id)
        {
            this.query = query;
            this.offset = offset;
            this.count = count;
            this.sortBy = sortBy;
            this.ascending = ascending;
            this.service = service;
        }

        /// <summary>
        /// A null service means the block key falls back to T's name.
        /// </summary>
        public SearchFinderParameters(string id, string query, int offset, int count, string sortBy, bool ascending) : this(id, query, offset, count, sortBy, ascending, null)
        {
        }

        /// <summary>
        /// No query, offset 0, count 0 and no sorting; offset=0 and count=0 are still sent.
        /// </summary>
        public SearchFinderParameters(string id) : this(id, null, 0, 0, null, false, null)
        {
        }

        public IFinder Result
        {
            get
            {
                return responseBlock as IFinder;
            }
        }

        /// <summary>
        /// Returns an empty array rather than null before a response arrives.
        /// </summary>
        public override IFinderElement[] Elements
        {
            get
            {
                if (Result == null)
                {
                    return new IFinderElement[0];
                }
                else
                {
                    return Result.Elements;
                }
            }
        }


        /// <summary>
        /// 0 while no response block has been set.
        /// </summary>
        public override int Total
        {
            get
            {
                if (responseBlock == null)
                {
                    return 0;
                }
                else return (responseBlock as IFinder).Total;
              }
        }

        /// <summary>
        /// Example: T = MSC_BasicSearch, a null service, query "abc", offset 0, count 20 and a null
        /// sortBy yield key "MSC_BasicSearch" and the parameters searchstring=abc, offset=0,
        /// count=20, followed by any additional parameters.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType requestedBlock = new RequestedBlockType();

            if (!string.IsNullOrEmpty(service))
            {
                requestedBlock.key = service;
            }
            else
            {
                requestedBlock.key = typeof(T).Name;
            }

            requestedBlock.id = this.Id;

            string typeOfQuery = "query";
            // Only these two result types take the query under "searchstring"; all others use
            // "query".
            if (typeof(T) == typeof(MSC_BasicSearch) || typeof(T) == typeof(MSC_BasicQuoteSearch))
            {
                typeOfQuery = "searchstring";
            }

            List<RequestedBlockTypeParameter> parameters = new List<RequestedBlockTypeParameter>();
            if (this.query != null)
            {
                parameters.Add(new RequestedBlockTypeParameter(typeOfQuery, this.query));
            }

            // Offset and count are always sent, even when they are 0.
            parameters.Add(new RequestedBlockTypeParameter("offset", this.offset.ToString()));
            parameters.Add(new RequestedBlockTypeParameter("count", this.count.ToString()));

            if (this.sortBy != null)
            {
                parameters.Add(new RequestedBlockTypeParameter("sortBy", this.sortBy));
                parameters.Add(new RequestedBlockTypeParameter("ascending", this.ascending ? "true" : "false"));
            }

            parameters.AddRange(additionalSearchParameters);

            requestedBlock.parameter = parameters.ToArray();
            this.requestedBlock = requestedBlock;
            // Called after requestedBlock is stored, so the interface sees the finished block.
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }

        internal override BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }
            set
            {
                base.ResponseBlock = value;

                // Metadata is built only when the response converts to T and that result
                // implements IFinderWithMetadata; otherwise the metadata field is left as it was.
                T result = this.Result as T;
                if (result != null && result is IFinderWithMetadata)
                {
                    FinderTypedMetaList[] metadataValues = (result as IFinderWithMetadata).Metadata;
                    if (metadataValues != null)
                    {
                        // A new dictionary replaces any earlier one for each response that carries
                        // metadata.
                        metadata = new Dictionary<string, SearchMetadataEntries>();
                        foreach (FinderTypedMetaList metaList in metadataValues)
                        {
                            SearchMetadataEntries metadataEntries = null; 
                            // A list with no elements gets empty entries instead of going through
                            // the FinderMetaList conversion.
                            if (metaList.element != null)
                            {
                                 metadataEntries = new SearchMetadataEntries((FinderMetaList)metaList);
                            }
                            else
                            {
                                metadataEntries = new SearchMetadataEntries();
                            }

                            // Keyed by the list's type; Dictionary.Add throws if two lists share
                            // the same type.
                            metadata.Add(metaList.type, metadataEntries);                                
                        } 
                    }    
                }                
            }
        }
    }
}
