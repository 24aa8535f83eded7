/*
 * Declares an empty class that has no members or behavior.
 */
namespace GALSATO.MarketServer.Core
{
    using log4net;

    public class galsatoPermissionRule_Function
    {
    }
}
