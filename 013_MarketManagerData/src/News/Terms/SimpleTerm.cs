/*
 * A leaf term made of one string Value and its Operator. Both are set in the constructor and never
 * changed afterwards.
 */
namespace MarketManager.Data.News.Terms
{
    internal class SimpleTerm : ITerm
    {
        public readonly string Value;
        private readonly Operator @operator;

        internal SimpleTerm(string value, Operator @operator)
        {
            this.Value = value;
            this.@operator = @operator;
        }

        public Operator Operator
        {
            get { return @operator; }
        }
    }
}
