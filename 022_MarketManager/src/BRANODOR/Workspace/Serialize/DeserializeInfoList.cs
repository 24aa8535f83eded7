/*
 * Keeps DeserializeInfo items in a growable array and offers typed members next to the non-generic
 * IList ones, which cast their object arguments and forward to the typed members. Items sit in
 * slots 0 to _count-1 of _array. Adding past the end grows the array through EnsureCapacity and
 * the Capacity setter, and removals shift later items down and null the slots they free. Every
 * change increments _version, which each Enumerator captures when it is created and checks on
 * later calls, so iteration fails once the list changes. The static ReadOnly, Synchronized and
 * Unique methods return nested subclasses that hold no array of their own and pass each call to
 * the wrapped list, refusing writes, locking a shared root or rejecting duplicates.
 */
using System;
using System.Collections;


namespace BRANODOR.Workspace.Serialize
{
    /// <summary>
    /// Order is insertion order until Sort or Reverse changes it. IndexOf, Contains and Remove rely
    /// on Array.IndexOf, so matching uses each element's Equals.
    /// </summary>
    [Serializable()]
    public class DeserializeInfoList : IDeserializeInfoList, IDeserializeInfoCollection, IList, ICollection, IEnumerable, ICloneable
    {
        // Fields =====

        private const int _defaultCapacity = 16;
        /// <summary>
        /// Backing store, also exposed through InnerArray; only the first _count slots hold items,
        /// and Clear, RemoveAt and RemoveRange null the slots they vacate so nothing stale is kept
        /// past the end.
        /// </summary>
        private DeserializeInfo[] _array = null;
        /// <summary>
        /// Number of live items; indexer checks and the Capacity setter compare against this value,
        /// not against the array length.
        /// </summary>
        private int _count = 0;

        /// <summary>
        /// Modification counter read only by enumerators; it is not serialized, so a deserialized
        /// list starts again from 0.
        /// </summary>
        [NonSerialized()]
        private int _version = 0;


        // Constructors ===

        private DeserializeInfoList(Tag tag) { }

        /// <summary>
        /// Starts with 16 slots so the first sixteen adds need no reallocation.
        /// </summary>
        public DeserializeInfoList()
        {
            _array = new DeserializeInfo[_defaultCapacity];
        }

