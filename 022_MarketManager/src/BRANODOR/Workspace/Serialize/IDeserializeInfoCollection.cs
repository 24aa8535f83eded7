namespace BRANODOR.Workspace.Serialize
{
    /// <summary>
    /// Interface to a deserialize information collection object.
    /// </summary>
    public interface IDeserializeInfoCollection
    {
        /// <summary>
        /// Number of DeserializeInfo items available to restore.
        /// </summary>
        int Count
        {
            get;
        }

        /// <summary>
        /// Shaped like ICollection, so synchronization state and a lock object are exposed for
        /// shared access.
        /// </summary>
        bool IsSynchronized
        {
            get;
        }

        /// <summary>
        /// Callers lock on this object when sharing the collection across threads.
        /// </summary>
        object SyncRoot
        {
            get;
        }

        /// <summary>
        /// Copies the complete collection to an array.
        /// </summary>
        /// <param name="array">The destination array, where the elements should be copied to.</param>
        /// <param name="arrayIndex">Start index of the destination array.</param>
        void CopyTo(DeserializeInfo[] array, int arrayIndex);

        /// <summary>
        /// Gets an enumerator for this collection.
        /// </summary>
        /// <returns>A deserialize info enumerator for this collection.</returns>
        IDeserializeInfoEnumerator GetEnumerator();
    }
}
