/*
 * Declares a lookup that pairs values of two key types and can be queried from either side, with
 * matching add, contains, remove and get members for each direction; enumeration yields pairs with
 * the first key type as Key.
 */
using System.Collections.Generic;

namespace Raldator.Common.Data.Util
{
	/// <summary>
	/// Both key types must implement the non-generic IComparable.
	/// </summary>
	public interface IOneOnOneLookup<TKey1, TKey2> : IEnumerable<KeyValuePair<TKey1, TKey2>>
		where TKey1 : System.IComparable
		where TKey2 : System.IComparable
	{
		int Count { get; }

		ICollection<TKey1> Key1Values { get; }

		ICollection<TKey2> Key2Values { get; }

		void AddKey1(TKey1 key1Value, TKey2 key2Value);

		void AddKey2(TKey2 key2Value, TKey1 key1Value);

		void AddKey1(KeyValuePair<TKey1, TKey2> item);

		/// <summary>
		/// The pair here is reversed, with the second key type as Key.
		/// </summary>
		void AddKey2(KeyValuePair<TKey2, TKey1> item);

		bool ContainsKey1(TKey1 key1Value);

		bool ContainsKey2(TKey2 key2Value);

		bool ContainsKey1(KeyValuePair<TKey1, TKey2> item);

		bool ContainsKey2(KeyValuePair<TKey2, TKey1> item);

		bool RemoveKey1(TKey1 key1Value);

		bool RemoveKey2(TKey2 key2Value);

		bool RemoveKey1(KeyValuePair<TKey1, TKey2> item);

		bool RemoveKey2(KeyValuePair<TKey2, TKey1> item);

		bool TryGetValueKey1(TKey1 key1Value, out TKey2 key2Value);

		bool TryGetValueKey2(TKey2 key2Value, out TKey1 key1Value);

		TKey2 GetValueKey1(TKey1 key1Value);

		TKey1 GetValueKey2(TKey2 key2Value);

		void Clear();
	}
}