        /// <summary>
        /// A capacity of 0 gives a zero-length array; the first Add then grows it to 16 slots,
        /// because EnsureCapacity treats a zero-length array specially.
        /// </summary>
        public DeserializeInfoList(int capacity)
        {

            if (capacity < 0)
                throw (new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative."));

            _array = new DeserializeInfo[capacity];
        }

        public DeserializeInfoList(DeserializeInfoList collection)
        {

            if (collection == null)
                throw (new ArgumentNullException("collection"));

            // Sized exactly to the source count so that AddRange copies without growing; an empty
            // source gives a zero-length array.
            _array = new DeserializeInfo[collection.Count];
            AddRange(collection);
        }

        public DeserializeInfoList(DeserializeInfo[] array)
        {

            if (array == null)
                throw (new ArgumentNullException("array"));

            // Same sizing rule as the list constructor: exactly array.Length slots, filled by one
            // copy in AddRange.
            _array = new DeserializeInfo[array.Length];
            AddRange(array);
        }


        // Properties =====

        protected virtual DeserializeInfo[] InnerArray
        {
            // Wrappers override this to return the wrapped list's array, so
            // AddRange(DeserializeInfoList) can read items straight from whichever list really
            // stores them.
            get
            {
                return _array;
            }
        }

        public virtual int Capacity
        {
            get
            {
                return _array.Length;
            }
            set
            {

                // Setting the current length keeps the existing array untouched.
                if (value == _array.Length) return;
                // This also rejects negative values, since _count is never below zero.
                if (value < _count)
                {
                    throw (new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count."));
                }

                // Zero can only pass the previous check when the list is empty; it produces a
                // fresh 16-slot array rather than a zero-length one, so TrimToSize on an empty
                // list ends with 16 slots.
                if (value == 0)
                {
                    _array = new DeserializeInfo[_defaultCapacity];
                }
                else
                {
                    DeserializeInfo[] newArray = new DeserializeInfo[value];
                    // Only the live items are copied; the extra slots in the new array stay null.
                    Array.Copy(_array, newArray, _count);
                    _array = newArray;
                }

            }
        }

        public virtual int Count
        {
            get
            {
                return _count;
            }
        }

        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsUnique
        {
            get
            {
                return false;
            }
        }

        public virtual DeserializeInfo this[int index]
        {
            get
            {
                // Bounds are checked against Count, not Capacity, so allocated slots past the end
                // cannot be read or written.
                ValidateIndex(index);
                return _array[index];
            }
            set
            {
                ValidateIndex(index);
                // The version changes even when the same reference is stored again, so any open
                // enumerator is invalidated.
                ++_version;
                _array[index] = value;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // A value of another type makes the cast throw InvalidCastException; null passes
                // through the cast and is stored.
                this[index] = (DeserializeInfo)value;
            }
        }
        public virtual object SyncRoot
        {
            get
            {
                // The list locks on itself, so the Synchronized wrapper and outside code that
                // locks this object share one lock.
                return this;
            }
        }


        // Methods ========

        public virtual int Add(DeserializeInfo value)
        {
            // Grows only when every slot is used; for example, with 16 items in 16 slots,
            // EnsureCapacity(17) doubles the length to 32.
            if (_count == _array.Length) EnsureCapacity(_count + 1);
            ++_version;
            _array[_count] = value;
            // Returns the slot just written, then increments the count; on an empty list this
            // returns 0 and Count becomes 1.
            return _count++;
        }

        int IList.Add(object value)
        {
            return Add((DeserializeInfo)value);
        }

        public virtual void AddRange(DeserializeInfoList collection)
        {

            if (collection == null)
                throw (new ArgumentNullException("collection"));

            // An empty source returns before the version changes, so open enumerators stay valid.
            if (collection.Count == 0) return;
            if (_count + collection.Count > _array.Length) EnsureCapacity(_count + collection.Count);
            ++_version;
            // Reads the source from index 0 through InnerArray, so a wrapper passed in supplies
            // the items of the list it wraps.
            Array.Copy(collection.InnerArray, 0, _array, _count, collection.Count);
            _count += collection.Count;
        }

        public virtual void AddRange(DeserializeInfo[] array)
        {

            if (array == null)
                throw (new ArgumentNullException("array"));

            if (array.Length == 0) return;
            if (_count + array.Length > _array.Length) EnsureCapacity(_count + array.Length);
            ++_version;
            Array.Copy(array, 0, _array, _count, array.Length);
            _count += array.Length;
        }

        public virtual int BinarySearch(DeserializeInfo value)
        {
            // Expects the live items to be sorted by their default comparison, as Sort() leaves
            // them; like Array.BinarySearch, it returns the bitwise complement of the insertion
            // point when there is no match.
            return Array.BinarySearch(_array, 0, _count, value);
        }

        public virtual void Clear()
        {
            // Clearing an empty list returns early and leaves the version as it was.
            if (_count == 0) return;
            ++_version;
            // Nulls only the live slots; the array and its capacity are kept for reuse.
            Array.Clear(_array, 0, _count);
            _count = 0;
        }

        public virtual object Clone()
        {
            // The clone's capacity equals the count, so the copy is trimmed; it copies references,
            // so both lists share the same DeserializeInfo objects.
            DeserializeInfoList newList = new DeserializeInfoList(_count);
            Array.Copy(_array, 0, newList._array, 0, _count);
            newList._count = _count;
            // The version is carried over, but enumerators of the original still compare against
            // the original's own counter.
            newList._version = _version;
            return newList;
        }

        public bool Contains(DeserializeInfo value)
        {
            return (IndexOf(value) >= 0);
        }

        bool IList.Contains(object value)
        {
            return Contains((DeserializeInfo)value);
        }

        public virtual void CopyTo(DeserializeInfo[] array)
        {
            // With index 0, CheckTargetArray rejects a null, multidimensional or zero-length
            // target, or one shorter than Count.
            CheckTargetArray(array, 0);
            Array.Copy(_array, array, _count);
        }

        public virtual void CopyTo(DeserializeInfo[] array, int arrayIndex)
        {
            CheckTargetArray(array, arrayIndex);
            Array.Copy(_array, 0, array, arrayIndex, _count);
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            // Validation runs against the general Array first; the cast that follows throws
            // InvalidCastException if the array cannot be used as DeserializeInfo[].
            CheckTargetArray(array, arrayIndex);
            CopyTo((DeserializeInfo[])array, arrayIndex);
        }

        public virtual IDeserializeInfoEnumerator GetEnumerator()
        {
            // Each call returns a new enumerator positioned before the first item and bound to the
            // current version.
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The cast always succeeds because Enumerator implements IEnumerator.
            return (IEnumerator)GetEnumerator();
        }

        public virtual int IndexOf(DeserializeInfo value)
        {
            // The search covers only the first _count slots, so the null slots past the end never
            // match a null argument.
            return Array.IndexOf(_array, value, 0, _count);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((DeserializeInfo)value);
        }

        public virtual void Insert(int index, DeserializeInfo value)
        {

            if (index < 0)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot be negative."));
            // An index equal to Count is accepted and appends at the end.
            if (index > _count)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count."));

            // Grows before shifting so there is room for the item that moves into the next slot.
            if (_count == _array.Length) EnsureCapacity(_count + 1);
            ++_version;
            // Example: with 3 items, inserting at 1 copies the items from slots 1 and 2 into slots
            // 2 and 3, then writes slot 1; Array.Copy handles the overlapping ranges within one
            // array.
            if (index < _count) Array.Copy(_array, index, _array, index + 1, _count - index);
            _array[index] = value;
            ++_count;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (DeserializeInfo)value);
        }

        public static DeserializeInfoList ReadOnly(DeserializeInfoList collection)
        {

            if (collection == null)
                throw (new ArgumentNullException("collection"));

            // The wrapper keeps a reference rather than a copy, so later changes to collection
            // show through it.
            return new ReadOnlyList(collection);
        }

        public virtual void Remove(DeserializeInfo value)
        {
            int index = IndexOf(value);
            // Only the first equal item is removed; a value that is not found leaves both the
            // items and the version unchanged.
            if (index >= 0) RemoveAt(index);
        }

        void IList.Remove(object value)
        {
            Remove((DeserializeInfo)value);
        }

        public virtual void RemoveAt(int index)
        {

            ValidateIndex(index);
            ++_version;
            // The count is decremented first, so _count - index is the number of items after the
            // removed one; for example, with 5 items, RemoveAt(1) makes the count 4 and moves
            // slots 2 to 4 into slots 1 to 3.
            if (index < --_count) Array.Copy(_array, index + 1, _array, index, _count - index);
            // Nulls the old last slot, which now holds either a duplicate of the shifted item or
            // the removed item itself.
            _array[_count] = null;
        }

        public virtual void RemoveRange(int index, int count)
        {

            if (index < 0)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot be negative."));
            if (count < 0)
                throw (new ArgumentOutOfRangeException("count", count, "Argument cannot be negative."));
            // Checking the sum against _count keeps the whole range inside the live items.
            if (index + count > _count)
                throw (new ArgumentException("Arguments denote invalid range of elements."));

            // A zero count passes validation but returns before the version changes.
            if (count == 0) return;
            ++_version;
            _count -= count;
            // Example: with 10 items, RemoveRange(2, 3) sets the count to 7 and moves the items in
            // slots 5 to 9 into slots 2 to 6.
            if (index < _count) Array.Copy(_array, index + count, _array, index, _count - index);
            // Nulls the count slots that now lie past the new end.
            Array.Clear(_array, _count, count);
        }

        public virtual void Reverse()
        {
            // Reversing zero or one item changes nothing, so the version is left alone.
            if (_count <= 1) return;
            ++_version;
            Array.Reverse(_array, 0, _count);
        }

        public virtual void Reverse(int index, int count)
        {

            if (index < 0)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot be negative."));
            if (count < 0)
                throw (new ArgumentOutOfRangeException("count", count, "Argument cannot be negative."));
            if (index + count > _count)
                throw (new ArgumentException("Arguments denote invalid range of elements."));

            // The range is validated before this early return, so a bad range still throws even
            // when it is too short to reverse.
            if (count <= 1 || _count <= 1) return;
            ++_version;
            Array.Reverse(_array, index, count);
        }

        public virtual void Sort()
        {
            if (_count <= 1) return;
            ++_version;
            // Orders the items by their own IComparable; Array.Sort is not stable, so equal items
            // may change their relative order.
            Array.Sort(_array, 0, _count);
        }

        public virtual void Sort(IComparer comparer)
        {
            if (_count <= 1) return;
            ++_version;
            // A null comparer makes Array.Sort fall back to the default comparison.
            Array.Sort(_array, 0, _count, comparer);
        }

        public virtual void Sort(int index, int count, IComparer comparer)
        {

            if (index < 0)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot be negative."));
            if (count < 0)
                throw (new ArgumentOutOfRangeException("count", count, "Argument cannot be negative."));
            if (index + count > _count)
                throw (new ArgumentException("Arguments denote invalid range of elements."));

            // Ranges of zero or one item are validated and then left as they are, with no version
            // change.
            if (count <= 1 || _count <= 1) return;
            ++_version;
            Array.Sort(_array, index, count, comparer);
        }

        public static DeserializeInfoList Synchronized(DeserializeInfoList collection)
        {

            if (collection == null)
                throw (new ArgumentNullException("collection"));

            // The wrapper locks on collection.SyncRoot, so it shares its lock with anything else
            // that locks that root.
            return new SyncList(collection);
        }

        public virtual DeserializeInfo[] ToArray()
        {
            // The result is exactly Count long and independent of the backing array; an empty list
            // gives a zero-length array.
            DeserializeInfo[] array = new DeserializeInfo[_count];
            Array.Copy(_array, array, _count);
            return array;
        }

        public virtual void TrimToSize()
        {
            // Goes through the Capacity setter, which on an empty list puts in 16 slots instead of
            // none.
            Capacity = _count;
        }

        public static DeserializeInfoList Unique(DeserializeInfoList collection)
        {

            if (collection == null)
                throw (new ArgumentNullException("collection"));

            // Walks from the last index down to 1, since index 0 has no earlier item to duplicate;
            // for example, with [a, b, a], i = 2 finds a at 0, which is less than 2, so the call
            // throws.
            for (int i = (collection.Count - 1); i > 0; i--)
            {
                if (collection.IndexOf(collection[i]) < i)
                {
                    throw (new ArgumentException("collection", "Argument cannot contain duplicate elements."));
                }
            }

            // The wrapper shares collection rather than copying it, so changes made directly to
            // collection also show through it.
            return new UniqueList(collection);
        }

        private void CheckEnumIndex(int index)
        {
            // Rejects the -1 position before the first MoveNext and any position at or after
            // Count.
            if (index < 0 || index >= _count) throw (new InvalidOperationException("Enumerator is not on a collection element."));
        }

        private void CheckEnumVersion(int version)
        {
            // Any change since the enumerator was created, including one that leaves the items
            // equal, fails this check.
            if (version != _version) throw (new InvalidOperationException("Enumerator invalidated by modification to collection."));
        }

        private void CheckTargetArray(Array array, int arrayIndex)
        {

            if (array == null)
                throw (new ArgumentNullException("array"));
            if (array.Rank > 1)
                throw (new ArgumentException("Argument cannot be multidimensional.", "array"));
            if (arrayIndex < 0)
                throw (new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative."));
            // arrayIndex must point inside the target, so a zero-length target is rejected even
            // when there is nothing to copy.
            if (arrayIndex >= array.Length)
                throw (new ArgumentException("Argument must be less than array length.", "arrayIndex"));
            // The space from arrayIndex to the end of the target must hold every item; for
            // example, 5 items into a 10-slot array need arrayIndex of 5 or less.
            if (_count > (array.Length - arrayIndex))
                throw (new ArgumentException("Argument section must be large enough for collection.", "array"));
        }

        private void EnsureCapacity(int minimum)
        {
            // Doubling keeps the number of reallocations low over a long series of adds, and a
            // zero-length array jumps to 16; for example, adding 40 items to a full 16-slot list
            // computes 32, which is below 56, so the new capacity becomes 56.
            int capacity = ((_array.Length == 0) ? _defaultCapacity : (_array.Length * 2));
            if (capacity < minimum) capacity = minimum;
            // Resizing goes through the Capacity setter, so the copy and its checks happen in one
            // place.
            Capacity = capacity;
        }

        private void ValidateIndex(int index)
        {
            if (index < 0)
                throw (new ArgumentOutOfRangeException("index", index, "Argument cannot be negative."));
            if (index >= _count)
                throw (new ArgumentOutOfRangeException("index", index, "Argument must be less than Count."));
        }


        // Type Declarations ==========

        private enum Tag
        {
            /// <summary>
            /// Only selects the private constructor, which leaves _array null and _count 0; the
            /// wrapper classes therefore hold no storage, and the members they override read the
            /// wrapped list instead.
            /// </summary>
            Default
        }


        [Serializable()]
        private sealed class Enumerator : IDeserializeInfoEnumerator, IEnumerator
        {

            private readonly DeserializeInfoList _collection;
            private readonly int _version;
            /// <summary>
            /// Starts at -1, before the first item; MoveNext moves it forward one step per call.
            /// </summary>
            private int _index;

            internal Enumerator(DeserializeInfoList collection)
            {
                _collection = collection;
                // Snapshot of the list's version, compared on every later call.
                _version = collection._version;
                _index = -1;
            }

            public DeserializeInfo Current
            {
                get
                {
                    // The position is checked before the version, so reading Current before
                    // MoveNext or after the end throws even when the list is unchanged.
                    _collection.CheckEnumIndex(_index);
                    _collection.CheckEnumVersion(_version);
                    // Goes through the indexer, which checks the index against Count a second
                    // time.
                    return _collection[_index];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                _collection.CheckEnumVersion(_version);
                // The version is checked before advancing; once the index reaches Count this keeps
                // returning false, and the index keeps growing on each further call.
                return (++_index < _collection.Count);
            }

            public void Reset()
            {
                // Resetting also requires the list to be unchanged since the enumerator was
                // created.
                _collection.CheckEnumVersion(_version);
                _index = -1;
            }

        }

        [Serializable()]
        private sealed class ReadOnlyList : DeserializeInfoList
        {

            private DeserializeInfoList _collection;

            internal ReadOnlyList(DeserializeInfoList collection) : base(Tag.Default)
            {
                _collection = collection;
            }

            protected override DeserializeInfo[] InnerArray
            {
                get
                {
                    // Exposes the wrapped array so another list can AddRange from a read-only view
                    // without any copying here.
                    return _collection.InnerArray;
                }
            }

            public override int Capacity
            {
                get
                {
                    return _collection.Capacity;
                }
                set
                {
                    throw (new NotSupportedException("Read-only collections cannot be modified."));
                }
            }

            public override int Count
            {
                get
                {
                    return _collection.Count;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    // Reports a fixed size and read-only state whatever the wrapped list reports.
                    return true;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    // The synchronized and unique flags pass through from the wrapped list.
                    return _collection.IsSynchronized;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    return _collection.IsUnique;
                }
            }

            public override DeserializeInfo this[int index]
            {
                get
                {
                    return _collection[index];
                }
                set
                {
                    throw (new NotSupportedException("Read-only collections cannot be modified."));
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return _collection.SyncRoot;
                }
            }

            public override int Add(DeserializeInfo value)
            {
                // Every mutating member throws NotSupportedException before it touches the wrapped
                // list.
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void AddRange(DeserializeInfoList collection)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void AddRange(DeserializeInfo[] array)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override int BinarySearch(DeserializeInfo value)
            {
                return _collection.BinarySearch(value);
            }

            public override void Clear()
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override object Clone()
            {
                // Clones the wrapped list and wraps the copy, so the clone is read-only as well.
                return new ReadOnlyList((DeserializeInfoList)_collection.Clone());
            }

            public override void CopyTo(DeserializeInfo[] array)
            {
                _collection.CopyTo(array);
            }

            public override void CopyTo(DeserializeInfo[] array, int arrayIndex)
            {
                _collection.CopyTo(array, arrayIndex);
            }

            public override IDeserializeInfoEnumerator GetEnumerator()
            {
                // The enumerator comes from the wrapped list and checks that list's version.
                return _collection.GetEnumerator();
            }

            public override int IndexOf(DeserializeInfo value)
            {
                return _collection.IndexOf(value);
            }

            public override void Insert(int index, DeserializeInfo value)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Remove(DeserializeInfo value)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void RemoveAt(int index)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void RemoveRange(int index, int count)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Reverse()
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Reverse(int index, int count)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Sort()
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Sort(IComparer comparer)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override void Sort(int index, int count, IComparer comparer)
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

            public override DeserializeInfo[] ToArray()
            {
                return _collection.ToArray();
            }

            public override void TrimToSize()
            {
                throw (new NotSupportedException("Read-only collections cannot be modified."));
            }

        }

        [Serializable()]
        private sealed class SyncList : DeserializeInfoList
        {

            private DeserializeInfoList _collection;
            private object _root;

            internal SyncList(DeserializeInfoList collection) : base(Tag.Default)
            {
                // The root comes from collection.SyncRoot, and each wrapper's SyncRoot resolves to
                // the same root as the list it wraps, so every view of one list locks one object.
                _root = collection.SyncRoot;
                _collection = collection;
            }

            protected override DeserializeInfo[] InnerArray
            {
                get
                {
                    // The lock covers only reading the array reference; the caller uses the
                    // returned array outside the lock.
                    lock (_root)
                    {
                        return _collection.InnerArray;
                    }
                }
            }

            public override int Capacity
            {
                get
                {
                    lock (_root)
                    {
                        return _collection.Capacity;
                    }
                }
                set
                {
                    lock (_root)
                    {
                        _collection.Capacity = value;
                    }
                }
            }

            public override int Count
            {
                get
                {
                    lock (_root)
                    {
                        return _collection.Count;
                    }
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    // These flags are read without taking the lock.
                    return _collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return _collection.IsReadOnly;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    // Reports true whatever the wrapped list reports.
                    return true;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    return _collection.IsUnique;
                }
            }

            public override DeserializeInfo this[int index]
            {
                get
                {
                    lock (_root)
                    {
                        return _collection[index];
                    }
                }
                set
                {
                    lock (_root)
                    {
                        _collection[index] = value;
                    }
                }
            }

            public override object SyncRoot
            {
                get
                {
                    // Gives callers the shared root, so they can lock it around compound work such
                    // as a check followed by an add.
                    return _root;
                }
            }

            public override int Add(DeserializeInfo value)
            {
                lock (_root)
                {
                    return _collection.Add(value);
                }
            }

            public override void AddRange(DeserializeInfoList collection)
            {
                lock (_root)
                {
                    _collection.AddRange(collection);
                }
            }

            public override void AddRange(DeserializeInfo[] array)
            {
                lock (_root)
                {
                    _collection.AddRange(array);
                }
            }

            public override int BinarySearch(DeserializeInfo value)
            {
                lock (_root)
                {
                    return _collection.BinarySearch(value);
                }
            }

            public override void Clear()
            {
                lock (_root)
                {
                    _collection.Clear();
                }
            }

            public override object Clone()
            {
                lock (_root)
                {
                    // The copy gets a new SyncList whose root is the copy's own SyncRoot, not this
                    // wrapper's root.
                    return new SyncList((DeserializeInfoList)_collection.Clone());
                }
            }

            public override void CopyTo(DeserializeInfo[] array)
            {
                lock (_root)
                {
                    _collection.CopyTo(array);
                }
            }

            public override void CopyTo(DeserializeInfo[] array, int arrayIndex)
            {
                lock (_root)
                {
                    _collection.CopyTo(array, arrayIndex);
                }
            }

            public override IDeserializeInfoEnumerator GetEnumerator()
            {
                lock (_root)
                {
                    // Only the creation of the enumerator happens inside the lock; its later
                    // MoveNext and Current calls go to the wrapped list directly.
                    return _collection.GetEnumerator();
                }
            }

            public override int IndexOf(DeserializeInfo value)
            {
                lock (_root)
                {
                    return _collection.IndexOf(value);
                }
            }

            public override void Insert(int index, DeserializeInfo value)
            {
                lock (_root)
                {
                    _collection.Insert(index, value);
                }
            }

            public override void Remove(DeserializeInfo value)
            {
                lock (_root)
                {
                    _collection.Remove(value);
                }
            }

            public override void RemoveAt(int index)
            {
                lock (_root)
                {
                    _collection.RemoveAt(index);
                }
            }

            public override void RemoveRange(int index, int count)
            {
                lock (_root)
                {
                    _collection.RemoveRange(index, count);
                }
            }

            public override void Reverse()
            {
                lock (_root)
                {
                    _collection.Reverse();
                }
            }

            public override void Reverse(int index, int count)
            {
                lock (_root)
                {
                    _collection.Reverse(index, count);
                }
            }

            public override void Sort()
            {
                lock (_root)
                {
                    _collection.Sort();
                }
            }

            public override void Sort(IComparer comparer)
            {
                lock (_root)
                {
                    _collection.Sort(comparer);
                }
            }

            public override void Sort(int index, int count, IComparer comparer)
            {
                lock (_root)
                {
                    _collection.Sort(index, count, comparer);
                }
            }

            public override DeserializeInfo[] ToArray()
            {
                lock (_root)
                {
                    return _collection.ToArray();
                }
            }

            public override void TrimToSize()
            {
                lock (_root)
                {
                    _collection.TrimToSize();
                }
            }
        }

        [Serializable()]
        private sealed class UniqueList : DeserializeInfoList
        {

            private DeserializeInfoList _collection;

            internal UniqueList(DeserializeInfoList collection) : base(Tag.Default)
            {
                _collection = collection;
            }

            protected override DeserializeInfo[] InnerArray
            {
                get
                {
                    return _collection.InnerArray;
                }
            }

            public override int Capacity
            {
                get
                {
                    return _collection.Capacity;
                }
                set
                {
                    // Capacity cannot affect uniqueness, so it passes straight through.
                    _collection.Capacity = value;
                }
            }

            public override int Count
            {
                get
                {
                    return _collection.Count;
                }
            }

            public override bool IsFixedSize
            {
                get
                {
                    return _collection.IsFixedSize;
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return _collection.IsReadOnly;
                }
            }

            public override bool IsSynchronized
            {
                get
                {
                    return _collection.IsSynchronized;
                }
            }

            public override bool IsUnique
            {
                get
                {
                    // Reports true whatever the wrapped list reports.
                    return true;
                }
            }

            public override DeserializeInfo this[int index]
            {
                get
                {
                    return _collection[index];
                }
                set
                {
                    // Storing a value at the index it already occupies is allowed; a match at any
                    // other index throws before the write.
                    CheckUnique(index, value);
                    _collection[index] = value;
                }
            }

            public override object SyncRoot
            {
                get
                {
                    return _collection.SyncRoot;
                }
            }

            public override int Add(DeserializeInfo value)
            {
                // Checked before adding, so a duplicate leaves the wrapped list unchanged.
                CheckUnique(value);
                return _collection.Add(value);
            }

            public override void AddRange(DeserializeInfoList collection)
            {

                // Each incoming item is compared with the current contents before any is added, so
                // one match aborts the whole range and leaves the list as it was.
                foreach (DeserializeInfo item in collection)
                {
                    CheckUnique(item);
                }

                _collection.AddRange(collection);
            }

            public override void AddRange(DeserializeInfo[] array)
            {

                foreach (DeserializeInfo item in array)
                {
                    CheckUnique(item);
                }

                _collection.AddRange(array);
            }

            public override int BinarySearch(DeserializeInfo value)
            {
                return _collection.BinarySearch(value);
            }

            public override void Clear()
            {
                // Clearing, removing, reordering and trimming pass through without checks, since
                // none of them can add an element.
                _collection.Clear();
            }

            public override object Clone()
            {
                // The clone wraps a copy of the wrapped list, so it keeps the same uniqueness
                // checks.
                return new UniqueList((DeserializeInfoList)_collection.Clone());
            }

            public override void CopyTo(DeserializeInfo[] array)
            {
                _collection.CopyTo(array);
            }

            public override void CopyTo(DeserializeInfo[] array, int arrayIndex)
            {
                _collection.CopyTo(array, arrayIndex);
            }

            public override IDeserializeInfoEnumerator GetEnumerator()
            {
                return _collection.GetEnumerator();
            }

            public override int IndexOf(DeserializeInfo value)
            {
                return _collection.IndexOf(value);
            }

            public override void Insert(int index, DeserializeInfo value)
            {
                // Checked before inserting, so a rejected value leaves the positions of the other
                // items unchanged.
                CheckUnique(value);
                _collection.Insert(index, value);
            }

            public override void Remove(DeserializeInfo value)
            {
                _collection.Remove(value);
            }

            public override void RemoveAt(int index)
            {
                _collection.RemoveAt(index);
            }

            public override void RemoveRange(int index, int count)
            {
                _collection.RemoveRange(index, count);
            }

            public override void Reverse()
            {
                _collection.Reverse();
            }

            public override void Reverse(int index, int count)
            {
                _collection.Reverse(index, count);
            }

            public override void Sort()
            {
                _collection.Sort();
            }

            public override void Sort(IComparer comparer)
            {
                _collection.Sort(comparer);
            }

            public override void Sort(int index, int count, IComparer comparer)
            {
                _collection.Sort(index, count, comparer);
            }

            public override DeserializeInfo[] ToArray()
            {
                return _collection.ToArray();
            }

            public override void TrimToSize()
            {
                _collection.TrimToSize();
            }

            private void CheckUnique(DeserializeInfo value)
            {
                // IndexOf here is the override, so the wrapped list is searched; any match, even a
                // null matching a stored null, throws.
                if (IndexOf(value) >= 0)
                    throw (new NotSupportedException("Unique collections cannot contain duplicate elements."));
            }

            private void CheckUnique(int index, DeserializeInfo value)
            {
                // Example: in [a, b, c], setting index 1 to b finds i = 1, which equals index, so
                // it is allowed; setting index 2 to a finds i = 0, so it throws.
                int i = IndexOf(value);
                if ((i >= 0) && (i != index))
                {
                    throw (new NotSupportedException("Unique collections cannot contain duplicate elements."));
                }
            }
        }
    }
}
