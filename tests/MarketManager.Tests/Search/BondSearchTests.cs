/*
 * Drives the bond search window against the shared DataCoreSession. It rewrites the session's
 * instruments file, opens the BondSearch sub-control and sets the maturity range from 2027-01-01
 * to 2030-12-31. It then waits until the result grid lists two instruments. The data is chosen so
 * that both range bounds and the security type are exercised.
 */
using System;
using System.IO;
using System.Linq;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Search;
using Xunit;

namespace MarketManager.Tests.Search
{
    [Collection("DataCore")]
    public class BondSearchTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public BondSearchTests(DataCoreSession session)
        {
            f = session;
        }

        // The stand-in's bonds maturing in 2026, 2028, 2030 and 2033, and a stock with a maturity date.
        [Fact]
        public void BondSearchByMaturityRangeListsExactlyTheBondsMaturingInItInTheResultGrid()
        {
            // The 2026 and 2033 maturities fall outside the range, and 2030-12-31 lies exactly on
            // the upper bound yet is expected in the result. The STK row must be left out although
            // its maturity lies inside the range.
            CoreFolders.Write(f.Data, "instruments.txt",
                "BND26.FFM|Name=Bund 2026|ISIN=DE0001102390|Type=BND|Maturity=2026-02-15|49=Bund 2026\n" +
                "BND28.FFM|Name=Bund 2028|ISIN=DE0001102440|Type=BND|Maturity=2028-02-15|49=Bund 2028\n" +
                "BND30.FFM|Name=Bund 2030|ISIN=DE0001102499|Type=BND|Maturity=2030-12-31|49=Bund 2030\n" +
                "BND33.FFM|Name=Bund 2033|ISIN=DE0001102600|Type=BND|Maturity=2033-02-15|49=Bund 2033\n" +
                "723610.ETR|Name=Siemens|ISIN=DE0007236101|Type=STK|Maturity=2029-01-01|49=Siemens\n");
            // The write time is set a random 4000 to 5000 seconds into the future, an offset band
            // apart from the 1000–2000 and 3000–4000 bands of the other search tests.
            File.SetLastWriteTimeUtc(Path.Combine(f.Data, "instruments.txt"), DateTime.UtcNow.AddSeconds(new Random().Next(4000, 5000)));
            SearchWindowTests.InSearchWindow(f, form =>
            {
                RtsMainSearchControlEx search = SearchWindowTests.Open(form, "BondSearch");
                SearchParameterDateTimeRange maturity = (SearchParameterDateTimeRange)search.CurrentSearchSubControl.SearchParameters.GetSearchParamterByKey("BND_MATURITY");
                // Both bounds are set in one value object before the parameter is enabled, so a
                // single enabling by user input starts the search with the complete range.
                maturity.Value = new SearchParameterValueRangeBase<DateTime>(new DateTime(2027, 1, 1), new DateTime(2030, 12, 31));
                maturity.SetEnabling(true, EnablingCause.byUserInput);

                // The window searches on the change of its criterion and lists the result in its grid.
                string[] shown = null;
                // Pump gets a condition that reads the grid again each time and holds once two
                // instruments are shown. Sorting afterwards makes the check independent of the
                // grid's row order.
                SearchWindowTests.Pump(() => (shown = QuickSearchTests.Shown(search.SearchResultPanel.SearchResultcontrol).ToArray()).Length == 2);
                Assert.Equal(new[] { "BND28.FFM", "BND30.FFM" }, shown.OrderBy(instrument => instrument));
            });
        }
    }
}
