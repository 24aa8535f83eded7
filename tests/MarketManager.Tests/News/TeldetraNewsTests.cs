/*
 * Tests how news queries match records built from small XML elements. Element builds such a record
 * with a date, a headline and one identifier, plus a fixed provider and language. The tests vary
 * one of these at a time against the AND operator, a date range, a symbol term and accented words.
 * The last test runs the usage sample with the console redirected and looks for one line of its
 * output.
 */
using System;
using System.IO;
using Teldetra.Net;
using Xunit;

namespace MarketManager.Tests.News
{
    public class TeldetraNewsTests
    {
        /// <summary>
        /// The parts are concatenated without escaping, so the arguments must not contain XML
        /// markup characters.
        /// </summary>
        internal static string Element(string date, string headline, string isin)
        {
            return "<element><date>" + date + "</date><provider>dpa</provider><language>de</language>" +
                   "<headline>" + headline + "</headline><isins><isin>" + isin + "</isin></isins></element>";
        }

        [Fact]
        public void AndOperatorNeedsEveryWord()
        {
            var query = NewsQuery.CreateBuilder().WithAndOperator().Build("daimler absatz");
            Assert.True(query.Matches(NewsRecord.Create(Element("2010-09-15", "Daimler steigert Absatz", "DE0007100000"))));
            // Only one of the two words is in this headline, so the AND query rejects the record.
            Assert.False(query.Matches(NewsRecord.Create(Element("2010-09-15", "Daimler im Plus", "DE0007100000"))));
        }

        [Fact]
        public void DateRangeExcludesRecordOutsideIt()
        {
            var query = NewsQuery.CreateBuilder().WithFrom(new DateTime(2010, 9, 1)).WithTo(new DateTime(2010, 9, 30)).Build("daimler");
            Assert.True(query.Matches(NewsRecord.Create(Element("2010-09-15", "Daimler", "DE0007100000"))));
            Assert.False(query.Matches(NewsRecord.Create(Element("2010-10-01", "Daimler", "DE0007100000"))));
        }

        [Fact]
        public void SymbolTermMatchesOnlyTheSymbolField()
        {
            var query = NewsQuery.Create(News2Document.FieldSymbol + ":DE0007100000");
            Assert.True(query.Matches(NewsRecord.Create(Element("2010-09-15", "Autowerte", "DE0007100000"))));
            // The same identifier in the headline only is not a symbol hit.
            Assert.False(query.Matches(NewsRecord.Create(Element("2010-09-15", "DE0007100000", "DE0005140008"))));
        }

        [Fact]
        public void RecordWithoutProviderAndLanguageIsMatched()
        {
            var query = NewsQuery.Create("daimler");
            // This element has no provider, language or identifier elements at all.
            Assert.True(query.Matches(NewsRecord.Create("<element><date>2010-09-15</date><headline>Daimler steigert Absatz</headline></element>")));
        }

        [Fact]
        public void AccentedWordsMatchPlainAsciiQuery()
        {
            var query = NewsQuery.CreateBuilder().WithAndOperator().Build("societe generale uber");
            // With AND, every plain query word has to meet its accented counterpart in the
            // headline.
            Assert.True(query.Matches(NewsRecord.Create(Element("2010-09-15", "Société Générale über Plan", "FR0000130809"))));
        }

        [Fact]
        public void UsageSampleRunsToItsEnd()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Console.Out is swapped for a StringWriter and restored in finally, even if the
            // sample throws.
            Console.SetOut(output);
            try
            {
                TeldetraUsageSample.Main(new string[0]);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Contains: another test running meanwhile may write to the console too.
            Assert.Contains("+(headline:daimler text:daimler teaser:daimler) +symbol:710000.etr matches \"Daimler steigert Absatz\": True",
                output.ToString());
        }
    }
}
