using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// parameters class for company date search
    /// </summary>
    public class CompanyDateParameters : SearchParameters<GeneratedByXsd.MSC_CompanyDateFinder>
    {
        /// <summary>
        /// Creates default search parameters
        /// </summary>
        /// <param name="id"></param>
        public CompanyDateParameters(string id)
            : base(id)
        {
        }
        /// <summary>
        /// Create company date search with parameters
        /// </summary>
        /// <param name="id"></param>
        /// <param name="query"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="sortBy"></param>
        /// <param name="ascending"></param>
        public CompanyDateParameters(string id,string query,int offset,int count,string sortBy,bool ascending)
            : base(id,query,offset,count,sortBy,ascending,false)
        {
        }
    }
}
