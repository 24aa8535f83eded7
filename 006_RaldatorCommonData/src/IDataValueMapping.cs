using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines a data value mapping.
	/// </summary>
	public interface IDataValueMapping : IEnumerable<KeyValuePair<DataValue, int>>
	{
		#region Indexers

		/// <summary>
		/// Gets the specified index of the specified DataValue type.
		/// </summary>
		int this[DataValue dataValue]
		{
			// Gives the position of a data value kind in the data point values array; the int
			// indexer below is the reverse lookup.
			get;
		}

		/// <summary>
		/// Gets the specified Datavalue type of the specified index.
		/// </summary>
		DataValue this[int index]
		{
			// Takes a position in the values array and returns the data value kind stored there.
			get;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of mapped data values.
		/// </summary>
		int Count
		{
			get;
		}

		/// <summary>
		/// Gets the number of mapped data values without the volume point.
		/// </summary>
		int CountWithoutVolume
		{
			// Equals Count when VolumeIndex is -1, otherwise one less, e.g. five mapped values
			// including volume give 4.
			get;
		}

		/// <summary>
		/// Gets the index of the volume point in the data point values array, and <b>-1</b> if no volume point exists.
		/// </summary>
		int VolumeIndex
		{
			// Check for -1 before using this as an array index.
			get;
		}

		/// <summary>
		/// Gets dictionary keys (DataValues).
		/// </summary>
		Dictionary<DataValue, int>.KeyCollection DataValues
		{
			// This is the dictionary's key collection, so enumerating it while Add, Remove or
			// Clear runs throws InvalidOperationException.
			get;
		}

		#endregion

		#region Events

		/// <summary>
		/// Notifies listeners when the mapping of a data value has been added.
		/// </summary>
		event EventHandler<DataValueMappingEventArgs> Added;

		/// <summary>
		/// Notifies listeners when the mapping of a data value has been removed.
		/// </summary>
		event EventHandler<DataValueMappingEventArgs> Removed;

		#endregion

		#region Methods

		/// <summary>
		/// Adds a data value and returns the index where the new value was inserted.
		/// </summary>
		int Add(DataValue dataValue);

		/// <summary>
		/// Adds all specified data values.
		/// </summary>
		void Add(params DataValue[] dataValues);

		/// <summary>
		/// Removes a data value from the mapping.
		/// </summary>
		bool Remove(DataValue dataValue);

		/// <summary>
		/// Clears all data value mappings.
		/// </summary>
		void Clear();

		/// <summary>
		/// Returns true if the specified data value exists.
		/// </summary>
		bool Contains(DataValue dataValue);

		/// <summary>
		/// Returns true if all specified data values exist.
		/// </summary>
		bool Contains(DataValue[] dataValues);

		/// <summary>
		/// Returns true if an index is mapped by this mapping.
		/// </summary>
		bool Contains(int index);

		/// <summary>
		/// Gets the index of the specified data value type.
		/// </summary>
		/// <returns><b>True</b> if this data value exists otherwise <b>False</b>.</returns>
		bool TryGetValue(DataValue dataValue, out int index);

		#endregion
	}
}
