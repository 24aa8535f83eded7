using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Provides data for an <see cref="IDataValueMapping.Changed"/> event.
	/// </summary>
	public class DataValueMappingEventArgs : EventArgs
	{
		private KeyValuePair<DataValue, int>[] dataValueIndices;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataValueMappingEventArgs"/> class with the specified data values and their affected indices.
		/// </summary>
		/// <param name="dataValueIndices">The data values which were altered by the operation, mapped to their indices in the data series.</param>
		public DataValueMappingEventArgs(Dictionary<DataValue, int> dataValueIndices)
		{
			// Takes a snapshot of the dictionary's pairs, so later changes to the dictionary do
			// not alter these event args.
			this.dataValueIndices = new KeyValuePair<DataValue, int>[dataValueIndices.Count];

			int i = 0;
			foreach (KeyValuePair<DataValue, int> pair in dataValueIndices)
			{
				this.dataValueIndices[i++] = pair;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataValueMappingEventArgs"/> class with the specified data value and the affected index.
		/// </summary>
		/// <param name="dataValue">The data value which was altered by the operation.</param>
		/// <param name="index">The index of the data value in the data series.</param>
		public DataValueMappingEventArgs(DataValue dataValue, int index)
		{
			// A single change is stored as a one-element array, so handlers always read
			// DataValueIndices the same way.
			dataValueIndices = new KeyValuePair<DataValue, int>[1] { new KeyValuePair<DataValue, int>(dataValue, index) };
		}

		/// <summary>
		/// Gets the data value which was altered by the operation.
		/// </summary>
		public KeyValuePair<DataValue, int>[] DataValueIndices
		{
			get
			{
				return dataValueIndices;
			}
		}
	}
}
