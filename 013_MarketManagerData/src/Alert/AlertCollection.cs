/*
 * Keeps alert items grouped by instrument, each instrument holding a two-slot array of lists
 * indexed by the item's type cast to int, and also offers the whole set as one flat collection.
 * Add, Remove and Clear change only the grouped SortedList and set a stale flag. The flat list is
 * rebuilt from the groups on the next read of InternalList, so Count, Contains, CopyTo and
 * enumeration see the current groups. The flat order follows the SortedList's key order, then slot
 * 0 before slot 1, then insertion order within a slot.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data.Alert
{
    public class AlertCollection : ICollection<AlertItemBase>
    {
        /// <summary>
        /// Set by every write. It tells InternalList to rebuild the flat list before returning it.
        /// </summary>
        private bool isListObsolate = false;

        /// <summary>
        /// Every public read of the flat view goes through this property rather than the field, so
        /// a stale list is never handed out.
        /// </summary>
        private List<AlertItemBase> InternalList
        {
            get
            {
                if (this.isListObsolate)
                {
                    this.RefreshInternalList();
                }
                return this.internalList;
            }
        }

        private SortedList<string, List<AlertItemBase>[]> InternalDictionary
        {
            get
            {
                return this.internalDictionary;
            }
        }

        /// <summary>
        /// all alerts
        /// </summary>
        public List<AlertItemBase> FullList
        {
            get
            {
                return this.InternalList;
            }
        }

        /// <summary>
        /// all instruments which have at least one alert assigned
        /// </summary>
        public List<String> Instruments
        {
            get
            {
                // A new list filled with the keys in sorted order, so changes to the returned list
                // don't touch the collection.
                return new List<string>(this.InternalDictionary.Keys);
            }
        }

        /// <summary>
        /// get news and/or quote alerts for instrument
        /// </summary>
        /// <param name="instrument"></param>
        /// <returns></returns>
        public List<AlertItemBase>[] this[string instrument]
        {
            get
            {
                if (this.InternalDictionary.ContainsKey(instrument))
                {
                    // Returns the stored array itself, so both lists in it are the live group
                    // lists.
                    return this.InternalDictionary[instrument];
                }
                // An unknown instrument yields null rather than an exception.
                return null;
            }
        }

        public List<AlertItemBase> this[string instrument, AlertItemType alertItemType]
        {
            get
            {
                if (this.InternalDictionary.ContainsKey(instrument))
                {
                    // The type's int value picks the slot. Only the values 0 and 1 fit the
                    // two-slot array; any other value throws IndexOutOfRangeException.
                    return this.InternalDictionary[instrument][(int)alertItemType];
                }
                return null;
            }
        }

        //list of all alert items
        private List<AlertItemBase> internalList = new List<AlertItemBase>();
        //alert items by instrument and alert item type
        private SortedList<string, List<AlertItemBase>[]> internalDictionary = new SortedList<string, List<AlertItemBase>[]>();

        private void TryAddToGroups(AlertItemBase item)
        {
            if (!this.internalDictionary.ContainsKey(item.Instrument))
            {
                // A new instrument gets both slots at once, so a lookup by either type finds a
                // list, even if it is empty.
                this.internalDictionary.Add(item.Instrument, new List<AlertItemBase>[] { new List<AlertItemBase>(), new List<AlertItemBase>() });
            }
            this.internalDictionary[item.Instrument][(int)item.ItemType].Add(item);
            this.isListObsolate = true;
        }

        private void RefreshInternalList()
        {
            this.internalList.Clear();
            foreach (List<AlertItemBase>[] items in this.InternalDictionary.Values)
            {
                for (int index = 0; index < items.Length; index++)
                {
                    this.internalList.AddRange(items[index]);
                }
            }
            this.isListObsolate = false;
        }

        #region ICollection<AlertItemBase> Member

        /// <summary>
        /// add an alert item to the alert item collection
        /// </summary>
        /// <param name="item"></param>
        public void Add(AlertItemBase item)
        {
            this.TryAddToGroups(item);
        }

        /// <summary>
        /// clear the list of alerts
        /// </summary>
        public void Clear()
        {
            // Only the groups are cleared. The flat list keeps its old items until the stale flag
            // makes the next read rebuild it empty.
            this.InternalDictionary.Clear();
            this.isListObsolate = true;
        }

        /// <summary>
        /// returns true if the alert item collection contains a certain alert item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(AlertItemBase item)
        {
            // Linear search over the flat list, which is rebuilt first if it is stale.
            return this.InternalList.Contains(item);
        }

        void ICollection<AlertItemBase>.CopyTo(AlertItemBase[] array, int arrayIndex)
        {
            this.InternalList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// the amount of alert items exisiting
        /// </summary>
        public int Count
        {
            get
            {
                return this.InternalList.Count;
            }
        }

        bool ICollection<AlertItemBase>.IsReadOnly
        {
            get
            {
                // Reports the list's own flag, which is false for List<T>.
                return ((ICollection<AlertItemBase>)this.InternalList).IsReadOnly;
            }
        }

        /// <summary>
        /// remove a alert item from the alert item collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(AlertItemBase item)
        {
            // Expects item.Instrument to be a key. If it is not, the SortedList indexer throws
            // KeyNotFoundException instead of this method returning false.
            bool success = this.InternalDictionary[item.Instrument][(int)item.ItemType].Remove(item);
            if (success)
            {
                // This becomes true when any slot still holds items, and the instrument key is
                // dropped only when both slots are empty. For example, removing the only item in
                // one slot while the other slot holds one item keeps the key.
                bool isEmpty = false;
                for (int index = 0; index < this.InternalDictionary[item.Instrument].Length; index++)
                {
                    if (this.InternalDictionary[item.Instrument][index].Count > 0)
                    {
                        isEmpty = true;
                        break;
                    }
                }
                if (!isEmpty)
                {
                    this.InternalDictionary.Remove(item.Instrument);
                }
            }
            // The flag is set even when nothing was removed; the next read then rebuilds the same
            // list.
            this.isListObsolate = true;
            return success;
        }

        public IEnumerator<AlertItemBase> GetEnumerator()
        {
            // Boxes the List<T> enumerator over the flat list as rebuilt at this call.
            return (IEnumerator<AlertItemBase>)InternalList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.InternalList.GetEnumerator();
        }
        #endregion


    }
}
