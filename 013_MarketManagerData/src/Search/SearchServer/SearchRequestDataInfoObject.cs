/*
 * Immutable request descriptions for the search server layer. The base class carries the query,
 * paging and sorting settings, and two subclasses add the fields to search and the instrument
 * types for a common search or a quick search. Base values are set once in the constructor and
 * only exposed through getters. In the subclasses, only the currencies, countries, DoOnlyMscSearch
 * flag and chain status can change afterwards. Arrays are returned as the same references that
 * were passed in, so changes a caller makes to them are seen by every holder of the object.
 */
namespace MarketManager.Data.Search.SearchServer
{
    public class SearchRequestDataInfoObject
    {
        string id = "";
        string query = "";
        int offset = 0;
        int count = 0;
        string sortBy = "";
        bool ascending = true;
        bool includeWeeklies = false;
        /// <summary>
        /// Null when the caller passes no additional parameters, which is the default, so readers
        /// of AdditionalXmlParameters must allow for null.
        /// </summary>
        AdditionalXmlParameter[] additionalParameter;

        /// <summary>
        /// includeWeeklies can only be set through this constructor, and neither subclass forwards
        /// it, so subclass instances always report IncludeWeeklies as false.
        /// </summary>
        public SearchRequestDataInfoObject(string id, string query, int offset, int count, string sortBy, bool ascending, AdditionalXmlParameter[] additionalParameters = null, bool includeWeeklies = false)
        {
            this.id = id;
            this.query = query;
            this.offset = offset;   //Zu Beachten: Der offset ist bei den Suchen die 1. Zeile ( von 1 bis xxx )
            this.count = count;
            this.sortBy = sortBy;
            this.ascending = ascending;
            this.includeWeeklies = includeWeeklies;
            this.additionalParameter = additionalParameters;
        }

        public string Id
        {
            get { return this.id; }
        }

        public string Query
        {
            get { return this.query; }
        }

        public int Offset
        {
            get { return this.offset; }
        }

        public int Count
        {
            get { return this.count; }
        }

        public string SortBy
        {
            get { return this.sortBy; }
        }

        public bool Ascending
        {
            get { return this.ascending; }
        }

        public bool IncludeWeeklies
        {
            get { return this.includeWeeklies; }
        }
        
        public AdditionalXmlParameter[] AdditionalXmlParameters
        {
            get { return this.additionalParameter; }
        }
    }

    public class SearchRequestDataInfoObjectCommonSearch : SearchRequestDataInfoObject
    {
        CommonPossibleSearchFields[] searchFields;
        InstrumentTypeEnum[] instrumentTypesToSearch;
        /// <summary>
        /// A single type kept apart from InstrumentTypesToSearch; the constructor does not check
        /// that it is one of those candidates.
        /// </summary>
        InstrumentTypeEnum actualInstrumentTypeToSearch;
        bool doOnlyMscSearch = false;

        /// <summary>
        /// Starts as an empty array rather than null, so it can be enumerated without a check; the
        /// setter accepts any array, null included.
        /// </summary>
        string[] currencies = new string[]{};

        public string[] Currencies
        {
          get { return currencies; }
          set { currencies = value; }
        }

        /// <summary>
        /// Same empty-array default and unchecked setter as Currencies.
        /// </summary>
        string[] countries = new string[] { };

        public string[] Countries
        {
          get { return countries; }
          set { countries = value; }
        }
        
        /// <summary>
        /// Defaults to false and can only be changed here, since neither constructor takes it.
        /// </summary>
        public bool DoOnlyMscSearch
        {
            get { return doOnlyMscSearch; }
            set { doOnlyMscSearch = value; }
        }

        /// <summary>
        /// Forwards the additional parameters to the base; the overload below omits them, which
        /// leaves AdditionalXmlParameters null.
        /// </summary>
        public SearchRequestDataInfoObjectCommonSearch(string id, string query, int offset, int count, string sortBy, 
            bool ascending, AdditionalXmlParameter[] additionalParameters, 
            CommonPossibleSearchFields[] searchFields, InstrumentTypeEnum[] instrumentTypesToSearch, InstrumentTypeEnum actualInstrumentTypeToSearch) :
            base(id, query, offset, count, sortBy, ascending, additionalParameters)
        {
            this.searchFields = searchFields;
            this.instrumentTypesToSearch = instrumentTypesToSearch;
            this.actualInstrumentTypeToSearch = actualInstrumentTypeToSearch;
        }

        public SearchRequestDataInfoObjectCommonSearch(string id, string query, int offset, int count, string sortBy, bool ascending,
            CommonPossibleSearchFields[] searchFields, InstrumentTypeEnum[] instrumentTypesToSearch, InstrumentTypeEnum actualInstrumentTypeToSearch) :
            base(id, query, offset, count, sortBy, ascending)
        {
            this.searchFields = searchFields;
            this.instrumentTypesToSearch = instrumentTypesToSearch;
            this.actualInstrumentTypeToSearch = actualInstrumentTypeToSearch;
        }

        public CommonPossibleSearchFields[] SearchFields
        {
            get { return this.searchFields; }
        }

        public InstrumentTypeEnum[] InstrumentTypesToSearch
        {
            get { return instrumentTypesToSearch; }
        }

        public InstrumentTypeEnum ActualInstrumentTypeToSearch
        {
            get { return actualInstrumentTypeToSearch; }
        }

    }

    public class SearchRequestDataInfoObjectQuickSearch : SearchRequestDataInfoObject
    {
        CommonPossibleSearchFields[] searchFields;
        InstrumentTypeEnum[] instrumentTypesToSearch;

        /// <summary>
        /// Defaults to RequestWithChain and is the only member of a quick search request that can
        /// change after construction.
        /// </summary>
        QuickSearchChainStatus quickSearchChainStatus = QuickSearchChainStatus.RequestWithChain;

        public SearchRequestDataInfoObjectQuickSearch(string id, string query, int offset, int count, string sortBy, 
            bool ascending, AdditionalXmlParameter[] additionalParameters,
            CommonPossibleSearchFields[] searchFields, InstrumentTypeEnum[] instrumentTypesToSearch) :
            base(id, query, offset, count, sortBy, ascending, additionalParameters)
        {
            this.searchFields = searchFields;
            this.instrumentTypesToSearch = instrumentTypesToSearch;
        }

        /// <summary>
        /// Same as the constructor above but without additional parameters, so the base stores null
        /// for them.
        /// </summary>
        public SearchRequestDataInfoObjectQuickSearch(string id, string query, int offset, int count, string sortBy, bool ascending,
            CommonPossibleSearchFields[] searchFields, InstrumentTypeEnum[] instrumentTypesToSearch) :
            base(id, query, offset, count, sortBy, ascending)
        {
            this.searchFields = searchFields;
            this.instrumentTypesToSearch = instrumentTypesToSearch;
        }

        public CommonPossibleSearchFields[] SearchFields
        {
            get { return this.searchFields; }
        }

        public InstrumentTypeEnum[] InstrumentTypesToSearch
        {
            get { return instrumentTypesToSearch; }
        }

        public QuickSearchChainStatus QuickSearchChainStatus
        {
            get { return this.quickSearchChainStatus; }
            set { this.quickSearchChainStatus = value; }
        }
    }
}
