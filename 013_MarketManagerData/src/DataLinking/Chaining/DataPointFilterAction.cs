/*
 * Outcome that a chain's filter function returns for each field.
 */
namespace MarketManager.Data.DataLinking.Chaining
{
    public enum DataPointFilterAction
    {
        Default,

        Set,

        Ignore,

        Remove
    }
}
