using System;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Represents a data point with a time stamp, a volume value, and values encapsulated in an array.
	/// </summary>
	public interface IDataPoint
	{
		/// <summary>
		/// Returns the value located at specified index.
		/// </summary>
		/// <param name="index">The index of the value to retrieve.</param>
		/// <returns>The value or NaN if out of range.</returns>
		/// <remarks>The volume value can be retrieved by setting <c>index</c> to <c>-1</c>.</remarks>
		double this[int index]
		{
			// By the remark, index -1 returns the volume.
			get;
		}

		/// <summary>
		/// Gets the time stamp of this data point.
		/// </summary>
		/// <value>The time stamp.</value>
		DateTime TimeStamp
		{
			get;
		}

		/// <summary>
		/// Gets the number of values of this data point.
		/// </summary>
		/// <value>The count.</value>
		int Count
		{
			get;
		}

		/// <summary>
		/// Gets an array containing the values of this data point.
		/// </summary>
		/// <value>The values.</value>
		double[] Values
		{
			get;
		}

		/// <summary>
		/// Gets the volume value of this data point.
		/// </summary>
		/// <value>The volume.</value>
		ulong Volume
		{
			get;
		}

		/// <summary>
		/// Creates a copy carrying the given time stamp instead of its own.
		/// </summary>
		IDataPoint Clone(DateTime timeStamp);
	}
}
