/*
 * Kinds of volume information; Unknown is the default.
 */
namespace MarketManager.Data.Fields
{
    internal enum VolumeInfoType
    {
        Unknown,

        Total,

        BlockTrades,

        Usual
    }
}
