/*
 * Implements IDataSeries as a plain list kept sorted by time stamp, so a test can hand it to a
 * time-series request and read the stored points afterwards. Points come in through the explicit
 * ICollection Add. Value kinds are registered in the nested Mapping. Value combines the two by
 * looking up a kind's column in a point's Values array. Any other member either does nothing or
 * throws NotSupportedException, so an unexpected call shows up as a test failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raldator.Common.Data;

namespace MarketManager.Tests.DataWeb
{
    /// <summary>
    /// The data series a time-series request fills: keeps the points it is given in time order.
    /// Only the members that TimeSeriesParameters calls do anything.
    /// </summary>
    public class RecordingSeries : List<IDataPoint>, IDataSeries
    {
        /// <summary>
        /// Shared by every point: the index it gives a value kind is that kind's column in each
        /// point's Values.
        /// </summary>
        private readonly Mapping mapping = new Mapping();

        public IDataValueMapping InnerValueMapping { get { return mapping; } }
        public bool DisambiguateTimeStamps { get; set; }
        public int? MaxCount { get; set; }
        /// <summary>
        /// Turns true once Count reaches MaxCount; with MaxCount null it is always false. With
        /// MaxCount 3 it turns true at the third point.
        /// </summary>
        public bool IsMaxCountLimitReached { get { return MaxCount.HasValue && Count >= MaxCount.Value; } }

        public IDataPoint CreateDataPoint(DateTime timeStamp, double[] values, ulong volume)
        {
            return new DataPoint(timeStamp, values, volume);
        }

        /// <summary>
        /// Inserts before the first point with a later time stamp, which keeps the list in time
        /// order; a point with the same time as existing ones goes after them. Example: with points
        /// at 09:00 and 17:00, a point at 12:00 finds index 1 and lands between them, while one at
        /// 18:00 finds none (-1) and is appended.
        /// </summary>
        void ICollection<IDataPoint>.Add(IDataPoint dataPoint)
        {
            int index = FindIndex(p => p.TimeStamp > dataPoint.TimeStamp);
            Insert(index < 0 ? Count : index, dataPoint);
        }

        /// <summary>
        /// Reads the column that the mapping assigned to the value kind. A kind that was never
        /// registered throws KeyNotFoundException from the dictionary lookup.
        /// </summary>
        public double Value(int index, DataValue dataValue)
        {
            return this[index].Values[mapping[dataValue]];
        }

        public object SyncRoot { get { return this; } }
        public bool IsDisposed { get { return false; } }
        public IDataSeriesModifiers Modifiers { get { throw new NotSupportedException(); } }
        public DataSeriesBaseType DataSeriesBaseType { get { throw new NotSupportedException(); } }
        public ICategoryValues CategoryValues { get { throw new NotSupportedException(); } }
        public bool IsUpdating { get { return false; } }
        /// <summary>
        /// Subscriptions are accepted and dropped, and no event is ever raised.
        /// </summary>
        public event EventHandler Disposing { add { } remove { } }
        public event EventHandler Disposed { add { } remove { } }
        public event EventHandler<DataChangedEventArgs<DataSeriesAction>> Changed { add { } remove { } }
        public IDataPoint this[DateTime timeStamp, DataSeriesAccessMode mode] { get { throw new NotSupportedException(); } }
        public IDataPoint this[int index, DataSeriesAccessMode mode] { get { throw new NotSupportedException(); } }
        public IDataPoint this[string categoryKey, DataSeriesAccessMode mode] { get { throw new NotSupportedException(); } }
        public void TypeSeries(DataSeriesBaseType type) { throw new NotSupportedException(); }
        public void TypeSeries(DataSeriesBaseType dataSeriesType, Dictionary<string, DateTime> categoryValues) { throw new NotSupportedException(); }
        public void Update(IDataPoint dataPoint) { throw new NotSupportedException(); }
        public IDataPoint CreateDataPoint(int valuesCount) { throw new NotSupportedException(); }
        IDataPoint IDataSeries.Add(DateTime timeStamp, double[] values, ulong volume) { throw new NotSupportedException(); }
        public void SubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues) { throw new NotSupportedException(); }
        public void UnsubscribeChanged(EventHandler<DataChangedEventArgs<DataSeriesAction>> handler, params DataValue[] dataValues) { throw new NotSupportedException(); }
        public int Find(DateTime timeStamp, TimeStampMatchType matchType, out bool exactMatch) { throw new NotSupportedException(); }
        public int Find(DateTime timeStamp, TimeStampMatchType matchType) { throw new NotSupportedException(); }
        /// <summary>
        /// The batch brackets and Dispose do nothing, so a caller that wraps its inserts in
        /// BeginUpdate/EndUpdate or disposes the series goes on without error.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void Dispose() { }

        /// <summary>
        /// Value kinds in the order added; the volume is kept apart from the values.
        /// </summary>
        private class Mapping : List<KeyValuePair<DataValue, int>>, IDataValueMapping
        {
            /// <summary>
            /// Holds each registered kind's index, handed out in order of first registration.
            /// </summary>
            private readonly Dictionary<DataValue, int> indexes = new Dictionary<DataValue, int>();

            public int this[DataValue dataValue] { get { return indexes[dataValue]; } }
            /// <summary>
            /// Reverse lookup by linear search; an index that no kind holds makes First throw
            /// InvalidOperationException.
            /// </summary>
            public DataValue this[int index] { get { return indexes.First(p => p.Value == index).Key; } }
            /// <summary>
            /// Volume does not count as a value: with Open, High, Low, Close and Volume registered
            /// this gives 5 - 1 = 4.
            /// </summary>
            public int CountWithoutVolume { get { return indexes.Count - (indexes.ContainsKey(DataValue.Volume) ? 1 : 0); } }
            /// <summary>
            /// -1 means no volume kind has been registered.
            /// </summary>
            public int VolumeIndex { get { return indexes.ContainsKey(DataValue.Volume) ? indexes[DataValue.Volume] : -1; } }
            public Dictionary<DataValue, int>.KeyCollection DataValues { get { return indexes.Keys; } }
            public event EventHandler<DataValueMappingEventArgs> Added { add { } remove { } }
            public event EventHandler<DataValueMappingEventArgs> Removed { add { } remove { } }

            /// <summary>
            /// Registering is idempotent: a kind that is already known keeps its index. Example:
            /// Open gets 0, High gets 1, and Open again returns 0 without growing the map.
            /// </summary>
            public int Add(DataValue dataValue)
            {
                if (!indexes.ContainsKey(dataValue))
                {
                    indexes[dataValue] = indexes.Count;
                }
                return indexes[dataValue];
            }

            public void Add(DataValue[] dataValues)
            {
                foreach (DataValue dataValue in dataValues)
                {
                    Add(dataValue);
                }
            }

            public bool Remove(DataValue dataValue) { throw new NotSupportedException(); }
            public bool Contains(DataValue dataValue) { return indexes.ContainsKey(dataValue); }
            public bool Contains(DataValue[] dataValues) { return dataValues.All(indexes.ContainsKey); }
            /// <summary>
            /// A range check is enough because indexes are handed out densely from 0 and never
            /// removed.
            /// </summary>
            public bool Contains(int index) { return index >= 0 && index < indexes.Count; }
            public bool TryGetValue(DataValue dataValue, out int index) { return indexes.TryGetValue(dataValue, out index); }
            /// <summary>
            /// Enumeration through this class goes over the dictionary's pairs, not the inherited
            /// list.
            /// </summary>
            public new IEnumerator<KeyValuePair<DataValue, int>> GetEnumerator() { return indexes.GetEnumerator(); }
        }
    }
}
