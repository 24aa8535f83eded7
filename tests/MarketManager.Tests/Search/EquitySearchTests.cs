/*
 * Drives the equity search window against the shared DataCoreSession. After rewriting the
 * instruments file it opens EquitySearch. It checks that the country and market choice lists are
 * built from stock rows only, then sets country DE and a name pattern with a trailing asterisk and
 * waits for the grid. The rows mix two countries, a non-matching name and a bond, so every
 * criterion and the type filter must apply together.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Search;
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
        public void EquitySearchByNameAndCountryListsExactlyTheMatchingStocksInTheResultGrid()
        {
            // The bond row matches the name but has country NL and exchange FFM, so it must appear
            // neither in the choice lists nor in the result. The LSE stock matches the name but
            // not country DE.
            CoreFolders.Write(f.Data, "instruments.txt",
                "SIE.ETR|Name=Siemens AG|ISIN=DE0007236101|Exchange=ETR|Type=STK|Country=DE|49=Siemens AG\n" +
                "SIEL.LSE|Name=Siemens Ltd|ISIN=GB0007236101|Exchange=LSE|Type=STK|Country=GB|49=Siemens Ltd\n" +
                "BMW.ETR|Name=BMW AG|ISIN=DE0005190003|Exchange=ETR|Type=STK|Country=DE|49=BMW AG\n" +
                "ENR.ETR|Name=Siemens Energy AG|ISIN=DE000ENER6Y0|Exchange=ETR|Type=STK|Country=DE|49=Siemens Energy AG\n" +
                "SIE29.FFM|Name=Siemens 2029|ISIN=XS1955187692|Exchange=FFM|Type=BND|Country=NL\n");
            // The write time is moved 3000 to 4000 seconds ahead, a band that differs from the
            // bond and quick-search tests.
            File.SetLastWriteTimeUtc(Path.Combine(f.Data, "instruments.txt"), DateTime.UtcNow.AddSeconds(new Random().Next(3000, 4000)));
            SearchWindowTests.InSearchWindow(f, form =>
            {
                RtsMainSearchControlEx search = SearchWindowTests.Open(form, "EquitySearch");
                SearchParameters parameters = search.CurrentSearchSubControl.SearchParameters;
                // The choice lists come only from STK rows: NL and FFM from the bond row are
                // missing, and DE, which three stocks share, appears once.
                SearchParameterSingleSelect country = (SearchParameterSingleSelect)parameters.GetSearchParamterByKey("STK_COUNTRY");
                // The countries of the stand-in's stocks.
                Assert.Equal(new[] { "DE", "GB" }, country.Metadata.Select(entry => entry.Key));
                // The exchanges of its stocks, in the list of the stock finder's metadata that the market criterion names.
                Assert.Equal(new[] { "ETR", "LSE" }, ((SearchParameterSingleSelect)parameters.GetSearchParamterByKey("STK_MARKET")).Metadata.Select(entry => entry.Key));
                // Both criteria are given values and enabled before anything waits, so the wait
                // below sees the search with the combined conditions.
                country.Value = new SearchParameterValueSingleSelect("DE");
                country.SetEnabling(true, EnablingCause.byUserInput);
                SearchParameterText name = (SearchParameterText)parameters.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
                name.Value = new SearchParameterValueText("Siemens*");
                name.SetEnabling(true, EnablingCause.byUserInput);

                // The window searches on each change of its criteria and lists the result in its grid.
                string[] shown = null;
                // The wait ends at two rows: the two ETR stocks whose names start with the
                // pattern. The LSE stock and the bond have been filtered out.
                SearchWindowTests.Pump(() => (shown = QuickSearchTests.Shown(search.SearchResultPanel.SearchResultcontrol).ToArray()).Length == 2);
                Assert.Equal(new[] { "ENR.ETR", "SIE.ETR" }, shown.OrderBy(instrument => instrument));
            });
        }
    }
}
