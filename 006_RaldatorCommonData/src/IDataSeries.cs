using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Represents a x-y coordinate system with dependant values.
	/// </summary>
	public interface IDataSeries : IList<IDataPoint>, IUpdatable, IDisposable
	{
		/// <summary>
		/// Gets an object that can be used to synchronize access to the <see cref="IDataSeries"/>.
		/// </summary>
		/// <returns>An object that can be used to synchronize access to the <see cref="IDataSeries"/>.</returns>
		object SyncRoot
		{
			get;
		}

		/// <summary>
		/// Gets the inner mapping of the internal <see cref="DataPoint.Values">value array</see> indices to <see cref="DataValue">data value</see> types.
		/// </summary>
		IDataValueMapping InnerValueMapping
		{
			get;
		}
		
		/// <summary>
		/// Returns a value indicating whether the resource has been <see cref="IDisposable.Dispose">disposed of</see>.
		/// </summary>
		/// <returns>true if the resource has been disposed of; otherwise, false.</returns>
		bool IsDisposed
		{
			get;
		}
		
		bool DisambiguateTimeStamps
		{
			get;
			set;
		}
		
		/// <summary>
		/// A null MaxCount means no limit. Adding beyond a set limit is what
		/// DataSeriesMaxCountExceededException describes.
		/// </summary>
		int? MaxCount
		{
			get;
			set;
		}

		bool IsMaxCountLimitReached
		{
			get;
		}

		IDataSeriesModifiers Modifiers
		{
			get;
		}

		DataSeriesBaseType DataSeriesBaseType
		{
			get;
		}

		ICategoryValues CategoryValues
		{
			get;
		}
		#region Events
		
		/// <summary>
		/// Occurs before a <see cref="IDataSeries"/> is disposed.
		/// </summary>
		event EventHandler Disposing;
		
		/// <summary>
		/// Occurs when a <see cref="IDataSeries"/> is disposed.
		/// </summary>
		event EventHandler Disposed;

		/// <summary>
		/// Occurs when the series is changed.
		/// </summary>
		event EventHandler<DataChangedEventArgs<DataSeriesAction>> Changed;
		#endregion

		#region Indexers

		/// <summary>
		/// Gets the <see cref="IDataPoint"/> at a the specified time stamp in the original series in the specified access mode.
		/// </summary>
		IDataPoint this[DateTime timeStamp, DataSeriesAccessMode mode]
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="IDataPoint"/> at a the specified index in the original series in the specified access mode.
		/// </summary>
		IDataPoint this[int index, DataSeriesAccessMode mode]
		{
			get;
		}

		/// <summary>
		/// Gets the <see cref="IDataPoint"/> associated with the specified category value in the original series in the specified access mode.
		/// </summary>
		/// <param name="categoryKey">The category value of the <see cref="IDataPoint"/> to get.</param>
		/// <param name="mode">The access mode of the returned <see cref="IDataSeries"/>.</param>
		/// <exception cref="ArgumentNullException"><c>categoryKey</c> is null.</exception>
		/// <exception cref="InvalidOperationException">The <c>IDataSeries</c> is not typed as a category values type.</exception>
		IDataPoint this[string categoryKey, DataSeriesAccessMode mode]
		{
			get;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Types the series.
		/// </summary>
		/// <param name="type">The type.</param>
		void TypeSeries(DataSeriesBaseType type);

		/// <summary>
		/// Types the series as a category values type series.
		/// </summary>
		void TypeSeries(DataSeriesBaseType dataSeriesType, Dictionary<string, DateTime> categoryValues);

		/// <summary>
		/// Updates the specified data point if its time stamp exists or adds it in ascending time stamp order if the time stamp does not yet exist.
		/// </summary>
		/// <param name="dataPoint">The data point to be added or updated.</param>
		void Update(IDataPoint dataPoint);
		
		IDataPoint CreateDataPoint(int valuesCount);
		
		IDataPoint CreateDataPoint(DateTime timeStamp, double[] values, ulong volume);

		/// <summary>
		/// Returns the data point that was added.
		/// </summary>
		IDataPoint Add(DateTime timeStamp, double[] values, ulong volume);

		/// <summary>
		/// The data values narrow which changes this handler subscribes to.
		/// </summary>
		void SubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues);
		
		void UnsubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues);

		/// <summary>
		/// Performs a binary search on the series for the given <see cref="DateTime">time stamp</see> value to find the appropriate match type.
		/// </summary>
		/// <returns>The index of the matching data point.</returns>
		int Find(DateTime timeStamp, TimeStampMatchType matchType, out bool exactMatch);
		
		/// <summary>
		/// Performs a binary search on the series for the given <see cref="DateTime">time stamp</see> value to find the appropriate match type.
		/// </summary>
		/// <returns>The index of the matching data point.</returns>
		int Find(DateTime timeStamp, TimeStampMatchType matchType);
		#endregion
	}
}
