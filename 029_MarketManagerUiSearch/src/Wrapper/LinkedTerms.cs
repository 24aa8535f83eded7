/*
 * Holds a chain of Term nodes linked through each node's Next, together with a checked flag, an
 * input value, a search field, an id, an index and a free-form tag. A single cursor field serves
 * MoveFirst, MoveNext, HasNext and Current. The Count property drives that same cursor and leaves
 * it on the head when it finishes. Lookup by position, Tail and Add each walk from the head, so
 * their cost grows with the length of the chain. Add links a node after the current tail, so a
 * node that already has a Next brings its whole chain along.
 */
using MarketManager.Data.Search;

namespace MarketManager.Ui.Search.Wrapper
{
    [System.Serializable]
    public class LinkedTerms
    {
        System.Boolean ischecked;

        System.String inputValue = "Unknown";
        SearchField internalSearchField = SearchField.All;
        System.Object tag;
        MarketManager.Ui.Search.Wrapper.Term head = null;

        /// <summary>
        /// Cursor used by the Move and Has methods and by Current. It stays null until MoveFirst
        /// succeeds or Current is read on a non-empty list.
        /// </summary>
        MarketManager.Ui.Search.Wrapper.Term currentTerm = null;
        System.String id = System.String.Empty;

        /// <summary>
        /// Defaults to -1 and is changed only through its setter, like the other defaults here:
        /// Checked true from the constructor, InputValue "Unknown" and the field All.
        /// </summary>
        System.Int32 index = -1;
        public LinkedTerms()
        {
            this.ischecked = true;
        }

        /// <summary>
        /// Walks from the head counting nodes, so for a list a, b, c it returns b for index 1 and
        /// null for index 3. A negative index never matches the counter and also yields null. The
        /// cursor is not moved.
        /// </summary>
        public MarketManager.Ui.Search.Wrapper.Term this[System.Int32 index]
        {
            get
            {
                System.Int32 count = 0;

                if (this.head == null)
                {
                    return null;
                }
                else
                {
                    MarketManager.Ui.Search.Wrapper.Term terms = this.head;

                    while (terms != null)
                    {
                        if (count == index)
                        {
                            return terms;
                        }

                        terms = terms.Next;
                        count += 1;
                    }

                    return null;
                }
            }
        }
        
        public System.String InputValue
        {
            get
            {
                return this.inputValue;
            }
            set
            {
                this.inputValue = value;
            }
        }
        
        public SearchField InternalSearchField
        {
            get
            {
                return this.internalSearchField;
            }
            set
            {
                this.internalSearchField = value;
            }
        }
        
        public MarketManager.Ui.Search.Wrapper.Term Head
        {
            get
            {
                return this.head;
            }
            set
            {
                this.head = value;
            }
        }
        
        public System.Boolean Checked
        {
            get
            {
                return this.ischecked;
            }
            set
            {
                this.ischecked = value;
            }
        }
        
        public System.String ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public System.Int32 Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        public System.Object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }
        
        public System.Boolean MoveFirst()
        {
            // On an empty list this returns false and leaves the cursor unchanged.
            if (head == null) return false;
            
            this.currentTerm = head;

            return true;
        }

        
        public System.Boolean HasNext()
        {
            if (this.currentTerm != null)
            {
                
                return (this.currentTerm.Next != null);
            }
            
            return false;
        }
        
        public System.Boolean HasHead()
        {
            return (this.head != null);
        }
        public System.Boolean HasTail()
        {
            return (this.Tail != null);
        }

        public System.Boolean MoveNext()
        {
            if (this.HasNext())
            {
                this.currentTerm = this.currentTerm.Next;

                return true;
            }
            else
                return false;
        }
        
        public MarketManager.Ui.Search.Wrapper.Term Current
        {
            get
            {
                // Reading Current before any move sets the cursor to Head, so a following MoveNext
                // starts from the second node.
                if(this.currentTerm == null)
                {
                    this.currentTerm = this.Head;
                }
                
                return this.currentTerm; 
            }
        }

        public MarketManager.Ui.Search.Wrapper.Term Tail
        {
            get
            {
                if (this.head == null)
                    return null;

                Term current = (MarketManager.Ui.Search.Wrapper.Term)this.head;

                while (current.Next != null)
                {
                    current = current.Next;
                }

                return current;
            }
        }

        
        public System.Int32 Count
        {
            get
            {
                System.Int32 count = 0;
               
                if (this.head == null) return count;
                
                // Counting reuses the shared cursor: for three nodes the head gives 1 and MoveNext
                // succeeds twice to give 3. The final MoveFirst puts the cursor back on the head,
                // so reading Count also resets any iteration in progress.
                this.MoveFirst();
                MarketManager.Ui.Search.Wrapper.Term term = head;
                count++;
                while (this.MoveNext())
                {
                    
                    count++;
                }
                //Move back to start
                this.MoveFirst();
                return count;
            }
        }
       
        public System.Boolean Add(Term term)
        {
            System.Boolean valueAdded = false;
            // A null term is rejected with false; every non-null term is appended and returns
            // true.
            if (term == null) return valueAdded;

            if (this.Head == null)
            {
                this.Head = term;
                valueAdded = true;
            }
            else
            {
                // Tail walks the whole chain on every Add.
                this.Tail.Next = term;
                valueAdded = true;
            }

            return valueAdded;
        }
    }
}
