/*
 * Runs one test routine that builds a few sample strings and then calls SerialNumber.IsValid on
 * eight number and key pairs. Each call writes into the same local boolean, so only the last
 * result is left when the method returns.
 */
using System.IO.Compression;
using log4net;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Unit Testing for the MarketServer.Core
	/// </summary>
    class CoreUnitTests
    {
        /// <summary>
        /// Entry point for the core tests; it currently runs only UnitTest_News1.
        /// </summary>
        public static void PerformTests()
        {
            UnitTest_News1();
        }	

        public static void UnitTest_News1()
        {
            string strCategoryGroup = "This is a test";
            string strHeadLine = "Milch & Co Überblick";
            string strEntitySymbols = "Überblick oder kein Überblick";

            string strStory = strCategoryGroup + " Body of news story";
            string strHeadLine2 = strHeadLine + " Body of news story";
            string strEntitySymbols2 = strEntitySymbols + " Body of news story";

            // The calls run in order, and each one overwrites b. The first pair appears twice, at
            // the start and at the end, and "1704" is checked with two different keys.
            bool b = SerialNumber.IsValid("70064", "SERIAL-KEY-1");
            b = SerialNumber.IsValid("70176", "SERIAL-KEY-2");
            b = SerialNumber.IsValid("70003", "SERIAL-KEY-3");
            b = SerialNumber.IsValid("70004", "SERIAL-KEY-4");
            b = SerialNumber.IsValid("344", "SERIAL-KEY-5");
            b = SerialNumber.IsValid("1704", "SERIAL-KEY-6");
            b = SerialNumber.IsValid("1704", "SERIAL-KEY-7");
            b = SerialNumber.IsValid("70064", "SERIAL-KEY-1");

            
        }
    }
}
