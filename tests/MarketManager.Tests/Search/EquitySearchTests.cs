using System;
using System.IO;
using System.Linq;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Search;
using MarketManager.Ui.Search.Wrapper;
using Xunit;

namespace MarketManager.Tests.Search
{
    [Collection("DataCore")]
    public class EquitySearchTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public EquitySearchTests(DataCoreSession session)
        {
            f = session;
        }

        // The stand-in's stocks: three named Siemens, two of them German; BMW.
        [Fact]
        public void EquitySearchByNameAndCountryFindsExactlyTheMatchingStocks()
        {
            CoreFolders.Write(f.Data, "instruments.txt",
                "SIE.ETR|Name=Siemens AG|ISIN=DE0007236101|Exchange=ETR|Type=STK|Country=DE\n" +
                "SIEL.LSE|Name=Siemens Ltd|ISIN=GB0007236101|Exchange=LSE|Type=STK|Country=GB\n" +
                "BMW.ETR|Name=BMW AG|ISIN=DE0005190003|Exchange=ETR|Type=STK|Country=DE\n" +
                "ENR.ETR|Name=Siemens Energy AG|ISIN=DE000ENER6Y0|Exchange=ETR|Type=STK|Country=DE\n" +
                "SIE29.FFM|Name=Siemens 2029|ISIN=XS1955187692|Exchange=FFM|Type=BND|Country=NL\n");
            File.SetLastWriteTimeUtc(Path.Combine(f.Data, "instruments.txt"), DateTime.UtcNow.AddSeconds(new Random().Next(3000, 4000)));
            // The finders' metadata, as the main window loads it once the user is logged on (once a process).
            bool metadata = false;
            SearchParameterMetadata.Initialize((sender, e) => metadata = true);
            if (!metadata)
                SearchParameterMetadata.Initialize(f.DataCore.WebRequestServer, f.DataCore);
            Assert.NotNull(DataCoreFixture.Wait(() => metadata ? "loaded" : null));

            SearchParameters parameters = new SearchParameters();
            parameters.Create();
            SearchParameterSingleSelect country = (SearchParameterSingleSelect)parameters.GetSearchParamterByKey("STK_COUNTRY");
            // The countries of the stand-in's stocks.
            Assert.Equal(new[] { "DE", "GB" }, country.Metadata.Select(entry => entry.Key));
            country.Value = new SearchParameterValueSingleSelect("DE");
            country.SetEnabling(true, EnablingCause.byUserInput);
            SearchParameterText name = (SearchParameterText)parameters.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
            name.Value = new SearchParameterValueText("Siemens*");
            name.SetEnabling(true, EnablingCause.byUserInput);
            SearchQueryBuilder builder = new SearchQueryBuilder();
            builder.Terms.AddRange(parameters.GetAllTerms(MetadataConsumer.Equity));

            // As the search window searches its equity tab.
            SearchRequestResult[] results = null;
            f.DataCore.SearchServer.DoSearch("DefaultSearch", (result, finder) => results = result,
                RtsMainSearchControlEx.GetSearchRequestFinderByControlType(ControlType.EquitySearch),
                new SearchRequestDataInfoObject("search", builder.Query, 0, 50, "Name", true));
            Assert.NotNull(DataCoreFixture.Wait(() => results));
            Assert.Equal(new[] { "SIE.ETR", "ENR.ETR" }, results.Single().Instruments);
        }
    }
}
