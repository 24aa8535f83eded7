/*
 * Extends the key window element collection with indexed, editable list access typed to
 * KeyWindowElement, so callers can read, replace, insert and remove elements by position as well
 * as by value.
 */
namespace BRANODOR.Search
{
    /// <summary>
    /// Interface to a key window element list.
    /// </summary>
    public interface IKeyWindowElementList : IKeyWindowElementCollection
    {
        bool IsFixedSize
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        KeyWindowElement this[int index]
        {
            get; set;
        }

        /// <summary>
        /// Add returns an int, following the shape of System.Collections.IList.Add, where the value
        /// is the position at which the element was placed.
        /// </summary>
        int Add(KeyWindowElement value);
        void Clear();
        bool Contains(KeyWindowElement value);
        int IndexOf(KeyWindowElement value);
        void Insert(int index, KeyWindowElement value);
        void Remove(KeyWindowElement value);
        void RemoveAt(int index);
    }
}
