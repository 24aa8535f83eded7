/*
 * Kinds of information a request asks for.
 */
namespace MarketManager.Data.Fields
{
    internal enum RequestedInfo
    {
        BrokenDate,

        Swap,

        Outright,

        Percent,

        None
    }
}
