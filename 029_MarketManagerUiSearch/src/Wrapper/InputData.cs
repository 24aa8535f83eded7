/*
 * Carries the parameters of one search request: an id, the query text, paging values (offset,
 * count, page index), the sort field and direction, and an optional hidden metadata query and key.
 * The shorter constructors chain into the full one and fill the missing values with defaults, so
 * every instance goes through one assignment path. Values are stored as given, with no checks for
 * ranges or nulls.
 */
namespace MarketManager.Ui.Search.Wrapper
{
    public class InputData
    {
        private string id;
        private string query;
        private int offset;
        private int count;
        private string sortBy;
        private bool ascending;
        private int pageIndex;
        /// <summary>
        /// These two are set only through the constructor and have no setters, so they stay fixed
        /// for the life of the instance, while the other fields can be changed.
        /// </summary>
        private string hiddenMetadataQuery;
        private string hiddenMetadataKey;

        public InputData(
            string id,
            string query,
            int offset,
            int count,
            string sortBy,
            bool ascending,
            int pageIndex,
            string hiddenMetadataQuery,
            string hiddenMetadataKey)
        {
            this.id = id;
            this.query = query;
            this.offset = offset;
            this.count = count;
            this.sortBy = sortBy;
            this.ascending = ascending;
            this.pageIndex = pageIndex;
            this.hiddenMetadataQuery = hiddenMetadataQuery;
            this.hiddenMetadataKey = hiddenMetadataKey;
        }

        /// <summary>
        /// Passes null for both hidden metadata values, so HiddenMetadataQuery and
        /// HiddenMetadataKey read as null on objects built this way.
        /// </summary>
        public InputData(string id, string query, int offset, int count, string sortBy, bool ascending, int pageIndex) :
            this(id, query, offset, count, sortBy, ascending, pageIndex, null, null)
        {
        }

        /// <summary>
        /// For the first page (PageIndex 0).
        /// </summary>
        public InputData(string id, string query, int offset, int count, string sortBy, bool ascending) :
            this(id, query, offset, count, sortBy, ascending, 0)
        {
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Query
        {
            get
            {
                return this.query;
            }
            set
            {
                this.query = value;
            }
        }

        /// <summary>
        /// Offset, Count and PageIndex are plain stored integers; nothing here derives one from
        /// another or rejects negative values.
        /// </summary>
        public int Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        public string SortBy
        {
            get
            {
                return this.sortBy;
            }
            set
            {
                this.sortBy = value;
            }
        }

        public bool Ascending
        {
            get
            {
                return this.ascending;
            }
            set
            {
                this.ascending = value;
            }
        }

        public int PageIndex
        {
            get
            {
                return this.pageIndex;
            }
            set
            {
                this.pageIndex = value;
            }
        }

        public string HiddenMetadataQuery
        {
            get
            {
                return this.hiddenMetadataQuery;
            }
        }

        public string HiddenMetadataKey
        {
            get
            {
                return this.hiddenMetadataKey;
            }
        }
    }
}
