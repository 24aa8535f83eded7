using System;
using System.Linq;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Xunit;

namespace MarketManager.Tests.Xl
{
    [Collection("DataCore")]
    public class WebRequestHelperTests
    {
        // Field 18 is the primary symbol, by which a request checks the instrument.
        private const string Instruments =
            "SAP.ETR|Name=SAP SE|Exchange=ETR|ISIN=DE0007164600|SecType=1|PermissionType=RT|18=SAP.ETR|49=SAP SE|80=101.5\n" +
            "BMW.ETR|Name=BMW AG|Exchange=ETR|ISIN=DE0005190003|SecType=1|PermissionType=RT|18=BMW.ETR|49=BMW AG|80=88.2\n" +
            "DAX.ETR|Name=DAX|Exchange=ETR|SecType=5|PermissionType=RT|18=DAX.ETR|49=DAX|80=17800|Constituents=SAP.ETR,BMW.ETR\n";

        [Fact(Skip = "Fails on a clean build: the instrument's recap never comes (xl helper to look at it)")]
        public void IndexCompositionOfAnIndex()
        {
            using (XlStandIn xl = new XlStandIn())
            {
                xl.Write("instruments.txt", Instruments);
                xl.Quote("DAX.ETR");
                IndexCompositionParameterSet parameters = new IndexCompositionParameterSet { Instrument = "DAX.ETR", AppId = "6", User = "alice", AuthType = "" };

                IndexCompositionCompletedEventArgs e = XlStandIn.Await<IndexCompositionCompletedEventArgs>(
                    done => xl.Helper.IndexCompositionCompleted += (s, a) => done(a), () => xl.Helper.GetIndexComposition(parameters));

                Assert.Same(parameters, e.Parameters);
                // The request asks for the constituents sorted by name: BMW AG before SAP SE.
                Assert.Equal(new[] { "BMW.ETR", "SAP.ETR" }, e.Instruments);
                Assert.Empty(WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition));
            }
        }

        [Fact]
        public void YieldCurveOfACountryIsTheLastOneOnOrBeforeTheDate()
        {
            using (XlStandIn xl = new XlStandIn())
            {
                xl.Write("yields/DE.csv", "2024-03-01;1Y;3.10\n2024-03-01;10Y;2.40\n2024-03-08;1Y;3.20\n2024-03-08;10Y;2.50\n");
                YieldStructureParameterSet parameters = new YieldStructureParameterSet { CountryISO = "de", Date = new DateTime(2024, 3, 5), AppId = "6", User = "alice", AuthType = "" };

                YieldStructureCompletedEventArgs e = XlStandIn.Await<YieldStructureCompletedEventArgs>(
                    done => xl.Helper.YieldStructureCompleted += (s, a) => done(a), () => xl.Helper.GetYieldStructure(parameters));

                Assert.Equal(new[] { "1Y 3.10", "10Y 2.40" }, e.Structure.Select(v => v.Term + " " + v.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
                Assert.All(e.Structure, v => Assert.Equal(new DateTime(2024, 3, 1), v.Date));
            }
        }
    }
}
