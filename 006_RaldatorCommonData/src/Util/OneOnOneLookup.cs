using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Raldator.Common.Data.Util
{
	/// <summary>
	/// Represents a collection that provides to look up via key or value.
	/// </summary>
	/// <typeparam name="TKey1">The type of the keys in the first column of the lookup.</typeparam>
	/// <typeparam name="TKey2">The type of the keys in the second column of the lookup.</typeparam>
	/// <remarks>Duplicate keys are not allowed.</remarks>
	public partial class OneOnOneLookup<TKey1, TKey2> : IOneOnOneLookup<TKey1, TKey2> where TKey1 : IComparable where TKey2 : IComparable
	{
		#region Fields

		/// <summary>
		/// Maps keys from the first column to the keys in the second column.
		/// </summary>
		protected Dictionary<TKey1, TKey2> key1ToKey2 = new Dictionary<TKey1, TKey2>();
		
		/// <summary>
		/// Maps keys from the second column to the keys in the first column.
		/// </summary>
		protected Dictionary<TKey2, TKey1> key2ToKey1 = new Dictionary<TKey2, TKey1>();

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the OneOnOneLookup class.
		/// </summary>
		public OneOnOneLookup()
		{ }

		/// <summary>
		/// Fills the key1Dictionary with the key value pairs in the dictionary argument.
		/// </summary>
		/// <param name="valueDict">A <c>Dictionary</c> that contains the key-value pair collection form the dictionary to fill.</param>
		protected void FillKey1Dictionary(IDictionary<TKey1, TKey2> valueDict)
		{
			// Each pair goes through AddKey1, so a pair that repeats either column throws
			// InvalidOperationException partway and leaves the earlier pairs added.
			foreach (KeyValuePair<TKey1, TKey2> pair in valueDict)
			{
				this.AddKey1(pair);
			}
		}
		
		/// <summary>
		/// Fills the key2Dictionary with the key value pairs in the dictionary argument.
		/// </summary>
		/// <param name="valueDict">A <c>Dictionary</c> that contains the key-value pair collection form the dictionary to fill.</param>
		protected void FillKey2Dictionary(IDictionary<TKey2, TKey1> valueDict)
		{
			foreach (KeyValuePair<TKey2, TKey1> pair in valueDict)
			{
				this.AddKey2(pair);
			}
		}

		#endregion

		#region Properties–IOneOnOneLookup Members
		
		/// <summary>
		/// Gets the number of items contained in the <c>OneOnOneLookup</c>.
		/// </summary>
		public int Count
		{
			get
			{
				return key1ToKey2.Count;
			}
		}

		/// <summary>
		/// Gets the collection of values in the first column of the lookup.
		/// </summary>
		public ICollection<TKey1> Key1Values
		{
			get
			{
				// The first-column keys are read from the values of the reverse dictionary; this
				// holds only while both dictionaries mirror each other.
				return key2ToKey1.Values;
			}
		}

		/// <summary>
		/// Gets the collection of values in the second column of the lookup.
		/// </summary>
		public ICollection<TKey2> Key2Values
		{
			get
			{
				return key1ToKey2.Values;
			}
		}

		#endregion

		#region Methods–IOneOnOneLookup Members
	
		/// <summary>
		/// Adds the specified key and value to the lookup.
		/// </summary>
		/// <param name="key1Value">The key of the element to add.</param>
		/// <param name="key2Value">The value of the element to add.</param>
		public void AddKey1(TKey1 key1Value, TKey2 key2Value)
		{
			TKey2 secondColumn;
			TKey1 firstColumn;
			// Both columns are checked before anything is written, so a rejected add leaves both
			// dictionaries unchanged.
			bool firstItemExists = this.TryGetValueKey1(key1Value, out secondColumn);
			bool secondItemExists = this.TryGetValueKey2(key2Value, out firstColumn);

			if (!(firstItemExists || secondItemExists))
			{
				// The key must be new in both columns; for example, adding (A, 1) when (B, 1)
				// exists throws and names "1 -> B".
				key1ToKey2.Add(key1Value, key2Value);
				key2ToKey1.Add(key2Value, key1Value);
			}
			else
			{
				StringBuilder errorMessage = new StringBuilder();
				// The message text is German and lists each conflicting existing pair, separated
				// by a comma when both columns clash.
				errorMessage.Append("OneOnOneLookup: Add nicht möglich:");

				if (firstItemExists) errorMessage.AppendFormat("{0} -> {1}", key1Value, secondColumn);
				if (secondItemExists)
				{
					if (firstItemExists) errorMessage.Append(", ");
					errorMessage.AppendFormat("{0} -> {1}", key2Value, firstColumn);
				}
				throw new InvalidOperationException(errorMessage.ToString());
			}
		}

		/// <summary>
		/// Adds the specified key and value to the lookup.
		/// </summary>
		/// <param name="key2Value">The value of the element to add.</param>
		/// <param name="key1Value">The key of the element to add.</param>
		public void AddKey2(TKey2 key2Value, TKey1 key1Value)
		{
			// Only the argument order differs; the same uniqueness rule for both columns applies.
			this.AddKey1(key1Value, key2Value);
		}

		/// <summary>
		/// Adds the specified key-value pair to the lookup.
		/// </summary>
		/// <param name="item">The <c>KeyValuePair</c> structure representing the key and value to add to the lookup.</param>
		public void AddKey1(KeyValuePair<TKey1, TKey2> item)
		{
			this.AddKey1(item.Key, item.Value);
		}

		/// <summary>
		/// Adds the specified key-value pair to the lookup.
		/// </summary>
		/// <param name="item">The <c>KeyValuePair</c> structure representing the key and value to add to the lookup.</param>
		public void AddKey2(KeyValuePair<TKey2, TKey1> item)
		{
			this.AddKey1(item.Value, item.Key);
		}

		/// <summary>
		/// Determines whether the lookup contains the specified key.
		/// </summary>
		/// <param name="key">The key to locate in the lookup.</param>
		public bool ContainsKey1(TKey1 key)
		{
			return key1ToKey2.ContainsKey(key);
		}

		/// <summary>
		/// Determines whether the lookup contains the specified value.
		/// </summary>
		/// <param name="key2Value">The value to locate in the lookup.</param>
		public bool ContainsKey2(TKey2 key2Value)
		{
			return key2ToKey1.ContainsKey(key2Value);
		}

		/// <summary>
		/// Removes the specified key from the lookup.
		/// </summary>
		/// <param name="key">The key of the key-value pair to remove.</param>
		public bool RemoveKey1(TKey1 key)
		{
			bool itemRemoved = false;
			TKey2 value;

			if (key1ToKey2.TryGetValue(key, out value))
			{
				// The pair is removed from both dictionaries so the two stay in step; a missing
				// key returns false and changes nothing.
				key1ToKey2.Remove(key);
				key2ToKey1.Remove(value);
				itemRemoved = true;
			}
			return itemRemoved;
		}

		/// <summary>
		/// Removes the specified value from the lookup.
		/// </summary>
		/// <param name="key">The value of the key-value pair to remove.</param>
		public bool RemoveKey2(TKey2 key)
		{
			bool itemRemoved = false;
			TKey1 otherKey;

			if (key2ToKey1.TryGetValue(key, out otherKey))
			{
				key1ToKey2.Remove(otherKey);
				key2ToKey1.Remove(key);
				itemRemoved = true;
			}
			return itemRemoved;
		}
		
		/// <summary>
		/// Determines whether the specified key-value pair is removed.
		/// </summary>
		/// <param name="item">The <c>KeyValuePair</c> structure representing the key and value pair to remove from the lookup.</param>
		public bool RemoveKey1(KeyValuePair<TKey1, TKey2> item)
		{
			// Removes only when the given pair is matched by the ContainsKey1 call; otherwise
			// returns false.
			return this.ContainsKey1(item) && this.RemoveKey1(item.Key);
		}

		/// <summary>
		/// Determines whether the specified key-value pair is removed.
		/// </summary>
		/// <param name="item">The <c>KeyValuePair</c> structure representing the key and value pair to remove from the lookup.</param>
		public bool RemoveKey2(KeyValuePair<TKey2, TKey1> item)
		{
			return this.ContainsKey2(item) && this.RemoveKey2(item.Key);
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key whose value to look up.</param>
		/// <param name="value">When this method returns, contains the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
		public bool TryGetValueKey1(TKey1 key, out TKey2 value)
		{
			return key1ToKey2.TryGetValue(key, out value);
		}
		
		/// <summary>
		/// Gets the key associated with the specified value.
		/// </summary>
		/// <param name="key">The value whose key to look up.</param>
		/// <param name="value">When this method returns, contains the key associated with the specified value, if the value is found; otherwise, the default value for the type of the key parameter. This parameter is passed uninitialized.</param>
		public bool TryGetValueKey2(TKey2 key, out TKey1 value)
		{
			return key2ToKey1.TryGetValue(key, out value);
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key whose value to look up.</param>
		/// <exception cref="KeyNotFoundException">The specified key is not in the lookup collection.</exception>
		public TKey2 GetValueKey1(TKey1 key)
		{
			// Throws KeyNotFoundException for a missing key, unlike TryGetValueKey1.
			return key1ToKey2[key];
		}

		/// <summary>
		/// Gets the key associated with the specified value.
		/// </summary>
		/// <param name="key">The key whose value to look up.</param>
		/// <exception cref="KeyNotFoundException">The specified value is not in the lookup collection.</exception>
		public TKey1 GetValueKey2(TKey2 key)
		{
			return key2ToKey1[key];
		}
		
		/// <summary>
		/// Clears the lookup.
		/// </summary>
		public void Clear()
		{
			key1ToKey2.Clear();
			key2ToKey1.Clear();
		}

		#endregion

		#region Methods–IEnumerable<KeyValuePair<TKey1,TKey2>> Members

		/// <summary>
		/// Returns an enumerator that iterates through the <c>Lookup</c>.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey1, TKey2>> GetEnumerator()
		{
			// Enumerates in the order of the first-column dictionary.
			return key1ToKey2.GetEnumerator();
		}

		#endregion

		#region Methods‐IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return key1ToKey2.GetEnumerator();
		}

		#endregion
	}
}
