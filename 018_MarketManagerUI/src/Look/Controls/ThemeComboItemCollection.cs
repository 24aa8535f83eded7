/*
 * Keeps the items of a ThemeCombo in step with the DataTable the combo is bound to. Every insert
 * adds a row, records the item both in insertion order and by its row, and subscribes to the
 * item's TextChanged. item_TextChanged then writes the new text into the matching row. Each public
 * change ends with owner.DataBind() so the combo shows the table's current rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// The items of a ThemeCombo. Each item is one row of a table with the columns "Value" and
    /// "Text" that the combo is bound to; a changed item text is written to its row.
    /// </summary>
    public class ThemeComboItemCollection : IEnumerable<ThemeComboItem>, IDisposable
    {
        private readonly ThemeCombo owner;
        /// <summary>
        /// Bound to the owner in the constructor and kept for the collection's lifetime; its rows
        /// are changed in place.
        /// </summary>
        private readonly DataTable table = new DataTable("Items");
        /// <summary>
        /// Insertion order, used by the int indexer and by enumeration.
        /// </summary>
        private readonly List<ThemeComboItem> items = new List<ThemeComboItem>();
        /// <summary>
        /// Maps a bound row back to its item, for the row indexer and for text updates.
        /// </summary>
        private readonly Dictionary<DataRow, ThemeComboItem> itemsByRow = new Dictionary<DataRow, ThemeComboItem>();

        public ThemeComboItemCollection(ThemeCombo owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");

            this.owner = owner;
            table.Columns.Add("Value", typeof(object));
            table.Columns.Add("Text", typeof(string));
            // Bound once here; later row changes are shown through the DataBind calls.
            owner.DataSource = table;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ThemeComboItem this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// The item shown in the given row of the combo.
        /// </summary>
        public ThemeComboItem this[DataRow row]
        {
            get
            {
                ThemeComboItem item;
                // An unknown row leaves item null, so the indexer returns null rather than
                // throwing.
                itemsByRow.TryGetValue(row, out item);
                return item;
            }
        }

        public ThemeComboItem Add(object value, string text)
        {
            ThemeComboItem item = new ThemeComboItem(value, text);
            Add(item);
            return item;
        }

        public void Add(ThemeComboItem item)
        {
            Insert(item);
            owner.DataBind();
        }

        /// <summary>
        /// Inserts all items before a single rebind, where Add rebinds once per item.
        /// </summary>
        public void AddRange(IEnumerable<ThemeComboItem> newItems)
        {
            foreach (ThemeComboItem item in newItems)
            {
                Insert(item);
            }
            owner.DataBind();
        }

        public void Clear()
        {
            // Unsubscribing stops cleared items from writing into the emptied table.
            foreach (ThemeComboItem item in items)
            {
                item.TextChanged -= item_TextChanged;
            }
            items.Clear();
            itemsByRow.Clear();
            table.Rows.Clear();
            owner.DataBind();
        }

        public IEnumerator<ThemeComboItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            foreach (ThemeComboItem item in items)
            {
                item.TextChanged -= item_TextChanged;
            }
            items.Clear();
            itemsByRow.Clear();
            table.Dispose();
        }

        private void Insert(ThemeComboItem item)
        {
            // Checked before anything is added, so a null item leaves no row behind.
            if (item == null) throw new ArgumentNullException("item");

            // Values go in column order Value, Text; only Text is kept up to date afterwards.
            DataRow row = table.Rows.Add(item.Value, item.Text);
            items.Add(item);
            itemsByRow[row] = item;
            item.TextChanged += item_TextChanged;
        }

        private void item_TextChanged(object sender, EventArgs e)
        {
            // Scans every row because the item is matched by reference; an item added twice has
            // two rows, and both get the new text.
            foreach (KeyValuePair<DataRow, ThemeComboItem> pair in itemsByRow)
            {
                if (ReferenceEquals(pair.Value, sender))
                {
                    pair.Key["Text"] = pair.Value.Text;
                }
            }
            owner.DataBind();
        }
    }
}
