/*
 * Extends ABasicList with a way to add a column that starts hidden, filtering by value across
 * chosen columns, and lookup of column positions by type. FilterList leaves RowDataList unchanged;
 * it collects the matching rows and passes them to OnFilteredList handlers in
 * FilterListeEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
	public class BasicListImpl : ABasicList, IBasicList
	{
		public event OnFilterListEventHandler OnFilterList;

		public event OnFilteredListEventHandler OnFilteredList;

		private Type DEFAULT_COLUMN_TYPE = typeof(string);


		#region Constructor
		public BasicListImpl () { }
		#endregion


		/// <summary>
		/// Adds a column to the list
		/// </summary>
		new public void AddColumn (IBasicListColumn column, bool invisible)
		{
			// The new column's index is Count - 1 because AddColumn appends it. If AddColumn
			// throws, no column is hidden.
			this.AddColumn (column);
			if ( invisible )
				AddInvisibleColumn (Columns.Count - 1);
		}

		/// <summary>
		/// a new list containing all rows, where column colnum contains value
		/// </summary>
		public virtual void FilterList (Object value, Type t, int[] colsToFilter)
		{
			if ( OnFilterList != null ) OnFilterList (this, null);
			List<IBasicListDataRow> rowDataListFiltered = new List<IBasicListDataRow> ();
			FilterListeEventArgs args;

			// When value's runtime type differs from t, no row is tested and handlers receive an
			// empty result, as with value 5 (an int) and t = double.
			if ( value.GetType ().Equals (t) && RowDataList != null )
			{
				foreach ( IBasicListDataRow rowData in RowDataList )
				{
					foreach ( int colnum in colsToFilter )
					{
						Object res;
						// For string filters, each cell is matched by case-insensitive substring
						// through BasicCell.ContainsValue. For any other type, a method named
						// Equals is called on the cell by reflection with value as the argument.
						if(typeof(String).Equals(t))
						{
							res = rowData.RowData[colnum].GetType ().InvokeMember ("ContainsValue", System.Reflection.BindingFlags.InvokeMethod, null, rowData.RowData[colnum], new object[] { value });
						}else
						{
							res = rowData.RowData[colnum].GetType ().InvokeMember ("Equals", System.Reflection.BindingFlags.InvokeMethod, null, rowData.RowData[colnum], new object[] { value });
						}
						// A row that matches in several columns is added once, and the result
						// keeps the order of RowDataList.
						if ( (bool)res && !rowDataListFiltered.Contains (rowData) )
						{
							rowDataListFiltered.Add (rowData);
						}
					}
				}
			}
			args = new FilterListeEventArgs (rowDataListFiltered);
			if ( OnFilteredList != null ) OnFilteredList (this, args);
		}

		public virtual int[] FilterIndices (Type t)
		{
			List<int> indicies = new List<int> ();
			int index = 0;
			foreach ( BasicListColumn column in this.Columns )
			{
				if ( column.ColumnType.Equals (t) )
				{
					indicies.Add (index);
				}
				index++;
			}
			return indicies.ToArray ();
		}
	}

	public delegate void OnFilterListEventHandler (Object sender, EventArgs e);

	public delegate void OnFilteredListEventHandler (Object sender, FilterListeEventArgs e);
}
