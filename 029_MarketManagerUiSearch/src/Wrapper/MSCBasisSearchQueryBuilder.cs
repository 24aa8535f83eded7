/*
 * Declares an MSC query builder that adds nothing to SearchQueryBuilder's behaviour.
 */
namespace MarketManager.Ui.Search.Wrapper {
    public class MSCBasisSearchQueryBuilder : SearchQueryBuilder {
        /// <summary>
        /// Constructor
        /// </summary>
        public MSCBasisSearchQueryBuilder()
        {
        }

    }
}
