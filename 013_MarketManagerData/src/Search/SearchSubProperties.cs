/*
 * Mutable settings for a search view: the list of search term groups, the requested page index (0
 * by default), and the sort field and direction, which default to none and ascending.
 */
using System.Collections.Generic;

namespace MarketManager.Data.Search
{
    public class SearchSubProperties
    {
        #region private members

        List<SearchTermList> searchTerms;

        public List<SearchTermList> SearchTerms
        {
            // Created lazily, so the getter never returns null; assigning null only makes the next
            // read create a new empty list.
            get
            {
                if (searchTerms == null)
                    searchTerms = new List<SearchTermList>();

                return searchTerms;
            }
            set { searchTerms = value; }
        }

        int requestedPageIndex = 0;

        public int RequestedPageIndex
        {
            get { return requestedPageIndex; }
            set { requestedPageIndex = value; }
        }

        string sortFieldId;
        public string SortFieldId
        {
            get { return sortFieldId; }
            set { sortFieldId = value; }
        }
        bool sortAscending = true;
        public bool SortAscending
        {
            get { return sortAscending; }
            set { sortAscending = value; }
        }        
        #endregion
    }
}
