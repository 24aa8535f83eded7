/*
 * Keeps a two-way, one-to-one lookup between category keys and time stamps, and leaves all storage
 * to the OneOnOneLookup base. Each member comes as a string-keyed and a DateTime-keyed overload
 * that maps to the base's Key1 or Key2 call, so either side can be used to add, find, test or
 * remove a pair. DataSeries builds one when it is typed as category values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Raldator.Common.Data.Util;

namespace Raldator.Common.Data
{
	/// <summary>
	/// The category keys of a category-typed series, each standing for one time stamp.
	/// </summary>
	public class CategoryValues : OneOnOneLookup<string, DateTime>, ICategoryValues
	{
		public CategoryValues() { }

		/// <summary>
		/// Adds every pair through the string side. A null dictionary makes the foreach throw,
		/// which is why DataSeries.TypeSeries calls the parameterless constructor when it has no
		/// dictionary.
		/// </summary>
		public CategoryValues(Dictionary<string, DateTime> categoryValues)
		{
			foreach (KeyValuePair<string, DateTime> item in categoryValues)
				AddKey1(item);
		}

		public ICollection<string> StringValues { get { return Key1Values; } }

		public ICollection<DateTime> DateTimeValues { get { return Key2Values; } }

		public DateTime this[string stringKey] { get { return GetValueKey1(stringKey); } }

		public string this[DateTime dateTimeKey] { get { return GetValueKey2(dateTimeKey); } }

		public void Add(string stringValue, DateTime dateTimeValue) { AddKey1(stringValue, dateTimeValue); }

		public void Add(KeyValuePair<string, DateTime> item) { AddKey1(item); }

		public void Add(DateTime dateTimeValue, string stringValue) { AddKey2(dateTimeValue, stringValue); }

		public void Add(KeyValuePair<DateTime, string> item) { AddKey2(item); }

		public bool Contains(string stringValue) { return ContainsKey1(stringValue); }

		public bool Contains(KeyValuePair<string, DateTime> item) { return ContainsKey1(item); }

		public bool Contains(DateTime dateTimeValue) { return ContainsKey2(dateTimeValue); }

		public bool Contains(KeyValuePair<DateTime, string> item) { return ContainsKey2(item); }

		public bool Remove(string stringValue) { return RemoveKey1(stringValue); }

		public bool Remove(KeyValuePair<string, DateTime> item) { return RemoveKey1(item); }

		public bool Remove(DateTime dateTimeValue) { return RemoveKey2(dateTimeValue); }

		public bool Remove(KeyValuePair<DateTime, string> item) { return RemoveKey2(item); }

		public bool TryGetValue(string stringKey, out DateTime dateTimeValue) { return TryGetValueKey1(stringKey, out dateTimeValue); }

		public bool TryGetValue(DateTime dateTimeKey, out string stringValue) { return TryGetValueKey2(dateTimeKey, out stringValue); }

		/// <summary>
		/// Lists the pairs time stamp first by turning round each pair of the string-keyed
		/// enumeration. Both views therefore show the same pairs in the same order.
		/// </summary>
		IEnumerator<KeyValuePair<DateTime, string>> IEnumerable<KeyValuePair<DateTime, string>>.GetEnumerator()
		{
			foreach (KeyValuePair<string, DateTime> item in (IEnumerable<KeyValuePair<string, DateTime>>)this)
				yield return new KeyValuePair<DateTime, string>(item.Value, item.Key);
		}
	}
}
