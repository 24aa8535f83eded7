/*
 * A list of ListItem with linear lookups by key or stored Index, and sorts by name, key or Index.
 * Sorting by name or key can renumber Index to 0 to n-1 in the new order, which SortByIndex can
 * later restore.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.SortAddRemoveLists
{
	public class ListItemCollection : List<ListItem>
	{
		/// <summary>
		/// Returns the first item whose key matches, or null when none does.
		/// </summary>
		public ListItem this[string key]
		{
			get
			{
				foreach(ListItem item in this)
				{
					if(item.Key == key)
						return item;
				}

				return null;
			}
		}

		public ListItem GetListItemForItemIndex (int index){			foreach(ListItem item in this)
			{
					if( item.Index == index )return item;
			}
			return null;
		}

		public void SortByName(bool setIndex)
		{
			// List.Sort is unstable, so items with equal names may end up in either order.
			Sort(new Comparison<ListItem>(CompareByName));

			if(setIndex)
			{
				int index = 0;
				foreach(ListItem item in this)
				{
					item.Index = index++;
				}
			}
		}

		public void SortByKey(bool setIndex)
		{
			Sort(new Comparison<ListItem>(CompareByKey));

			if(setIndex)
			{
				int index = 0;
				foreach(ListItem item in this)
				{
					item.Index = index++;
				}
			}
		}

		public void SortByIndex()
		{
			Sort(new Comparison<ListItem>(CompareByIndex));

			return;
		}


		public static int CompareByName(ListItem lhs, ListItem rhs)
		{
			return lhs.Name.CompareTo(rhs.Name);
		}

		public static int CompareByKey(ListItem lhs, ListItem rhs)
		{
			return lhs.Key.CompareTo(rhs.Key);
		}

		public static int CompareByIndex( ListItem lhs, ListItem rhs )
		{
			return lhs.Index.CompareTo( rhs.Index );
		}
	}
}
