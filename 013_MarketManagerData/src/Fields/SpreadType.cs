/*
 * Spread kinds; Undefined is the zero default.
 */
namespace MarketManager.Data.Fields
{
    internal enum SpreadType
    {
        Undefined,

        BenchmarkBond,
    }
}
