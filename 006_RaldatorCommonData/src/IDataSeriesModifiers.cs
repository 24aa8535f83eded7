using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines a collection of data series modifiers.
	/// </summary>
	public interface IDataSeriesModifiers : IEnumerable<IDataSeriesModifier>, IDisposable
	{
		#region Properties

		/// <summary>
		/// Gets the data series these modifiers are applied to.
		/// </summary>
		IDataSeries DataSeries
		{
			// The series these modifiers belong to; Remove ignores modifiers that are not attached
			// to this series.
			get;
		}

		/// <summary>
		/// Gets the number of modifiers on the data series.
		/// </summary>
		int Count
		{
			// Valid positions for the indexer and Insert run from 0 to Count - 1, with Insert also
			// accepting Count.
			get;
		}

		#endregion

		#region Events

		/// <summary>
		/// Notifies listeners when one the modifiers changed.
		/// </summary>
		event EventHandler Changed;

		/// <summary>
		/// Notifies listeners when the settings of a modifier changed.
		/// </summary>
		event EventHandler ModifierChanged;

		#endregion

		#region Indexers

		/// <summary>
		/// Gets the modifier at the specified index.
		/// </summary>
		IDataSeriesModifier this[int index]
		{
			// Modifiers are held by position, so Insert and Remove shift the index of every later
			// modifier.
			get;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Insert a new modifier to the data series.
		/// </summary>
		void Insert(int index, IDataSeriesModifier modifier);

		/// <summary>
		/// Adds a new modifier to the data series.
		/// </summary>
		void Add(IDataSeriesModifier modifier);

		/// <summary>
		/// Removes a modifier from the data series (has no effect if modifier is null, or not attached to this data series).
		/// </summary>
		void Remove(IDataSeriesModifier modifier);

		/// <summary>
		/// Converts a value to the modified value. 
		/// </summary>
		double GetModifiedValue(double value, DateTime timeStamp);

		/// <summary>
		/// Converts a value to the modified value. 
		/// </summary>
		double GetModifiedValue(double value, DateTime timeStamp, DataSeriesDisplayModificationMode mode);

		/// <summary>
		/// Converts a modified value to the unmodified value.
		/// </summary>
		double GetOriginalValue(double value, DateTime timeStamp);

		/// <summary>
		/// Converts a data point to the modified value.
		/// </summary>
		IDataPoint GetDataPoint(IDataPoint dataPoint);

		/// <summary>
		/// Gets the modified data point for the specified index.
		/// </summary>
		IDataPoint GetDataPoint(int index);

		#endregion
	}
}
