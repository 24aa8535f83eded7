using System;
using MarketManager.Data;

namespace MarketManager.Ui.Search.Wrapper {

    /// <summary>
    /// Holds input data for MSCFinderGroups
    /// </summary>
    public class MSCFinderGroupsInputData : InputData {

        /// <summary>
        /// Constructor
        /// </summary>
        public MSCFinderGroupsInputData(String id, String query, int offset, int count, String sortBy, bool ascending, int pageIndex) : base(id, query, offset, count, sortBy, ascending, pageIndex) { }
    }
}
