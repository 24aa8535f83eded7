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
            // new DateTime() is DateTime.MinValue, so this upper limit excludes every record dated
            // later.
            NewsQuery newsQuery = NewsQuery.CreateBuilder().
                WithFrom(new DateTime(2010, 9, 1)).WithTo(new DateTime()).
                Build("+daimler +" + News2Document.FieldSymbol + ":710000.ETR");

            // An empty string is not valid XML, so LoadXml throws here.
            NewsRecord record = NewsRecord.Create("");
        }
    }
}
