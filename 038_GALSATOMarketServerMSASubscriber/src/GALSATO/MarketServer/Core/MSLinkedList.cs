/*
 * A doubly linked list of object values that implements the non-generic IList and also exposes its
 * nodes, so callers can insert or remove next to a node they already hold. MSLinkedList owns the
 * head, tail and count. Each MSLinkedListNode records its neighbours and the list that created it,
 * and only code in this assembly can relink nodes. Every mutator, and each enumerator step, locks
 * SyncRoot, which is the list itself. RemoveNode is the single unlink path that Remove and
 * RemoveAt both go through, and items enter through Append, Prepend, InsertBefore and InsertAfter,
 * which return the new node.
 */
using System;
using System.Collections;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// One link of the list. Previous and Next are read-only to callers and change only through
    /// SetPrevious and SetNext, which the list's methods call while holding its lock.
    /// </summary>
    public class MSLinkedListNode
    {
        private MSLinkedListNode    m_Previous;
        private MSLinkedListNode    m_Next;
        private Object              m_Value;
        /// <summary>
        /// Set once by the constructor; RemoveNode compares it with the list to refuse a node
        /// created by another list.
        /// </summary>
        private MSLinkedList        m_Owner;
            
        /// <summary>
        /// A new node starts unlinked, and the inserting method in MSLinkedList wires both of its
        /// neighbours.
        /// </summary>
        public MSLinkedListNode(Object Value, MSLinkedList Owner)
        {
            m_Previous  = null;
            m_Next      = null;
            m_Value     = Value;
            m_Owner     = Owner;
        }

        public Object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// Returned as Object, so the check in RemoveNode is a reference comparison.
        /// </summary>
        public Object Owner
        {
            get { return m_Owner; }
        }

        public MSLinkedListNode Previous
        {
            get { return m_Previous; }
        }

        public MSLinkedListNode Next
        {
            get { return m_Next; }
        }

        /// <summary>
        /// Being internal, this cannot be called from outside the assembly, so only the list's own
        /// methods relink nodes.
        /// </summary>
        internal void SetPrevious(MSLinkedListNode node)
        {
            m_Previous = node;
        }

        internal void SetNext(MSLinkedListNode node)
        {
            m_Next = node;
        }
    }

    public class MSLinkedList : IList
    {
        /// <summary>
        /// Walks the list by following Next links from First. It takes the list lock for each step
        /// rather than for the whole walk, so items added or removed between MoveNext calls are
        /// seen by later steps.
        /// </summary>
        class MSLinkedListEnumerator : IEnumerator
        {
            private MSLinkedList        m_List;
            private MSLinkedListNode    m_Current;
            /// <summary>
            /// Once set, MoveNext keeps returning false until Reset, even if items are appended
            /// after the end was reached.
            /// </summary>
            private bool                m_EOF;

            public MSLinkedListEnumerator(MSLinkedList List)
            {
                lock (List.SyncRoot)
                {
                    m_List     = List;
                    m_Current  = null;
                    m_EOF      = false;
                }
            }
            
            public Object Current
            {
                // m_Current is null before the first MoveNext and after the last node, so Current
                // is only readable after MoveNext has returned true.
                get { return m_Current.Value; }
            }
            
            public bool MoveNext()
            {
                lock (m_List.SyncRoot)
                {
                    if (m_EOF)
                        return (false);

                    // A null current node means the walk has not started, so the first step goes
                    // to the head; on an empty list it stays null and the walk ends at once.
                    if (m_Current == null)
                        m_Current = m_List.First;
                    else
                        m_Current = m_Current.Next;

                    // Records end-of-list and returns its inverse in one step, giving true while a
                    // node was reached.
                    return (!(m_EOF = (m_Current == null)));
                }
            }
            
            public void Reset()
            {
                lock (m_List.SyncRoot)
                {
                    m_Current  = null;
                    m_EOF      = false;
                }
            }
        }
    
        /// <summary>
        /// Count is updated by each insert, by RemoveNode and by Clear rather than recounted, so it
        /// matches the links only while every change goes through those methods.
        /// </summary>
        private int                 m_Count     = 0;
        /// <summary>
        /// Head and tail are both null exactly when the list is empty; Append tests the head for
        /// that case and Prepend tests the tail.
        /// </summary>
        private MSLinkedListNode    m_Head      = null;
        private MSLinkedListNode    m_Tail      = null;

        public MSLinkedList()
        {
        }

        public virtual void CopyTo(Array array, int arrayIndex)
        {
            // An empty list returns before any argument check, so a null or undersized array
            // passes without error when there is nothing to copy.
            if (m_Head == null)
                return;

            if (array == null)
                throw new ArgumentNullException("array", "Non-null array must be passed to CopyTo()");

            if (array.Rank != 1)
                throw new ArgumentException("Arg_RankMultiDimNotSupported");

            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "ArgumentOutOfRange_Index");

            // Room is checked before anything is written. For example, a 5-slot array at index 3
            // has room for 2 items, so a list of 3 throws.
            if (array.Length - arrayIndex < Count)
                throw new ArgumentException("Argument_InvalidOffLen");

            // The enumerator yields node values, not nodes, so the values are copied.
            foreach (Object nd in this)
                array.SetValue(nd, arrayIndex++);
        }

        public int Count
        {
            get { return m_Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// The list itself is the lock object, so outside code that locks the list blocks every
        /// method here. The lock is re-entrant, which lets Remove and RemoveAt call RemoveNode
        /// while already holding it.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Reaches the item by following Next index times from the head, so access time grows with
        /// the index; index 2 returns the third value.
        /// </summary>
        public object this[int index]
        {
            get
            {
                lock (SyncRoot)
                {
                    if (index > Count)
                        throw new ArgumentOutOfRangeException("index", index, "ArgumentOutOfRange_Index");

                    MSLinkedListNode nd = First;

                    for (int i=0; i < index; i++)
                        nd = nd.Next;

                    return (nd.Value);
                }
            }

            // Replaces only the value in the found node; the links and the count stay as they are.
            set
            {
                lock (SyncRoot)
                {
                    if (index > Count)
                        throw new ArgumentOutOfRangeException("index", index, "ArgumentOutOfRange_Index");

                    MSLinkedListNode nd = First;

                    for (int i=0; i < index; i++)
                        nd = nd.Next;

                    nd.Value = value;
                }
            }
        }

        public int Add(object obj)
        {
            throw new NotImplementedException("Add has not been implemented.");
        }

        /// <summary>
        /// Takes the list lock; nodes already handed out keep their links and owner, so they can
        /// still be passed to RemoveNode afterwards.
        /// </summary>
        public void Clear()
        {
            lock (SyncRoot)
            {
                m_Count    = 0;
                m_Head     = null;
                m_Tail     = null;
            }
        }

        /// <summary>
        /// Matches with == on Object, which compares references, so an equal string held in another
        /// instance, or a separately boxed number, is not found.
        /// </summary>
        public bool Contains(Object Value)
        {
            lock (SyncRoot)
            {
                if (Count == 0)
                {
                    return false; 
                }

                MSLinkedListNode nd = First;

                // Walks Count nodes from the head, relying on Count matching the number of linked
                // nodes.
                for (int i=0; i < Count; i++)
                {
                    if (nd.Value == Value)
                    {
                        return true; 
                    }

                    nd = nd.Next;
                }

                return (false);
            }
        }

        /// <summary>
        /// Returns the zero-based position of the first node whose value is the same reference, or
        /// -1 if there is none; for a list holding A, B, A, looking up A returns 0.
        /// </summary>
        public int IndexOf(Object Value)
        {
            lock (SyncRoot)
            {
                int Index = 0;

                if (m_Count == 0)
                {
                    return -1; 
                }

                for (MSLinkedListNode nd = First; nd != null; nd = nd.Next)
                {
                    if (nd.Value == Value)
                    {
                        return (Index);
                    }

                    Index++;
                }

                return (-1);
            }
        }

        public void Insert(int index, Object Value)
        {
            throw new NotImplementedException("Insert has not been implemented.");
        }

        /// <summary>
        /// Removes only the first node whose value is the same reference as Value; a value that is
        /// not present is ignored without error.
        /// </summary>
        public void Remove(Object Value)
        {
            lock (SyncRoot)
            {

                if (Count == 0)
                {
                    return; 
                }

                MSLinkedListNode nd = First;

                for (int i=0; i < Count; i++)
                {
                    if (nd != null && nd.Value == Value)
                    {
                        RemoveNode(nd);
                        return;
                    }

                    nd = nd.Next;
                }
            }
        }

        /// <summary>
        /// Walks index links from the head and hands the node to RemoveNode; index 1 in the list A,
        /// B, C removes B.
        /// </summary>
        public void RemoveAt(int index)
        {
            lock (SyncRoot)
            {
                if (index > Count)
                    throw new ArgumentOutOfRangeException("index", index, "ArgumentOutOfRange_Index");

                MSLinkedListNode nd = First;

                if (index != 0)
                    for (int i=0; i < index; i++)
                        nd = nd.Next;
                
                // On an empty list First is null, so nothing is removed.
                if (nd != null)
                    RemoveNode(nd);
            }
        }
        
        public IEnumerator GetEnumerator()
        {
            return (new MSLinkedListEnumerator(this));
        }

        /// <summary>
        /// Links the new node after the tail and returns it, so the caller can later pass it to
        /// InsertBefore, InsertAfter or RemoveNode without searching.
        /// </summary>
        public MSLinkedListNode Append(Object Value)
        {
            lock (SyncRoot)
            {
                MSLinkedListNode nd = new MSLinkedListNode(Value, this);

                // For the first item the node becomes the head here, and the tail as well just
                // below.
                if (m_Head == null)
                {
                    m_Head = nd;
                }
                else
                {
                    m_Tail.SetNext(nd);
                    nd.SetPrevious(m_Tail);
                }

                m_Tail = nd;

                m_Count++;

                return (nd);
            }
        }

        /// <summary>
        /// Mirror of Append: on an empty list the node becomes the tail here and the head just
        /// below.
        /// </summary>
        public MSLinkedListNode Prepend(Object Value)
        {
            lock (SyncRoot)
            {
                MSLinkedListNode nd = new MSLinkedListNode(Value, this);

                if (m_Tail == null)
                {
                    m_Tail = nd;
                }
                else
                {
                    m_Head.SetPrevious(nd);
                    nd.SetNext(m_Head);
                }

                m_Head = nd;

                m_Count++;

                return (nd);
            }
        }

        /// <summary>
        /// Links a new node between Before and its old predecessor. When Before was the head, its
        /// Previous is null, so the new node becomes the head.
        /// </summary>
        public MSLinkedListNode InsertBefore(MSLinkedListNode Before, Object Value)
        {
            lock (SyncRoot)
            {
                MSLinkedListNode nd    = new MSLinkedListNode(Value, this);
                MSLinkedListNode prev  = Before.Previous;

                nd.SetNext(Before);
                nd.SetPrevious(prev);

                // Before's back link is replaced only after prev has captured the old predecessor,
                // so that neighbour is not lost.
                Before.SetPrevious(nd);

                if (prev != null)
                    prev.SetNext(nd);
                else
                    m_Head = nd;

                m_Count++;

                return (nd);
            }
        }

        /// <summary>
        /// Mirror of InsertBefore: when After was the tail, next is null and the new node becomes
        /// the tail. For example, calling InsertAfter(A, B) on the list A, C gives A, B, C.
        /// </summary>
        public MSLinkedListNode InsertAfter(MSLinkedListNode After, Object Value)
        {
            lock (SyncRoot)
            {
                MSLinkedListNode nd    = new MSLinkedListNode(Value, this);
                MSLinkedListNode next  = After.Next;

                nd.SetNext(next);
                nd.SetPrevious(After);

                After.SetNext(nd);

                if (next != null)
                    next.SetPrevious(nd);
                else
                    m_Tail = nd;

                m_Count++;

                return (nd);
            }
        }

        /// <summary>
        /// Unlinks a node in one of four ways, depending on whether it is the only node, the head,
        /// the tail or an inner node, and then lowers the count. The removed node's own Previous
        /// and Next are left pointing at its old neighbours.
        /// </summary>
        public void RemoveNode(MSLinkedListNode Node)
        {
            lock (SyncRoot)
            {
                if (Node == null)
                    throw new Exception("Attempt to remove null node");

                if (m_Head == null)
                    throw new Exception("Attempt to remove node from empty list");

                // Owner is set when the node is created, so a node made by another list is
                // refused.
                if (Node.Owner != this)
                    throw new Exception("Attempt to remove node which does not exist in list");

                MSLinkedListNode nd = Node.Previous;
                MSLinkedListNode nn = Node.Next;

                // A node that is both head and tail is the only node, so emptying the list covers
                // this case.
                if ((Node == m_Head) && (Node == m_Tail))
                    m_Head = m_Tail = null;
                else if (Node == m_Head)
                {
                    m_Head = nn;
                    // The new head must drop its back link to the removed node.
                    m_Head.SetPrevious(null);
                }
                else if (Node == m_Tail)
                {
                    m_Tail = nd;
                    m_Tail.SetNext(null);
                }
                else
                {
                    nn.SetPrevious(nd);
                    nd.SetNext(nn);
                }

                m_Count--;
            }
        }

        /// <summary>
        /// First and Last give direct access to the two ends, for node-based walks and inserts.
        /// </summary>
        public MSLinkedListNode First
        {
            get { return m_Head; }
        }

        public MSLinkedListNode Last
        {
            get { return m_Tail; }
        }
    }
}
