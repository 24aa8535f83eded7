/*
 * Holds the state of one search result view: the current page of fields, the total row count, the
 * selected page and the status of the last run. Set resets the item for a new run, keeping the
 * requested page only when paging. HeaderText turns the status and counts into a translated
 * header. Pages are computed with the fixed page size of 50, and an aggregated field list is kept
 * alongside the normal one.
 */
using System;

namespace MarketManager.Ui.Search.Result
{
    public class SearchResultItem
    {
        private FieldLists fieldList;

        private int allRowsCount;

        private int pageIndex;

        private LastRunStatus lastRunResult;

        /// <summary>
        /// Only used to derive the total page count shown in HeaderText.
        /// </summary>
        public const int DEFAULT_PAGESIZE = 50;

        public SearchResultItem()
        {
            fieldList = new FieldLists();
            allRowsCount = 0;
            pageIndex = 0;
            lastRunResult = LastRunStatus.Unknown;
        }

        public SearchResultItem(string tag) : this()
        {
            Tag = tag;
        }


        public FieldLists FieldList
        {
            get { return this.fieldList; }
            set { this.fieldList = value; }
        }

        public int AllRowsCount
        {
            get { return this.allRowsCount; }
            set { this.allRowsCount = value; }
        }

        public int SelectedPageIndex
        {
            get { return this.pageIndex; }
            set { this.pageIndex = value; }
        }

        public LastRunStatus LastRunResult
        {
            get { return lastRunResult; }
            set { lastRunResult = value; }
        }


        /// <summary>
        /// Clears the row count and field list, so the caller must fill them again after the run.
        /// For example, Set(status, 3, false) stores page 0, while Set(status, 3, true) stores page
        /// 3. IsAggregated and FieldListAggregated are not reset here.
        /// </summary>
        public virtual void Set(LastRunStatus status, int pageIndex, bool isPaging)
        {
            if (isPaging == false)
            {
                SelectedPageIndex = 0;
            }
            else
            {
                SelectedPageIndex = pageIndex;
            }
            
            this.AllRowsCount = 0;
            this.FieldList = new FieldLists();
            lastRunResult = status;
        }

        /// <summary>
        /// The initializer bypasses the Tag setter, so this default is stored untranslated.
        /// </summary>
        private string tag = "unbekannt";

        private const string translationPrefix = "SEARCH_SEARCH_RESULT_ITEM_";

        public string Tag
        {
            get { return tag; }
            // The translated text is stored in place of the raw value, so reading Tag never
            // returns the value that was assigned.
            set { tag = Translator.Translation(value, translationPrefix); }
        }

        public virtual string HeaderText
        {
            get
            {
                // Statuses are checked before counts, so the count-based texts appear only for
                // statuses other than Running, ErrorOccured and Unknown.
                if (LastRunResult == LastRunStatus.Running)
                {
                    return Translator.Translation("UNIVERSAL.SearchResultPerformed");
                }
                else if (lastRunResult == LastRunStatus.ErrorOccured)
                {
                    return string.Format(Core.AppUtils.Translations["UNIVERSAL.Fehler bei Datenanfrage"]);
                }
                // Initialer Wert
                else if (lastRunResult == LastRunStatus.Unknown)
                {
                    return Core.AppUtils.Translations["UNIVERSAL.Suchergebnisse"];
                }
                else if (AllRowsCount > 0)
                {
                    string HeaderText = Translator.Translation("UNIVERSAL.SearchResultTotal");

                    // Pages 0 and 1 both display as 1.
                    int currentPage = SelectedPageIndex == 0 ? 1 : SelectedPageIndex;
                    // The double division keeps partial pages: 120 rows give ceiling(2.4) = 3
                    // pages, whereas integer division would give 2.
                    int totalPages = (int)Math.Ceiling(AllRowsCount / (double)DEFAULT_PAGESIZE);

                    // The format arguments are {0} for the page, {1} for the total and {2} for the
                    // count; the formatted text is then used as a key in Translations.
                    HeaderText = string.Format(HeaderText, currentPage, totalPages, AllRowsCount);
                    return Core.AppUtils.Translations[HeaderText];
                }
                else
                {

                    // Reached when AllRowsCount is 0 or less, so the formatted count is that
                    // value.
                    string HeaderText = Translator.Translation("UNIVERSAL.SearchResultAll");
                    HeaderText = string.Format(HeaderText, AllRowsCount);
                    return Core.AppUtils.Translations[HeaderText];
                }
            }
        }

        private bool isAggregated = false;

        public bool IsAggregated
        {
            get
            {
                return isAggregated;
            }
            set
            {
                isAggregated = value;
            }
        }

        private FieldLists fieldListAggregated = new FieldLists();

        public FieldLists FieldListAggregated
        {
            get
            {
                return fieldListAggregated;
            }
            set
            {
                fieldListAggregated = value;
            }
        }

        /// <summary>
        /// Afterwards FieldList returns null; the aggregated list is left as it is.
        /// </summary>
        public void Dispose()
        {
            if (fieldList != null)
            {
                fieldList = null;
            }
        }
    }
}
