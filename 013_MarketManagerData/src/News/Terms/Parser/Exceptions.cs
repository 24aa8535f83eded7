/*
 * Exceptions raised while parsing terms. Index records where the failure occurred, and is -1 when
 * the constructor used is not given a position.
 */
namespace MarketManager.Data.News.Terms.Parser
{
    using System;

    public class ParsingException : Exception
    {
        public readonly int Index;

        internal ParsingException(string message, Exception innerException, int index)
            : base(message, innerException)
        {
            this.Index = index;
        }

        internal ParsingException(string message, Exception innerException)
            : this(message, innerException, -1)
        {
        }

        internal ParsingException(string message, int index)
            : this(message, null, index)
        {
        }

        internal ParsingException(string message)
            : this(message, null, -1)
        {
        }
    }

    /// <summary>
    /// Always has a position and the fixed message "Bracket missing.", and never has an inner
    /// exception.
    /// </summary>
    public class BracketException : ParsingException
    {
        internal BracketException(int index)
            : base("Bracket missing.", null, index)
        {
        }
    }
}
