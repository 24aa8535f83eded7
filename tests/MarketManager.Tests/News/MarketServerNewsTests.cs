/*
 * Checks one news query built with the AND operator, a date range and a text that mixes an
 * accented word with a symbol term. A record matches only with every word, the symbol and a date
 * inside the range.
 */
using System;
using GALSATO.MarketServer.MSASubscriber.News;
using Xunit;

namespace MarketManager.Tests.News
{
    public class MarketServerNewsTests
    {
        [Fact]
        public void QueryMatchesRecordAndHighlightsIt()
        {
            var query = NewsQuery.CreateBuilder().WithAndOperator().WithFrom(new DateTime(2010, 9, 1)).WithTo(new DateTime(2010, 9, 30))
                .Build("société absatz " + News2Document.FieldSymbol + ":DE0007100000");
            Assert.True(query.Matches(NewsRecord.Create(TeldetraNewsTests.Element("2010-09-15", "Societe steigert Absatz", "DE0007100000"))));
            // The highlighter marks the headline's own words in their own spelling, both for the
            // accented query term and for the one that differs only in case.
            Assert.Equal("<b>Societe</b> steigert <b>Absatz</b>", query.GetHighlighter("<b>", "</b>").HighlightedHeadline);
            Assert.False(query.Matches(NewsRecord.Create(TeldetraNewsTests.Element("2010-09-15", "Societe steigert Umsatz", "DE0007100000"))));
            Assert.False(query.Matches(NewsRecord.Create(TeldetraNewsTests.Element("2010-10-01", "Societe steigert Absatz", "DE0007100000"))));
        }
    }
}
