/*
 * Lists the filter strategies; none comes first, so it is the default value.
 */
namespace MarketManager.Data.Web.XmlInterface
{
    public enum FilterStrategy
    {
        none,

        FendaZoPib,

        UnionPif
    };
}
