using System;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Represents a data point with a time stamp, a volume value, and values encapsulated in an array.
	/// </summary>
	public class DataPoint : IDataPoint, ICloneable
	{
		#region Fields

		private DateTime timeStamp;

		/// <summary>
		/// Holds the generic values of this data point.
		/// </summary>
		protected double[] values;

		/// <summary>
		/// Holds the volume value of this data point.
		/// </summary>
		protected ulong volume;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the DataPoint class.
		/// </summary>
		/// <param name="valuesCount">The number of values of this data point.</param>
		public DataPoint(int valuesCount)
		{
			// Every slot starts as NaN, so a value never set stays NaN rather than reading as
			// zero.
			values = new double[valuesCount];
			
			for (int i = 0; i < valuesCount; i++)
			{
				values[i] = double.NaN;
			}
		}

		/// <summary>
		/// Creates a new instance of the DataPoint class.
		/// </summary>
		/// <param name="timeStamp">The time stamp of this data point.</param>
		/// <param name="values">The values of this data point.</param>
		/// <param name="volume">The volume value of this data point.</param>
		public DataPoint(DateTime timeStamp, double[] values, ulong volume)
		{
			this.timeStamp = timeStamp;
			// The array is copied, so later changes to the caller's array do not reach this point.
			this.values = (double[])values.Clone();
			this.volume = volume;
		}

		/// <summary>
		/// Creates a new instance of the DataPoint class.
		/// </summary>
		/// <param name="dataPoint">The data point to clone.</param>
		public DataPoint(IDataPoint dataPoint) : this(dataPoint.Count)
		{
			timeStamp = dataPoint.TimeStamp;
			
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = dataPoint[i];
			}
			
			volume = dataPoint.Volume;
		}

		#endregion

		#region Properties – IDataPoint Members

		/// <summary>
		/// Gets or sets the time stamp of this data point.
		/// </summary>
		public virtual DateTime TimeStamp
		{
			get
			{
				return timeStamp;
			}
			internal set
			{
				timeStamp = value;
			}
		}

		/// <summary>
		/// Gets an array containing the values of this data point.
		/// </summary>
		public double[] Values
		{
			get
			{
				// Returns the live array, not a copy; writing into it changes this data point.
				return values;
			}
		}

		/// <summary>
		/// Gets the number of values of this data point.
		/// </summary>
		public int Count
		{
			get
			{
				return values.Length;
			}
		}

		/// <summary>
		/// Gets the volume value of this data point.
		/// </summary>
		public ulong Volume
		{
			get
			{
				return volume;
			}
		}

		#endregion

		#region Indexer

		/// <summary>
		/// Gets the value at the specified index.
		/// </summary>
		/// <param name="index">The index of the value to retrieve.</param>
		/// <remarks>The volume value can be retrieved by setting <c>index</c> to <c>-1</c>.</remarks>
		public double this[int index]
		{
			get
			{
				// Index -1 is reserved for the volume, which is widened from ulong to double.
				if (index == -1)
				{
					return volume;
				}
				else return values[index];
			}
		}
		#endregion
		
		/// <summary>
		/// Returns a copy with the same values and volume but the given time stamp.
		/// </summary>
		public IDataPoint Clone(DateTime timeStamp)
		{
			return new DataPoint(timeStamp, (double[])values.Clone(), volume);
		}

		#region Methods – ICloneable Members

		/// <summary>
		/// Returns a clone of this data point.
		/// </summary>
		/// <returns>The cloned data point.</returns>
		public DataPoint Clone()
		{
			return new DataPoint(timeStamp, (double[])values.Clone(), volume);
		}

		#endregion

		#region Methods – ICloneable Implementations

		/// <summary>
		/// The untyped ICloneable.Clone forwards to the typed Clone, so both give the same copy.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		
		#endregion
	}
}
