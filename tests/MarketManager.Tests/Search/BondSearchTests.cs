using System;
using System.Linq;
using System.Threading;
using MarketManager.Core;
using MarketManager.Data.Metadata;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Tests.DataWeb;
using MarketManager.Ui.Search;
using MarketManager.Ui.Search.Wrapper;
using Xunit;

namespace MarketManager.Tests.Search
{
    [Collection("AppUtils")]
    public class BondSearchTests
    {
        [Fact]
        public void BondSearchByMaturityRangeFindsExactlyTheBondsMaturingInIt()
        {
            using (StandIn standIn = new StandIn())
            {
                standIn.Write("instruments.txt",
                    "BND26.FFM|Name=Bund 2026|ISIN=DE0001102390|Type=BND|Maturity=2026-02-15\n" +
                    "BND28.FFM|Name=Bund 2028|ISIN=DE0001102440|Type=BND|Maturity=2028-02-15\n" +
                    "BND30.FFM|Name=Bund 2030|ISIN=DE0001102499|Type=BND|Maturity=2030-12-31\n" +
                    "BND33.FFM|Name=Bund 2033|ISIN=DE0001102600|Type=BND|Maturity=2033-02-15\n" +
                    "723610.ETR|Name=Siemens|ISIN=DE0007236101|Type=STK|Maturity=2029-01-01\n");
                SearchParameters parameters = new SearchParameters();
                parameters.Create();
                SearchParameterDateTimeRange maturity = (SearchParameterDateTimeRange)parameters.GetSearchParamterByKey("BND_MATURITY");
                maturity.Value = new SearchParameterValueRangeBase<DateTime>(new DateTime(2027, 1, 1), new DateTime(2030, 12, 31));
                maturity.SetEnabling(true, EnablingCause.byUserInput);
                SearchQueryBuilder builder = new SearchQueryBuilder();
                builder.Terms.AddRange(parameters.GetAllTerms(MetadataConsumer.Bond));
                string query = builder.Query;
                Assert.Equal("maturity>='2027-01-01'&&maturity<='2030-12-31'", query.Replace(" ", ""));

                SearchParameters<BND_Finder> finder = new SearchParameters<BND_Finder>(null, query, 0, 10, null, true);
                ManualResetEvent done = new ManualResetEvent(false);
                XmlInterfaceRequestBase<object> request = new XmlInterfaceRequestBase<object>(r => done.Set(), (r, ex) => done.Set());
                AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out request.Config.Url, out request.Config.Proxy);
                request.Add(finder);
                new AsyncWebRequestServer().BeginRequest(request);
                Assert.True(done.WaitOne(30000));
                Assert.Equal(new[] { "BND28.FFM", "BND30.FFM" }, finder.Result.Elements.Select(e => e.Instrument));
            }
        }
    }
}
