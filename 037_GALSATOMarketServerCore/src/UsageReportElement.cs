/*
 * Declares an empty internal class with no members.
 */
namespace GALSATO.MarketServer.Core
{
    class UsageReportElement
    {

    }
}
