/*
 * Gives each data value a position in order of first addition, with a list from position to value
 * and a dictionary from value to position that always agree. Removing a value shifts later
 * positions down and rebuilds the dictionary. Added and Removed report each change together with
 * the position involved.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Maps each kind of data value of a series to its position in the data points' values array.
	/// Volume is kept beside the values (index -1 of a data point) and counts as a mapped value.
	/// </summary>
	public class DataValueMapping : IDataValueMapping
	{
		private readonly Dictionary<DataValue, int> indices = new Dictionary<DataValue, int>();
		private readonly List<DataValue> dataValues = new List<DataValue>();

		public event EventHandler<DataValueMappingEventArgs> Added;
		public event EventHandler<DataValueMappingEventArgs> Removed;

		public int this[DataValue dataValue]
		{
			get { return indices[dataValue]; }
		}

		public DataValue this[int index]
		{
			get { return dataValues[index]; }
		}

		public int Count
		{
			get { return dataValues.Count; }
		}

		public int CountWithoutVolume
		{
			get { return VolumeIndex == -1 ? Count : Count - 1; }
		}

		public int VolumeIndex
		{
			get { return dataValues.IndexOf(DataValue.Volume); }
		}

		/// <summary>
		/// Dictionary keys come back in no guaranteed position order; use the int indexer to walk
		/// the values by position.
		/// </summary>
		public Dictionary<DataValue, int>.KeyCollection DataValues
		{
			get { return indices.Keys; }
		}

		public int Add(DataValue dataValue)
		{
			int index;
			// Adding a value that is already mapped returns its current position and raises no
			// event.
			if (!indices.TryGetValue(dataValue, out index))
			{
				index = dataValues.Count;
				dataValues.Add(dataValue);
				indices.Add(dataValue, index);
				if (Added != null)
					Added(this, new DataValueMappingEventArgs(dataValue, index));
			}
			return index;
		}

		public void Add(params DataValue[] dataValues)
		{
			foreach (DataValue dataValue in dataValues)
				Add(dataValue);
		}

		public bool Remove(DataValue dataValue)
		{
			int index;
			if (!indices.TryGetValue(dataValue, out index))
				return false;
			// Later values move down one place. Example: removing High from Open, High, Volume
			// leaves Open at 0 and Volume at 1, and the Removed event reports High at 1.
			dataValues.RemoveAt(index);
			indices.Clear();
			for (int i = 0; i < dataValues.Count; i++)
				indices.Add(dataValues[i], i);
			if (Removed != null)
				Removed(this, new DataValueMappingEventArgs(dataValue, index));
			return true;
		}

		public void Clear()
		{
			// The mapping is copied first so the Removed event can report what was cleared.
			// Clearing an empty mapping raises nothing.
			Dictionary<DataValue, int> removed = new Dictionary<DataValue, int>(indices);
			dataValues.Clear();
			indices.Clear();
			if (Removed != null && removed.Count > 0)
				Removed(this, new DataValueMappingEventArgs(removed));
		}

		public bool Contains(DataValue dataValue)
		{
			return indices.ContainsKey(dataValue);
		}

		public bool Contains(DataValue[] dataValues)
		{
			// An empty array counts as contained.
			foreach (DataValue dataValue in dataValues)
				if (!indices.ContainsKey(dataValue))
					return false;
			return true;
		}

		public bool Contains(int index)
		{
			return index >= 0 && index < dataValues.Count;
		}

		public bool TryGetValue(DataValue dataValue, out int index)
		{
			return indices.TryGetValue(dataValue, out index);
		}

		public IEnumerator<KeyValuePair<DataValue, int>> GetEnumerator()
		{
			return indices.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
