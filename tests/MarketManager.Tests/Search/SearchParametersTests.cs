/*
 * Tests SearchParameters and single parameters without the search window. It covers query text
 * from enabled criteria, a stock finder query over the web interface, and restoring criteria from
 * LinkedTermsCollection terms. It also covers special entry-ratio and minimum-age parameters, a
 * culture-dependent coupon and the per-user display configuration file. Create builds the full
 * parameter set, and Query collects the terms of one security type into a SearchQueryBuilder and
 * returns its text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Tests.Core;
using MarketManager.Tests.DataWeb;
using MarketManager.Ui.Search;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Xml_Schema;
using Xunit;

namespace MarketManager.Tests.Search
{
    [Collection("AppUtils")]
    public class SearchParametersTests
    {
        /// <summary>
        /// Two stocks and a bond share the name prefix, so the finder result also shows that the
        /// STK finder leaves the bond out. The third stock does not match the pattern.
        /// </summary>
        private const string Instruments =
            "723610.ETR|Name=Siemens|ISIN=DE0007236101|WKN=723610|Exchange=ETR|Currency=EUR|Type=STK\n" +
            "ENER6Y.ETR|Name=Siemens Energy|ISIN=DE000ENER6Y0|WKN=ENER6Y|Exchange=ETR|Currency=EUR|Type=STK\n" +
            "710000.ETR|Name=Mercedes-Benz Group|ISIN=DE0007100000|WKN=710000|Exchange=ETR|Currency=EUR|Type=STK\n" +
            "A1SIEM.BND|Name=Siemens Financieringsmaat 2029|ISIN=XS1955187692|Exchange=FFM|Currency=EUR|Type=BND\n";

        private static SearchParameters Create()
        {
            SearchParameters parameters = new SearchParameters();
            parameters.Create();
            return parameters;
        }

        private static string Query(SearchParameters parameters, MetadataConsumer secType)
        {
            SearchQueryBuilder builder = new SearchQueryBuilder();
            // GetAllTerms takes only the terms of the given security type, so an equity criterion
            // yields an empty query for bonds, as the restore test checks.
            builder.Terms.AddRange(parameters.GetAllTerms(secType));
            return builder.Query;
        }

        [Fact]
        public void EquitySearchByNameFindsExactlyTheMatchingStocksOfTheStandIn()
        {
            using (StandIn standIn = new StandIn())
            {
                standIn.Write("instruments.txt", Instruments);
                SearchParameters parameters = Create();
                SearchParameterText name = (SearchParameterText)parameters.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
                name.Value = new SearchParameterValueText("Siemens*");
                name.SetEnabling(true, EnablingCause.byUserInput);
                string query = Query(parameters, MetadataConsumer.Equity);
                // The pattern is passed through unchanged, trailing asterisk included, inside
                // single quotes.
                Assert.Equal("name=='Siemens*'", query);

                SearchParameters<STK_Finder> finder = new SearchParameters<STK_Finder>(null, query, 0, 10, null, true);
                ManualResetEvent done = new ManualResetEvent(false);
                // The success and the error callback both set the event, so a failed request also
                // ends the wait.
                XmlInterfaceRequestBase<object> request = new XmlInterfaceRequestBase<object>(r => done.Set(), (r, ex) => done.Set());
                AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out request.Config.Url, out request.Config.Proxy);
                request.Add(finder);
                new AsyncWebRequestServer().BeginRequest(request);
                // WaitOne returns false after 30 seconds, which fails the test instead of letting
                // it hang.
                Assert.True(done.WaitOne(30000));
                Assert.Equal(new[] { "723610.ETR", "ENER6Y.ETR" }, finder.Result.Elements.Select(e => e.Instrument));
            }
        }

        [Fact]
        public void CriteriaSavedAsTermsAreRestoredIntoTheParameterOfTheirField()
        {
            new CoreFolders().Initialize();
            SearchParameters saved = Create();
            SearchParameterText name = (SearchParameterText)saved.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
            name.Value = new SearchParameterValueText("BMW");
            name.SetEnabling(true, EnablingCause.byUserInput);
            LinkedTermsCollection terms = new LinkedTermsCollection();
            terms.AddRange(saved.GetAllTerms(MetadataConsumer.Equity));
            StringWriter xml = new StringWriter();
            // The terms go through XmlSerializer both ways, so the restore works on the saved XML
            // form and not on the original objects.
            new XmlSerializer(typeof(LinkedTermsCollection)).Serialize(xml, terms);

            SearchParameters restored = Create();
            int changes = 0;
            // Applying the saved terms must raise exactly one change notification, even though the
            // whole set of terms is applied.
            restored.OnParametersChange += (s, e) => changes++;
            restored.ApplySerializedTerms((LinkedTermsCollection)new XmlSerializer(typeof(LinkedTermsCollection)).Deserialize(new StringReader(xml.ToString())), MetadataConsumer.Equity);

            SearchParameterText restoredName = (SearchParameterText)restored.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
            Assert.Equal("BMW", restoredName.Value.Text);
            Assert.True(restoredName.Enabled);
            Assert.Equal("name=='BMW'", Query(restored, MetadataConsumer.Equity));
            Assert.Equal("", Query(restored, MetadataConsumer.Bond));
            Assert.Equal(1, changes);
        }

        [Fact]
        public void AnEntryRatioBetweenMinusTenAndZeroAsksForRatiosBelowZero()
        {
            new CoreFolders().Initialize();
            SearchMetadataEntries choices = new SearchMetadataEntries();
            // The metadata holds only the choice the test then selects, keyed by its enum name.
            choices.Add(new SearchMetadataEntry(InputValue.ZWISCHEN_MINUS10_UND_0.ToString()));
            SearchParameterSingleSelect ratio = new SearchParameterSingleSelect("WNT_RATIO", "Einstiegsratio", "entryRatio", new SearchParameterMetadata(MetadataConsumer.Warrant, "entryRatio", choices, null), MetadataConsumer.Warrant);
            ratio.InternalSearchField = SearchField.EINSTIEGSRATIO;
            // Marked as special with the EINSTIEGSRATIO field, the choice becomes a comparison.
            // The query below has only the upper bound, below zero, and no lower limit at minus
            // ten.
            ratio.IsSpecialParameter = true;
            ratio.Value = new SearchParameterValueSingleSelect(InputValue.ZWISCHEN_MINUS10_UND_0.ToString());
            ratio.SetEnabling(true, EnablingCause.byUserInput);

            SearchQueryBuilder builder = new SearchQueryBuilder();
            builder.Terms.AddRange(ratio.GetTerm());
            Assert.Equal("entryRatio<'0'", builder.Query);
        }

        [Fact]
        public void AMinimumAgeRangeSavedAsTermsIsRestoredWithItsBoundsInOrder()
        {
            // The factory builds two identical parameters, so the restore goes into a fresh one
            // that has never held a value.
            Func<SearchParameterIntRange> create = () => new SearchParameterIntRange("FND_MIN_AGE", "Mindestalter", "launchDate", SearchParameterInputType.NumericRange, "von", "bis", MetadataConsumer.Fund, null) { InternalSearchField = SearchField.MIN_ALTER, IsSpecialParameter = true };
            SearchParameterIntRange age = create();
            age.Value = new SearchParameterValueRangeBase<int>(2, 5);
            age.SetEnabling(true, EnablingCause.byUserInput);

            SearchParameterIntRange restored = create();
            // Single requires the range to produce exactly one term. The bounds must come back as
            // lower 2 and higher 5, not swapped.
            restored.SetTerm(age.GetTerm().Single());
            Assert.Equal(2, restored.Value.LowerValue);
            Assert.Equal(5, restored.Value.HigherValue);
        }

        [Fact]
        public void ACouponRangeOfAGermanUserIsAskedForAndRestoredWithItsFraction()
        {
            new CoreFolders().Initialize();
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE a double is written with a decimal comma, yet the query must hold 2.5
            // with a point. finally puts the previous culture back for later tests.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                SearchParameters saved = Create();
                SearchParameterDoubleRange coupon = (SearchParameterDoubleRange)saved.GetSearchParamterByKey("BND_COUPON");
                // A null upper bound leaves the range open, which gives only the >= term.
                coupon.Value = new SearchParameterValueRangeBase<double>(2.5, null);
                coupon.SetEnabling(true, EnablingCause.byUserInput);
                Assert.Equal("coupon>='2.5'", Query(saved, MetadataConsumer.Bond));

                SearchParameters restored = Create();
                LinkedTermsCollection terms = new LinkedTermsCollection();
                terms.AddRange(saved.GetAllTerms(MetadataConsumer.Bond));
                restored.ApplySerializedTerms(terms, MetadataConsumer.Bond);
                Assert.Equal(2.5, ((SearchParameterDoubleRange)restored.GetSearchParamterByKey("BND_COUPON")).Value.LowerValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DisplayConfigurationOrdersAndHidesCriteriaAndIsReadBackForTheUser()
        {
            CoreFolders folders = new CoreFolders().Initialize();
            // Fill stores the user's criteria for the STK_BASIC container, here only the currency.
            // Save writes them to the user config file that FilePath names.
            SearchParameters.UserConfig.GetDisplayConfigUser("STK_BASIC").Fill(new[] { "STK_CURRENCY" });
            SearchParameters.UserConfig.Save();

            SearchParameters parameters = Create();
            SearchParameterContainer basic = parameters.DataStructure[MetadataConsumer.Equity].GetSearchParameterContainerById("STK_BASIC");
            // User-chosen criteria come first and the remaining defaults follow, so the default
            // order of market, then currency, becomes currency, then market.
            Assert.Equal(new[] { "STK_CURRENCY", "STK_MARKET" }, basic.Select(p => p.Id));
            Assert.True(basic[0].IsInUserConfig);
            Assert.False(basic[1].IsInUserConfig);

            string file = SearchParameters.UserConfig.FilePath;
            // The failure message holds the path and the folder log, so a missing file can be
            // traced.
            Assert.True(File.Exists(file), file + "\n" + CoreFolders.Log);
            // A new DisplayConfiguration read from the same file keeps the user's list apart from
            // the defaults from SearchParameterBuild.Load.
            SearchParameters.DisplayConfiguration read = new SearchParameters.DisplayConfiguration(SearchParameterBuild.Load(), file);
            Assert.Equal(new[] { "STK_CURRENCY" }, read.GetDisplayConfigUser("STK_BASIC"));
            Assert.Equal(new[] { "STK_MARKET", "STK_CURRENCY" }, read.GetDisplayConfigDefault("STK_BASIC"));
        }
    }
}
