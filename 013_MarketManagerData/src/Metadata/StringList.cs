/*
 * Holds an ordered list of strings behind read-only access. Fill, which replaces the whole
 * contents, is the only way to change it and the only source of Changed. SearchParameterMetadata
 * subscribes to Changed to rebuild its sorted view.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data.Metadata
{
    public class StringList : IEnumerable<string>
    {
        private List<string> keys;

        public StringList()
        {
            keys = new List<string>();
        }

        /// <summary>
        /// List&lt;T&gt;'s constructor copies the input, so later changes to the source sequence do
        /// not affect this list.
        /// </summary>
        public StringList(IEnumerable<string> keys)
        {
            if (keys == null)
                throw new ArgumentNullException(nameof(keys));

            this.keys = new List<string>(keys);
        }

        public string this[int index] { get { return keys[index]; } }

        public event EventHandler Changed;
        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public int Count { get { return keys.Count; } }

        public bool Contains(string value)
        {
            return keys.Contains(value);
        }

        /// <summary>
        /// The comparison is order-sensitive and uses ordinal string equality; a null list gives
        /// false.
        /// </summary>
        public bool ContentEquals(StringList list)
        {
            if (list == null || list.Count != Count) return false;

            for (int i = 0; i < Count; i++)
            {
                if (this[i] != list[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Changed is raised after every call, even when the new contents equal the old ones.
        /// </summary>
        public void Fill(IEnumerable<string> keys)
        {
            this.keys.Clear();
            this.keys.AddRange(keys);
            OnChanged();
        }

        public string[] ToArray()
        {
            return keys.ToArray();
        }

        #region IEnumerable-Implementierung
        public IEnumerator<string> GetEnumerator()
        {
            return keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion IEnumerable-Implementierung
    }
}
