/*
 * Search-term operators. There is no zero member, so default(Operator) matches no name.
 */
namespace MarketManager.Data.News.Terms
{
    internal interface ITerm
    {
        Operator Operator { get; }
    }

    public enum Operator
    {
        Or = 1,

        And = 2,

        Not = 3
    }
}
