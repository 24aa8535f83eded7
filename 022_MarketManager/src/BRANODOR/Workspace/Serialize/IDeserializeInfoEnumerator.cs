namespace BRANODOR.Workspace.Serialize
{
    /// <summary>
    /// Interface to a deserialize information enumerator object.
    /// </summary>
    public interface IDeserializeInfoEnumerator
    {
        /// <summary>
        /// The item at the current position. Valid after MoveNext returns true.
        /// </summary>
        DeserializeInfo Current
        {
            get;
        }

        /// <summary>
        /// Returns false once the end is reached. Reset moves back to before the first item.
        /// </summary>
        bool MoveNext();

        void Reset();
    }
}
