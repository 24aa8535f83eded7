/*
 * Records parent-to-child dependencies, rejects any link that would form a cycle, and derives an
 * order in which each item is inserted after the last of its dependencies already placed, so
 * Add(A, B) yields [B, A]. Transitive dependency lists and the ordered list are cached and
 * discarded together whenever a link is added.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data
{
    public class Dependencies<T>
    {
        private object syncRoot = new object();
        private Dictionary<T, List<T>> dependencies = new Dictionary<T, List<T>>();
        private Dictionary<T, List<T>> bufferDependencies = new Dictionary<T, List<T>>();
        private List<T> orderedItems = null;

        public List<T> OrderedItems
        {
            get
            {
                if (this.orderedItems == null)
                {
                    this.orderedItems = this.GetOrderedItems();
                }
                return this.orderedItems;
            }
        }

        private void ClearBuffer()
        {
            this.bufferDependencies.Clear();
            this.orderedItems = null;
        }

        /// <summary>
        /// Only items named in some Add call are contained; the first call builds OrderedItems.
        /// </summary>
        public bool Contains(T item)
        {
            return this.OrderedItems.Contains(item);
        }

        /// <summary>
        /// True when child is reachable from parent through one or more links.
        /// </summary>
        private bool Exists(T parent, T child)
        {
            if (parent != null && child != null)
            {
                return this.GetAllDependencies(parent).Contains(child);
            }
            return false;
        }

        /// <summary>
        /// Appends item's transitive dependencies depth-first and memoizes the list per item; an
        /// item reached through two paths appears twice. The recursion ends because Add refuses
        /// cycles.
        /// </summary>
        private void GetAllDependencies(T item, List<T> dependencies)
        {
            List<T> buffer;
            if (this.bufferDependencies.TryGetValue(item, out buffer))
            {
                dependencies.AddRange(buffer);
            }
            else
            {
                buffer = new List<T>();
                List<T> children;
                if (this.dependencies.TryGetValue(item, out children))
                {
                    foreach (var child in children)
                    {
                        buffer.Add(child);
                        this.GetAllDependencies(child, buffer);
                    }
                }

                this.bufferDependencies.Add(item, buffer);
                dependencies.AddRange(buffer);
            }
        }

        public List<T> GetAllDependencies(T item)
        {
            var dependencies = new List<T>();
            this.GetAllDependencies(item, dependencies);
            return dependencies;
        }

        /// <summary>
        /// Scanning from the end gives the position of the last dependency already placed, or -1 if
        /// none is.
        /// </summary>
        private int GetLastIndexOfDependency(T item, List<T> items)
        {
            var dependencies = this.GetAllDependencies(item);
            for (int i = items.Count - 1; i > -1; i--)
            {
                if (dependencies.Contains(items[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Example: after Add(A, B), placing A into [] finds none of its dependencies and goes to
        /// index 0; B has no dependencies and also goes to 0, giving [B, A].
        /// </summary>
        private void AddItem(T item, List<T> items)
        {
            if (!items.Contains(item))
            {
                var index = this.GetLastIndexOfDependency(item, items);
                if (index > -1)
                {
                    items.Insert(index + 1, item);
                }
                else
                {
                    items.Insert(0, item);
                }
            }
        }

        private List<T> GetOrderedItems()
        {
            var result = new List<T>();
            lock (this.syncRoot)
            {
                foreach (var pair in this.dependencies)
                {
                    this.AddItem(pair.Key, result);
                    foreach (var child in pair.Value)
                    {
                        this.AddItem(child, result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rejects parent equal to child and any link where parent is already reachable from child;
        /// a repeated link is stored once.
        /// </summary>
        public void Add(T parent, T child)
        {
            lock (this.syncRoot)
            {
                if (EqualityComparer<T>.Default.Equals(parent, child) || this.Exists(child, parent))
                {
                    throw new InvalidOperationException("Invalid dependency because of circular reference.");
                }

                List<T> children;
                if (!this.dependencies.TryGetValue(parent, out children))
                {
                    children = new List<T>();
                    this.dependencies.Add(parent, children);
                }

                if (!children.Contains(child))
                {
                    children.Add(child);
                }

                this.ClearBuffer();
            }
        }
    }
}
