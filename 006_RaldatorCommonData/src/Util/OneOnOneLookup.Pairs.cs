using System;
using System.Collections.Generic;

namespace Raldator.Common.Data.Util
{
	/// <summary>
	/// The pair lookups of OneOnOneLookup that RemoveKey1/RemoveKey2(KeyValuePair) rest on.
	/// </summary>
	public partial class OneOnOneLookup<TKey1, TKey2>
	{
		/// <summary>
		/// Determines whether the lookup maps item.Key (first column) to item.Value.
		/// </summary>
		public bool ContainsKey1(KeyValuePair<TKey1, TKey2> item)
		{
			TKey2 value;
			return key1ToKey2.TryGetValue(item.Key, out value) && EqualityComparer<TKey2>.Default.Equals(value, item.Value);
		}

		/// <summary>
		/// Determines whether the lookup maps item.Key (second column) to item.Value.
		/// </summary>
		public bool ContainsKey2(KeyValuePair<TKey2, TKey1> item)
		{
			TKey1 value;
			return key2ToKey1.TryGetValue(item.Key, out value) && EqualityComparer<TKey1>.Default.Equals(value, item.Value);
		}
	}
}
