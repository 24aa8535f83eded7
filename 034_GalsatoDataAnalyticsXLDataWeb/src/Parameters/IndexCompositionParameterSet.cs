/*
 * Declares an index-composition parameter set that adds no members to ParameterSetBase, only the
 * IIndexCompositionParameter interface.
 */
using MarketManager.Data;
using MarketManager.Data.Common;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    public class IndexCompositionParameterSet : ParameterSetBase, IIndexCompositionParameter
    {
        public IndexCompositionParameterSet()
        {

        }
    }
}
