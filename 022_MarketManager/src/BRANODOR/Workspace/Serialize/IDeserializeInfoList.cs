/*
 * Extends the deserialize info collection with indexed, editable list access typed to
 * DeserializeInfo, so entries can be read, replaced, inserted and removed by position as well as
 * by value.
 */
namespace BRANODOR.Workspace.Serialize
{
    /// <summary>
    /// Interface to a list of deserialize info objects.
    /// </summary>
    public interface IDeserializeInfoList : IDeserializeInfoCollection
    {
        bool IsFixedSize
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        DeserializeInfo this[int index]
        {
            get; set;
        }

        /// <summary>
        /// Add returns an int, following the shape of System.Collections.IList.Add, where the value
        /// is the position at which the entry was placed.
        /// </summary>
        int Add(DeserializeInfo value);
        void Clear();
        bool Contains(DeserializeInfo value);
        int IndexOf(DeserializeInfo value);
        void Insert(int index, DeserializeInfo value);
        void Remove(DeserializeInfo value);
        void RemoveAt(int index);
    }
}
