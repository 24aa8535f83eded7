using MarketManager.Data;

namespace MarketManager.Ui.Search.Wrapper {

    /// <summary>
    /// Holds input data for QuickSearch
    /// </summary>
    public class QuickSearchInputData : InputData {

        /// <summary>
        /// Constructor
        /// </summary>
        public QuickSearchInputData(string id, string query, int offset, int count, string sortBy, bool ascending, int pageIndex) : base(id, query, offset, count, sortBy, ascending, pageIndex) { }
    }
}
