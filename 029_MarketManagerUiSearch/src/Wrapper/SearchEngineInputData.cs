/*
 * Holds the settings of one search request: the search type, the field and direction to sort by,
 * whether it is a paging request and which page is requested. The six-argument constructor also
 * stores a Service, exposed as RequestedEUREXFuturesServiceType. Every value is a plain read-write
 * property that the constructors set.
 */
using System;
using MarketManager.Data.Web.Search;
using Xceed.Grid;
using MarketManager.Ui.Search.Futures;


namespace MarketManager.Ui.Search.Wrapper
{
    public class SearchEngineInputData
    {
        private int pageIndex;
        private bool isPaging;
        private String sortedBy;
        private ControlType searchType;
        private SortDirection sortDirection;
        private Service requestedEUREXFutureService;

        /// <summary>
        /// Chains to the five-argument constructor, then sets the service. The five-argument form
        /// leaves the service at its default value.
        /// </summary>
        public SearchEngineInputData(ControlType searchType, string sortedBy,
            SortDirection sortDirection, bool isPaging, int pageIndex, Service requestedEUREXFuturesService)
            : this(searchType, sortedBy, sortDirection, isPaging, pageIndex)
        {
            this.requestedEUREXFutureService = requestedEUREXFuturesService;
        }

        public SearchEngineInputData(ControlType searchType, string sortedBy, 
            SortDirection sortDirection, bool isPaging, int pageIndex)
        {
            this.SearchType         = searchType;
            this.SortedByField      = sortedBy;
            this.SortDirection      = sortDirection;
            this.IsPaging           = isPaging;
            this.RequestedPageIndex = pageIndex;
        }

        public int RequestedPageIndex
        {
            get { return this.pageIndex; }
            set { this.pageIndex = value; }
        }

        public bool IsPaging
        {
            get { return this.isPaging; }
            set { this.isPaging = value; }
        }

        public String SortedByField
        {
            get
            {
                // Never returns null: an unset or null field reads as String.Empty.
                if(String.IsNullOrEmpty(this.sortedBy))
                {
                    return String.Empty;
                }
                else
                {
                    return this.sortedBy;
                }
            }
            set { this.sortedBy = value; }
        }

        public SortDirection SortDirection
        {
            get { return this.sortDirection; }
            set { this.sortDirection = value; }
        }

        public ControlType SearchType
        {
            get { return this.searchType; }
            set { this.searchType = value; }
        }

        public Service RequestedEUREXFuturesServiceType
        {
            get { return this.requestedEUREXFutureService; }
            set { this.requestedEUREXFutureService = value; }
        }
    }
}
