/*
 * Keeps data points sorted by time stamp, finds them by binary search and reports every change as
 * a DataSeriesAction. Mutating methods run under syncRoot and pass their action to OnChanged.
 * OnChanged raises the action at once or, while BeginUpdate calls are open, queues it until the
 * outermost EndUpdate raises all queued actions in one event. Plain Changed subscribers hear every
 * event, while handlers registered with SubscribeChanged hear only events that touch their data
 * values. When typed as category values, the series maps category keys to time stamps and so to
 * points.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// A series of data points kept in time-stamp order. Each change raises Changed with its
	/// actions; between BeginUpdate and EndUpdate the actions are collected and raised once.
	/// </summary>
	public class DataSeries : IDataSeries
	{
		private readonly List<IDataPoint> dataPoints = new List<IDataPoint>();
		private readonly object syncRoot = new object();
		private readonly DataValueMapping innerValueMapping = new DataValueMapping();
		private readonly List<DataSeriesAction> pendingActions = new List<DataSeriesAction>();
		/// <summary>
		/// Filtered listeners keyed by handler, each with the data values it wants to hear about.
		/// This dictionary is locked on its own, not on syncRoot.
		/// </summary>
		private readonly Dictionary<EventHandler<DataChangedEventArgs<DataSeriesAction>>, DataValue[]> filteredHandlers =
			new Dictionary<EventHandler<DataChangedEventArgs<DataSeriesAction>>, DataValue[]>();
		private DataSeriesModifiers modifiers;
		private DataSeriesBaseType dataSeriesBaseType = DataSeriesBaseType.TimeSeries;
		private CategoryValues categoryValues;
		private int updateCount;
		private bool isDisposed;
		private int? maxCount;

		public DataSeries()
		{
			modifiers = new DataSeriesModifiers(this);
		}

		#region Properties

		public object SyncRoot { get { return syncRoot; } }

		public IDataValueMapping InnerValueMapping { get { return innerValueMapping; } }

		public bool IsDisposed { get { return isDisposed; } }

		/// <summary>When set, a point added at a time stamp that is already taken moves one tick later.</summary>
		public bool DisambiguateTimeStamps { get; set; }

		public int? MaxCount
		{
			get { return maxCount; }
			set { maxCount = value; }
		}

		public bool IsMaxCountLimitReached
		{
			// A null MaxCount means no limit. Add refuses a point once the count has reached the
			// limit, so a limit of 3 allows exactly 3 points.
			get { return maxCount.HasValue && dataPoints.Count >= maxCount.Value; }
		}

		public IDataSeriesModifiers Modifiers { get { return modifiers; } }

		public DataSeriesBaseType DataSeriesBaseType { get { return dataSeriesBaseType; } }

		public ICategoryValues CategoryValues { get { return categoryValues; } }

		public bool IsUpdating { get { return updateCount > 0; } }

		public int Count { get { return dataPoints.Count; } }

		public bool IsReadOnly { get { return false; } }

		#endregion

		#region Events

		public event EventHandler Disposing;
		public event EventHandler Disposed;
		public event EventHandler<DataChangedEventArgs<DataSeriesAction>> Changed;

		#endregion

		#region Indexers

		public IDataPoint this[int index]
		{
			get { return dataPoints[index]; }
			set
			{
				dataPoints[index] = value;
				OnChanged(new DataSeriesAction(DataActionType.Update, index, value));
			}
		}

		public IDataPoint this[int index, DataSeriesAccessMode mode]
		{
			get
			{
				IDataPoint dataPoint = dataPoints[index];
				// With Modified access and at least one modifier, the point comes back through the
				// modifiers; otherwise the stored point is returned as is.
				return mode == DataSeriesAccessMode.Modified && modifiers.Count > 0 ? modifiers.GetDataPoint(dataPoint) : dataPoint;
			}
		}

		public IDataPoint this[DateTime timeStamp, DataSeriesAccessMode mode]
		{
			get
			{
				int index = Find(timeStamp, TimeStampMatchType.Exact);
				return index < 0 ? null : this[index, mode];
			}
		}

		public IDataPoint this[string categoryKey, DataSeriesAccessMode mode]
		{
			get
			{
				if (dataSeriesBaseType != DataSeriesBaseType.CategoryValues)
					throw new InvalidOperationException("The data series is not typed as a category values type.");
				DateTime timeStamp;
				// Goes from category key to time stamp, then to the point at exactly that stamp.
				// An unknown key gives null rather than an exception.
				return categoryValues.TryGetValue(categoryKey, out timeStamp) ? this[timeStamp, mode] : null;
			}
		}

		#endregion

		#region Methods

		public void TypeSeries(DataSeriesBaseType type)
		{
			TypeSeries(type, null);
		}

		public void TypeSeries(DataSeriesBaseType dataSeriesType, Dictionary<string, DateTime> categoryValues)
		{
			dataSeriesBaseType = dataSeriesType;
			// Any type other than CategoryValues drops the lookup, so CategoryValues then returns
			// null. Retyping as category values starts a new lookup and loses the old keys.
			this.categoryValues = dataSeriesType == DataSeriesBaseType.CategoryValues
				? (categoryValues == null ? new CategoryValues() : new CategoryValues(categoryValues))
				: null;
		}

		public IDataPoint CreateDataPoint(int valuesCount)
		{
			return new DataPoint(valuesCount);
		}

		public IDataPoint CreateDataPoint(DateTime timeStamp, double[] values, ulong volume)
		{
			return new DataPoint(timeStamp, values, volume);
		}

		public IDataPoint Add(DateTime timeStamp, double[] values, ulong volume)
		{
			IDataPoint dataPoint = CreateDataPoint(timeStamp, values, volume);
			Add(dataPoint);
			return dataPoint;
		}

		/// <summary>Inserts the point after every point with the same or an earlier time stamp.</summary>
		public void Add(IDataPoint item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			lock (syncRoot)
			{
				if (IsMaxCountLimitReached)
					throw new DataSeriesMaxCountExceededException("The data series holds its maximum of " + maxCount.Value + " data points.");
				bool exactMatch;
				// Find may return -1 when no point fits; the loop below then starts checking from
				// the first point.
				int index = Find(item.TimeStamp, TimeStampMatchType.ExactOrEarlier, out exactMatch);
				if (exactMatch && DisambiguateTimeStamps)
				{
					// The shifted stamp goes on a new DataPoint built from item, not on the
					// caller's item. If that stamp is taken too, the loop below places the point
					// after it.
					DataPoint moved = new DataPoint(item);
					moved.TimeStamp = dataPoints[index].TimeStamp.AddTicks(1);
					item = moved;
				}
				// Example: stamps 10, 20, 20, 30 and a new 20 without disambiguation. Whichever of
				// indices 0 and 1 Find returns, the loop moves to 2 and the point is inserted at
				// 3.
				while (index + 1 < dataPoints.Count && dataPoints[index + 1].TimeStamp <= item.TimeStamp)
					index++;
				dataPoints.Insert(index + 1, item);
				OnChanged(new DataSeriesAction(DataActionType.Insert, index + 1, item));
			}
		}

		public void Insert(int index, IDataPoint item)
		{
			lock (syncRoot)
			{
				// Inserts at the given index as is. Keeping the time-stamp order, which Find
				// depends on, and keeping within MaxCount are up to the caller.
				dataPoints.Insert(index, item);
				OnChanged(new DataSeriesAction(DataActionType.Insert, index, item));
			}
		}

		/// <summary>Replaces the point with the same time stamp, or adds it when there is none.</summary>
		public void Update(IDataPoint dataPoint)
		{
			lock (syncRoot)
			{
				// The same thread may take a lock again, so Add can lock syncRoot while it is held
				// here.
				int index = Find(dataPoint.TimeStamp, TimeStampMatchType.Exact);
				if (index < 0)
					Add(dataPoint);
				else
					this[index] = dataPoint;
			}
		}

		public bool Remove(IDataPoint item)
		{
			lock (syncRoot)
			{
				int index = dataPoints.IndexOf(item);
				if (index < 0)
					return false;
				RemoveAt(index);
				return true;
			}
		}

		public void RemoveAt(int index)
		{
			lock (syncRoot)
			{
				IDataPoint dataPoint = dataPoints[index];
				dataPoints.RemoveAt(index);
				OnChanged(new DataSeriesAction(DataActionType.Remove, index, dataPoint));
			}
		}

		public void Clear()
		{
			lock (syncRoot)
			{
				dataPoints.Clear();
				// Clear reports a single action with index -1 and no point, rather than one action
				// per removed point.
				OnChanged(new DataSeriesAction(DataActionType.Clear, -1, null));
			}
		}

		public bool Contains(IDataPoint item) { return dataPoints.Contains(item); }

		public int IndexOf(IDataPoint item) { return dataPoints.IndexOf(item); }

		public void CopyTo(IDataPoint[] array, int arrayIndex) { dataPoints.CopyTo(array, arrayIndex); }

		public IEnumerator<IDataPoint> GetEnumerator() { return dataPoints.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public int Find(DateTime timeStamp, TimeStampMatchType matchType)
		{
			bool exactMatch;
			return Find(timeStamp, matchType, out exactMatch);
		}

		/// <summary>
		/// Index of the point at the time stamp (Exact), of the last point before it (Earlier) or of
		/// the first point after it (Later), as the match type's flags allow; -1 when none fits.
		/// Default means Exact.
		/// </summary>
		public int Find(DateTime timeStamp, TimeStampMatchType matchType, out bool exactMatch)
		{
			// On a miss the loop ends with high just before and low just after the stamp's place.
			// Example: with stamps 10, 20, 30 and stamp 25, middle 1 sets low to 2 and middle 2
			// sets high to 1, so Earlier gives 1 and Later gives 2.
			int low = 0, high = dataPoints.Count - 1, exact = -1;
			while (low <= high)
			{
				int middle = (low + high) / 2;
				int compare = dataPoints[middle].TimeStamp.CompareTo(timeStamp);
				if (compare == 0)
				{
					exact = middle;
					break;
				}
				if (compare < 0)
					low = middle + 1;
				else
					high = middle - 1;
			}
			int flags = matchType == TimeStampMatchType.Default ? (int)TimeStampMatchType.Exact : (int)matchType;
			exactMatch = exact >= 0 && (flags & (int)TimeStampMatchType.Exact) != 0;
			if (exactMatch)
				return exact;
			// An exact hit the flags do not accept is stepped over on both sides. Example: stamps
			// 10, 20, 30 and stamp 20 with Earlier alone give high 0, so 0 is returned.
			if (exact >= 0)
			{
				low = exact + 1;
				high = exact - 1;
			}
			// Here high is the last point before the time stamp and low the first one after it.
			if ((flags & (int)TimeStampMatchType.Earlier) != 0 && high >= 0)
				return high;
			if ((flags & (int)TimeStampMatchType.Later) != 0 && low < dataPoints.Count)
				return low;
			return -1;
		}

		public void SubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues)
		{
			lock (filteredHandlers)
				filteredHandlers[handler] = dataValues;
		}

		public void UnsubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues)
		{
			lock (filteredHandlers)
				filteredHandlers.Remove(handler);
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			// An EndUpdate without a matching BeginUpdate is ignored.
			if (updateCount == 0)
				return;
			if (--updateCount == 0 && pendingActions.Count > 0)
			{
				// The actions are copied before the queue is cleared. Example: BeginUpdate twice,
				// three adds, then EndUpdate twice; the first EndUpdate does nothing and the
				// second raises one event with three actions.
				List<DataSeriesAction> actions = new List<DataSeriesAction>(pendingActions);
				pendingActions.Clear();
				RaiseChanged(new DataChangedEventArgs<DataSeriesAction>(actions));
			}
		}

		private void OnChanged(DataSeriesAction action)
		{
			if (IsUpdating)
				pendingActions.Add(action);
			else
				RaiseChanged(new DataChangedEventArgs<DataSeriesAction>(action));
		}

		/// <summary>
		/// Handlers subscribed for certain data values hear only of actions that name one of them
		/// or name none.
		/// </summary>
		private void RaiseChanged(DataChangedEventArgs<DataSeriesAction> e)
		{
			if (Changed != null)
				Changed(this, e);
			List<KeyValuePair<EventHandler<DataChangedEventArgs<DataSeriesAction>>, DataValue[]>> handlers;
			// Filtered handlers are copied under the lock, so a handler can subscribe or
			// unsubscribe while the event is being raised.
			lock (filteredHandlers)
				handlers = new List<KeyValuePair<EventHandler<DataChangedEventArgs<DataSeriesAction>>, DataValue[]>>(filteredHandlers);
			foreach (KeyValuePair<EventHandler<DataChangedEventArgs<DataSeriesAction>>, DataValue[]> handler in handlers)
			{
				// A handler with no filter hears every event. Otherwise it hears an event when
				// some action names no data values or names one in its filter.
				if (handler.Value == null || handler.Value.Length == 0 || e.Actions.Exists(a => a.DataValues == null || a.DataValues.Exists(v => Array.IndexOf(handler.Value, v) >= 0)))
					handler.Key(this, e);
			}
		}

		public void Dispose()
		{
			// A second Dispose does nothing. Disposing is raised before the modifiers are disposed
			// and the points cleared, and Disposed is raised after.
			if (isDisposed)
				return;
			if (Disposing != null)
				Disposing(this, EventArgs.Empty);
			modifiers.Dispose();
			dataPoints.Clear();
			isDisposed = true;
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		#endregion
	}
}
