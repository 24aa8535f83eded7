/*
 * Holds the saved state of a quick search: the search text, the search mode, an optional
 * instrument object and a tab index. These sit on top of the content and config appearance
 * settings that the base class carries.
 */
namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Because the type is marked serializable, runtime serialization also writes its fields, so
    /// their types, including SearchInstrumentObject, must be serializable as well.
    /// </summary>
    [System.Serializable]
    public class QuickSearchSerializableProperties : SerializablePropertiesWithAppearances<Look.Appearance.SearchContentAppearance, Look.Appearance.SearchConfigAppearance>
    {
        public QuickSearchSerializableProperties()
        {

        }
        private string searchstring;
        public string SearchString
        {
            get
            {
                return searchstring;
            }
            set
            {
                searchstring = value;
            }
        }
        /// <summary>
        /// New instances start in full-text search mode until an assigned or restored value
        /// replaces it.
        /// </summary>
        private QuickSearchMode searchMode = QuickSearchMode.FullTextSearch;
        public QuickSearchMode SearchMode
        {
            get
            {
                return searchMode;
            }
            set
            {
                searchMode = value;
            }
        }
        private SearchInstrumentObject instrumentSearchObject;
        public SearchInstrumentObject InstrumentSearchObject
        {
            get
            {
                return instrumentSearchObject;
            }
            set
            {
                instrumentSearchObject = value;
            }
        }

        public int ActualTabIndex { get; set; }
    }
}
