namespace BRANODOR.Search
{
    /// <summary>
    /// Interface to a key window element collection.
    /// </summary>
    public interface IKeyWindowElementCollection
    {
        /// <summary>
        /// Typed version of the non-generic collection members, returning KeyWindowElement.
        /// </summary>
        int Count
        {
            get;
        }

        bool IsSynchronized
        {
            get;
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        object SyncRoot
        {
            get;
        }

        /// <summary>
        /// Copies the elements into the array, starting at arrayIndex.
        /// </summary>
        void CopyTo(KeyWindowElement[] array, int arrayIndex);
        /// <summary>
        /// Returns the typed enumerator, not IEnumerator.
        /// </summary>
        IKeyWindowElementEnumerator GetEnumerator();
    }
}
