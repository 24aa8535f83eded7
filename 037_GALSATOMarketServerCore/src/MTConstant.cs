/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */
namespace GALSATO.MarketServer.Core
{
    public class MTConstant
    {
        public MTConstant() { }
    }
}
