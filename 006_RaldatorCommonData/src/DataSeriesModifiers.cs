using System;
using System.Collections.Generic;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Base class for <see cref="IDataSeriesModifier"/> collection.
	/// </summary>
	public class DataSeriesModifiers : IDataSeriesModifiers
	{
		/// <summary>
		/// Associated <see cref="IDataSeries"/>.
		/// </summary>
		protected IDataSeries dataSeries;

		/// <summary>
		/// Modifiers are applied in list order, from index 0 upward, so position in this list
		/// decides the order of the chain.
		/// </summary>
		protected List<IDataSeriesModifier> innerList = new List<IDataSeriesModifier>();

		/// <summary>
		/// Creates a new instance of <see cref="DataSeriesModifiers"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException"/>
		public DataSeriesModifiers(IDataSeries dataSeries)
		{
			if (dataSeries == null)
			{
				throw new ArgumentNullException("dataSeries");
			}

			this.dataSeries = dataSeries;
		}


		#region IDataSeriesModifiers Members

		/// <summary>
		/// Returns the <see cref="IDataSeriesModifier"/> at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public IDataSeriesModifier this[int index]
		{
			get
			{
				return innerList[index];
			}
		}

		/// <summary>
		/// <see cref="IDataSeriesModifier.Changed"/> event handler.
		/// </summary>
		private void modifier_Changed(object sender, EventArgs e)
		{
			OnModifierChanged();
		}

		/// <summary>
		/// Called before an item is inserted.
		/// </summary>
		protected virtual void BeforeInsert(IDataSeriesModifier modifier)
		{
		}

		/// <summary>
		/// Called after an item is inserted.
		/// </summary>
		protected virtual void AfterInsert(IDataSeriesModifier modifier)
		{
			// Subscribed here and unsubscribed in AfterRemove, so only modifiers held in the list
			// forward their changes as ModifierChanged.
			modifier.Changed += modifier_Changed;
			OnChanged();
		}

		/// <summary>
		/// Called before an item is removed.
		/// </summary>
		protected virtual void BeforeRemove(IDataSeriesModifier modifier)
		{
		}

		/// <summary>
		/// Called after an item is removed.
		/// </summary>
		protected virtual void AfterRemove(IDataSeriesModifier modifier)
		{
			modifier.Changed -= modifier_Changed;
			OnChanged();
		}

		/// <summary>
		/// Associated <see cref="IDataSeries"/>.
		/// </summary>
		public IDataSeries DataSeries
		{
			get { return dataSeries; }
		}

		/// <summary>
		/// Returns the number of items in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return innerList.Count;
			}
		}

		/// <summary>
		/// Raised when the collection is changed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Raises the <see cref="Changed"/> event.
		/// </summary>
		protected virtual void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raised when an item is changed.
		/// </summary>
		public event EventHandler ModifierChanged;

		/// <summary>
		/// Raises the <see cref="ModifierChanged"/> event.
		/// </summary>
		protected virtual void OnModifierChanged()
		{
			ModifierChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Inserts a modifier.
		/// </summary>
		public virtual void Insert(int index, IDataSeriesModifier modifier)
		{
			innerList.Insert(index, modifier);
			// AfterInsert runs once the list already holds the modifier, so Changed handlers see
			// the new Count.
			AfterInsert(modifier);
		}

		/// <summary>
		/// Adds a modifier.
		/// </summary>
		public virtual void Add(IDataSeriesModifier modifier)
		{
			innerList.Add(modifier);
			AfterInsert(modifier);
		}

		/// <summary>
		/// Removes the specified modifier.
		/// </summary>
		public void Remove(IDataSeriesModifier modifier)
		{
			// A modifier not in the list is ignored: it is not unsubscribed and no Changed is
			// raised.
			if (innerList.Remove(modifier))
			{
				AfterRemove(modifier);
			}
		}

		/// <summary>
		/// Returns the modified value.
		/// </summary>
		public double GetModifiedValue(double value, DateTime timeStamp)
		{
			return GetModifiedValue(value, timeStamp, DataSeriesDisplayModificationMode.None);
		}

		/// <summary>
		/// Returns the modified value.
		/// </summary>
		public double GetModifiedValue(double value, DateTime timeStamp, DataSeriesDisplayModificationMode mode)
		{
			// Each modifier receives the previous one's output. With modifiers A then B, the
			// result is B(A(value)).
			for (int i = 0, count = innerList.Count; i < count; i++)
			{
				value = innerList[i].GetModifiedValue(value, timeStamp, mode);
			}

			return value;
		}

		/// <summary>
		/// Converts raw value to display value.
		/// </summary>
		public virtual void ModifyValues(ref double[] values, DateTime timeStamp)
		{
			// Every element passes through every modifier in list order, and the array is
			// overwritten in place.
			for (int i = 0; i < innerList.Count; i++)
			{
				for (int j = 0; j < values.Length; j++)
				{
					values[j] = innerList[i].GetModifiedValue(values[j], timeStamp);
				}
			}
		}

		/// <summary>
		/// Returns the unmodified value.
		/// </summary>
		public double GetOriginalValue(double value, DateTime timeStamp)
		{
			for (int i = innerList.Count - 1; i >= 0; i--)
			{
				value = innerList[i].GetOriginalValue(value, timeStamp);
			}

			return value;
		}

		/// <summary>
		/// Converts raw value to display value.
		/// </summary>
		public IDataPoint GetDataPoint(IDataPoint dataPoint)
		{
			// ModifyValues overwrites the elements of this array.
			double[] values = dataPoint.Values;
			ModifyValues(ref values, dataPoint.TimeStamp);
			// Volume goes through the same chain as a double and is converted back.
			// Convert.ToUInt64 rounds to nearest with ties to even, so 1234.5 becomes 1234. It
			// throws OverflowException if the result is negative or too large.
			return dataSeries.CreateDataPoint(dataPoint.TimeStamp, values, Convert.ToUInt64(GetModifiedValue(Convert.ToDouble(dataPoint.Volume), dataPoint.TimeStamp)));
		}

		/// <summary>
		/// Converts raw value to display value.
		/// </summary>
		public IDataPoint GetDataPoint(int index)
		{
			// Raw access means the chain starts from unmodified values.
			return GetDataPoint(dataSeries[index, DataSeriesAccessMode.Raw]);
		}

		#endregion

		#region IEnumerable<IDataSeriesModifier> Members

		/// <summary>
		/// Enumerates the <see cref="IDataSeriesModifier"/>s in the collection.
		/// </summary>
		public IEnumerator<IDataSeriesModifier> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Enumerates the <see cref="IDataSeriesModifier"/>s in the collection.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public virtual void Dispose()
		{
			if (innerList != null)
			{
				// Each modifier is removed before it is disposed. AfterRemove is not called, so no
				// Changed event is raised during disposal.
				while (innerList.Count > 0)
				{
					IDataSeriesModifier modifier = innerList[0];
					innerList.RemoveAt(0);
					modifier.Dispose();
				}

				// With the list null, a second Dispose does nothing, but Count, the indexer and
				// the Get methods then throw NullReferenceException.
				innerList = null;
			}
		}

		#endregion
	}
}
