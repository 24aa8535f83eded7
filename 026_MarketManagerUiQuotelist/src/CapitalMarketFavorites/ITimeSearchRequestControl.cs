using MarketManager.Data;
using MarketManager.Data.Search.SearchServer;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites
{
    /// <summary>
    /// Implementers supply the DataCore and finder, and LoadData receives the results of the search
    /// this control issued.
    /// </summary>
    public interface ITimeSearchRequestControl
    {
        /// <summary>
        /// object to get the instrument.
        /// </summary>
        DataCore DataCore { get; }

        /// <summary>
        /// to load search and display value
        /// </summary>
        /// <param name="requests"></param>
        void LoadData(SearchRequestResult[] requests);

        /// <summary>
        /// Gets the parameter from the Request
        /// </summary>
        SearchRequestDataInfoObject[] Parameters { get; }

        /// <summary>
        /// gets the search request finder
        /// </summary>
        /// <returns></returns>
        SearchRequestFinder GetFinderType();
    }
}
