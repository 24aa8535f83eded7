/*
 * Runs the two search kinds of the search server against the fixture's instruments. A quick search
 * by name returns one result under the request's id, with the hits and a count per type. A common
 * search returns one result per requested type, in the order the types were given.
 */
using System.Linq;
using MarketManager.Data.Search.SearchServer;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void AQuickSearchFindsTheInstrumentsByNameWithTheirCountByType()
        {
            SearchRequestResult[] results = null;
            SearchRequestDataInfoObjectQuickSearch query = new SearchRequestDataInfoObjectQuickSearch("quick", "AG", 0, 10, null, true,
                new[] { CommonPossibleSearchFields.names }, new[] { InstrumentTypeEnum.STK, InstrumentTypeEnum.IND });
            query.QuickSearchChainStatus = QuickSearchChainStatus.RequestWithoutChain;
            // The callback receives the whole result array, which the wait below polls for.
            f.DataCore.SearchServer.DoQuickSearch("quick", (r, finder) => results = r, query);
            Assert.NotNull(DataCoreFixture.Wait(() => results));
            // "AG" is in the names of BMW AG only (SAP SE, Euro/...): one stock.
            SearchRequestResult result = results.Single(r => r.Id == "quick");
            Assert.Null(result.ErrorMessage);
            Assert.Equal(new[] { "BMW.ETR" }, result.Instruments);
            // Type counts come back as strings.
            Assert.Equal("1", result.TypeCount["STK"]);
        }

        [Fact]
        public void ACommonSearchOfStocksAndOtherHitsDeliversEachTypesResultOnce()
        {
            SearchRequestResult[] results = null;
            SearchRequestDataInfoObjectCommonSearch query = new SearchRequestDataInfoObjectCommonSearch("common", "AG", 0, 10, null, true,
                new[] { CommonPossibleSearchFields.names }, new[] { InstrumentTypeEnum.STK, InstrumentTypeEnum.MSC }, InstrumentTypeEnum.Unspecified);
            f.DataCore.SearchServer.DoCommonSearch("common", (r, finder) => results = r, query);
            Assert.NotNull(DataCoreFixture.Wait(() => results));
            // Each result's Id is its type name, so this also shows that no type is delivered
            // twice.
            Assert.Equal(new[] { "STK", "MSC" }, results.Select(r => r.Id).ToArray());
        }
    }
}
