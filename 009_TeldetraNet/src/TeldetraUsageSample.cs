/*
 * Builds a query that requires "daimler" and a symbol-field value, limits it to dates from a fixed
 * start day up to now, parses one inline record, and prints the query, the headline and whether
 * they match.
 */
namespace Teldetra.Net
{
    using System;
    using Lucene.Net.Search;

    /// <summary>
    /// Sample usage of the news query and news record classes.
    /// </summary>
    public class TeldetraUsageSample
    {
        public static void Main(string[] args) 
		{
            // The "+" prefixes make both clauses required, even though the builder's default
            // operator is OR.
            NewsQuery newsQuery = NewsQuery.CreateBuilder().
                WithFrom(new DateTime(2010, 9, 1)).WithTo(DateTime.Now).
                Build("+daimler +" + News2Document.FieldSymbol + ":710000.ETR");

            NewsRecord record = NewsRecord.Create("<element><date>2010-09-15T10:00:00</date><provider>dpa</provider>" +
                "<language>de</language><headline>Daimler steigert Absatz</headline><wkns><wkn>710000.ETR</wkn></wkns></element>");
            Console.WriteLine("{0} matches \"{1}\": {2}", newsQuery, record.Headline, newsQuery.Matches(record));
        }
    }
}
