// Stand-in for Infragistics.Win.ValueList and ValueListItem: the list of (value, display text)
// pairs behind combo editors, combo tools and grid cells.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class ValueList
    {
        private readonly ValueListItemsCollection valueListItems;

        public ValueList()
        {
            valueListItems = new ValueListItemsCollection(this);
        }

        public ValueList(int key)
            : this()
        {
        }

        public ValueListItemsCollection ValueListItems
        {
            get { return valueListItems; }
        }

        public string Key { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public int SelectedIndex { get; set; } = -1;

        public ValueListItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < valueListItems.Count ? valueListItems[SelectedIndex] : null; }
        }
    }

    [Serializable]
    public class ValueListItem
    {
        private object dataValue;
        private string displayText;

        public ValueListItem()
        {
        }

        public ValueListItem(object dataValue)
        {
            this.dataValue = dataValue;
        }

        public ValueListItem(object dataValue, string displayText)
        {
            this.dataValue = dataValue;
            this.displayText = displayText;
        }

        public object DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }

        public string DisplayText
        {
            get { return displayText ?? (dataValue == null ? string.Empty : dataValue.ToString()); }
            set { displayText = value; }
        }

        public object Tag { get; set; }

        public System.Windows.Forms.CheckState CheckState { get; set; }

        /// <summary>Set by designer code; the stand-in keeps no localized resources.</summary>
        public string ForceApplyResources { get; set; }

        public ValueList ValueList { get; internal set; }

        public int Index
        {
            get { return ValueList == null ? -1 : ValueList.ValueListItems.IndexOf(this); }
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class ValueListItemsCollection : IEnumerable
    {
        private readonly ValueList owner;
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        internal ValueListItemsCollection(ValueList owner)
        {
            this.owner = owner;
        }

        public event EventHandler Changed;

        public int Count
        {
            get { return items.Count; }
        }

        public ValueListItem this[int index]
        {
            get { return items[index]; }
        }

        public ValueListItem Add(object dataValue)
        {
            return Add(new ValueListItem(dataValue));
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            return Add(new ValueListItem(dataValue, displayText));
        }

        public ValueListItem Add(ValueListItem item)
        {
            Insert(items.Count, item);
            return item;
        }

        public void AddRange(ValueListItem[] newItems)
        {
            foreach (ValueListItem item in newItems)
            {
                Add(item);
            }
        }

        public ValueListItem Insert(int index, object dataValue, string displayText)
        {
            return Insert(index, new ValueListItem(dataValue, displayText));
        }

        public ValueListItem Insert(int index, ValueListItem item)
        {
            item.ValueList = owner;
            items.Insert(index, item);
            OnChanged();
            return item;
        }

        public void Remove(ValueListItem item)
        {
            items.Remove(item);
            OnChanged();
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        public int IndexOf(ValueListItem item)
        {
            return items.IndexOf(item);
        }

        /// <summary>Whether an item holds the value.</summary>
        public bool Contains(object dataValue)
        {
            return IndexOfValue(dataValue) >= 0;
        }

        internal int IndexOfValue(object dataValue)
        {
            return items.FindIndex(i => Equals(i.DataValue, dataValue));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
