using System;
using Raldator.Common.Data;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines a general modifier for a data series.
	/// </summary>
	public interface IDataSeriesModifier : IDisposable
	{
		#region Events

		/// <summary>
		/// Notifies listeners when the settings of the modifier were changed.
		/// </summary>
		event EventHandler Changed;

		#endregion

		#region Methods

		/// <summary>
		/// Converts a value to the modified value. 
		/// </summary>
		double GetModifiedValue(double originalValue, DateTime timeStamp);

		/// <summary>
		/// Converts a value to the modified value. 
		/// </summary>
		double GetModifiedValue(double originalValue, DateTime timeStamp, DataSeriesDisplayModificationMode mode);

		/// <summary>
		/// Converts a modified value back to the original value.
		/// </summary>
		double GetOriginalValue(double modifiedValue, DateTime timeStamp);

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
