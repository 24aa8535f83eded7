/*
 * Stores category-keyed chain links in a time-indexed data series by giving each string key a
 * synthetic timestamp in the managed series' CategoryValues map. Each add override turns the
 * link's key into a timestamp through GetOrSetTimeStamp and passes it to the base class's internal
 * add method. Lookups and removals by key go through the same map.
 */
using System;
using System.Linq;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Chaining {
	public class CategoryValuesChainProvider : ChainDataSeriesProvider<CategoryValuesChainLink, CategoryValuesEditableChainLink, CategoryValuesInterpolateChainLink> {

		public CategoryValuesChainProvider(DataContext dataContext)
			: this(dataContext, false) {
		}

		public CategoryValuesChainProvider(DataContext dataContext, Boolean allowMultipleValuesPerDataPoint)
			: this(dataContext, null, allowMultipleValuesPerDataPoint) {
		}

		public CategoryValuesChainProvider(DataContext dataContext, IDataSeries seriesToManage)
			: this(dataContext, seriesToManage, false) {
		}

		public CategoryValuesChainProvider(DataContext dataContext, IDataSeries seriesToManage, Boolean allowMultipleValuesPerDataPoint)
			: base(dataContext, seriesToManage, allowMultipleValuesPerDataPoint) {
			// Existing key mappings are dropped, so every key gets its timestamp again as links
			// are added.
			seriesToManage?.CategoryValues?.Clear();
		}

		protected override DataSeriesBaseType DataSeriesBaseType {
			get { return DataSeriesBaseType.CategoryValues; }
		}

		protected override void AddFieldsConsumer(CategoryValuesChainLink link) {
			AddFieldsConsumerInternal(link.Instrument, this.GetOrSetTimeStamp(link.Key, link.TimeStamp));
		}

		protected override void AddEditable(CategoryValuesEditableChainLink link) {
			AddEditableInternal(this.GetOrSetTimeStamp(link.Key, link.TimeStamp), link);
		}

		protected override void AddInterpolation(CategoryValuesInterpolateChainLink link) {
			AddInterpolationInternal(this.GetOrSetTimeStamp(link.Key, link.TimeStamp), link);
		}

		protected override DateTime? GetInnerTimeStampForLink(CategoryValuesChainLink link) {
			return this.GetTimeStampForKey(link.Key);
		}

		/// <summary>
		/// Returns false when the key is empty or unmapped; otherwise returns the base Remove
		/// result for the key's timestamp.
		/// </summary>
		public Boolean RemoveDataPoint(String key) {
			Boolean result = false;
			DateTime? timeStamp = this.GetTimeStampForKey(key);

			if (timeStamp.HasValue) {
				result = this.Remove(timeStamp.Value);
			}

			return result;
		}

		/// <summary>
		/// Returns null for an empty key or a null map instead of throwing.
		/// </summary>
		private DateTime? GetTimeStampForKey(String key) {
			DateTime? result = null;
			DateTime timeStamp;

			if (!String.IsNullOrEmpty(key) && this.ManagedDataSeries.CategoryValues != null && this.ManagedDataSeries.CategoryValues.TryGetValue(key, out timeStamp)) {
				result = timeStamp;
			}

			return result;
		}

		#region private helpers

		/// <summary>
		/// Uses the link's own timestamp first, then the key's stored one, then a newly generated
		/// one. A key that is already mapped keeps its stored entry even if a different timestamp
		/// is passed.
		/// </summary>
		private DateTime GetOrSetTimeStamp(String key, DateTime? timeStamp) {
			if (String.IsNullOrEmpty(key)) {
				throw new ArgumentException("key must not be null", "key");
			}

			DateTime ts = timeStamp ?? this.GetTimeStampForKey(key) ?? this.CreateNextDateTimeValue();

			if (!this.ManagedDataSeries.CategoryValues.Contains(key)) {
				// Whatever key held this timestamp before is removed, so each timestamp maps to
				// one key.
				if (this.ManagedDataSeries.CategoryValues.Contains(ts)) {
					this.ManagedDataSeries.CategoryValues.Remove(ts);
				}
				this.ManagedDataSeries.CategoryValues.Add(key, ts);
			}

			return ts;
		}

		/// <summary>
		/// On an empty map this returns the default DateTime. Otherwise it returns one day after
		/// the latest timestamp, so a map whose latest value is day 5 yields day 6.
		/// </summary>
		private DateTime CreateNextDateTimeValue() {
			DateTime last = new DateTime();
			if (this.ManagedDataSeries.CategoryValues.Count > 0) {
				last = this.ManagedDataSeries.CategoryValues.DateTimeValues.Max();
				last = last.AddDays(1.0);
			}

			return last;
		}

		#endregion
	}
}
