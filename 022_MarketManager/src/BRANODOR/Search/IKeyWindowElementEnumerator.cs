namespace BRANODOR.Search
{
    /// <summary>
    /// Interface to a key window element enumerator.
    /// </summary>
    public interface IKeyWindowElementEnumerator
    {
        /// <summary>
        /// The element at the current position. Valid after MoveNext returns true.
        /// </summary>
        KeyWindowElement Current
        {
            get;
        }

        /// <summary>
        /// Returns false once the end is reached.
        /// </summary>
        bool MoveNext();

        void Reset();
    }
}
