using System;

using MarketManager.Data;

namespace MarketManager.Ui.Search.Wrapper {

    /// <summary>
    /// Holds input data for FundSearch
    /// </summary>
    public class FundSearchInputData : InputData {

        /// <summary>
        /// Constructor
        /// </summary>
        public FundSearchInputData(String id, String query, int offset, int count, String sortBy, bool ascending, int pageIndex) : base(id, query, offset, count, sortBy, ascending, pageIndex) { }
    }
}
