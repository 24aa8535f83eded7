using System;
using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Search.Wrapper {
    /// <summary>
    /// Holds input data for MSCBasicSearch
    /// </summary>
    public class MSCBasicSearchInputData : InputData {

        /// <summary>
        /// Constructor
        /// </summary>
        public MSCBasicSearchInputData(String id, String query, int offset, int count, String sortBy, bool ascending, int pageIndex) : base(id, query, offset, count, sortBy, ascending, pageIndex) { }
    }
}
