/*
 * Wraps an object with a key, a display name and an Index position that only this assembly can
 * set, as the collection's renumbering sorts do.
 */
using System;

namespace MarketManager.Ui.SortAddRemoveLists
{
	public class ListItem
	{
		public readonly string Key;
		public readonly string Name;
		public readonly object Item;

		private int index;

		public int Index
		{
			get { return index; }
			internal set { index = value; }
		}

		public ListItem(string key, int index, object item) : this(key, index, item, item.ToString()) {}

		public ListItem(string key, int index, object item, string name)
		{
			Key = key;
			this.Index = index;
			Item = item;
			Name = name;
		}

		public override string ToString()
		{
			// For example, "Apples (A1)".
			return this.Name + " (" + this.Key + ")";
		}
		
	}		
}
