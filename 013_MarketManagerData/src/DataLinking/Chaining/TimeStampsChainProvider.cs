/*
 * Specialises the chain data-series provider for series keyed by timestamp. Every constructor ends
 * in the four-argument one, which defaults to no managed series and one value per data point. The
 * base class calls the Add overrides, and each one registers its link under the link's TimeStamp.
 */
using System;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Chaining
{
    public class TimeStampsChainProvider : ChainDataSeriesProvider<TimeStampsChainLink,
        TimeStampsEditableChainLink,
        TimeStampsInterpolateChainLink>
    {
        public TimeStampsChainProvider(DataContext dataContext)
            : this(dataContext, false)
        {
        }

        public TimeStampsChainProvider(DataContext dataContext, bool allowMultipleValuesPerDataPoint)
            : this(dataContext, null, allowMultipleValuesPerDataPoint)
        {
        }

        public TimeStampsChainProvider(DataContext dataContext, IDataSeries seriesToManage)
            : this(dataContext, seriesToManage, false)
        {
        }

        public TimeStampsChainProvider(DataContext dataContext, IDataSeries seriesToManage, bool allowMultipleValuesPerDataPoint)
            : base(dataContext, seriesToManage, allowMultipleValuesPerDataPoint)
        {
        }

        /// <summary>
        /// Tells the base class which kind of series this provider handles.
        /// </summary>
        protected override DataSeriesBaseType DataSeriesBaseType
        {
            get { return DataSeriesBaseType.TimeStamps; }
        }

        protected override void AddFieldsConsumer(TimeStampsChainLink link)
        {
            // Field consumers are keyed by the link's instrument together with its timestamp.
            AddFieldsConsumerInternal(link.Instrument, link.TimeStamp);
        }

        protected override void AddEditable(TimeStampsEditableChainLink link)
        {
            // Editable links are stored under their timestamp, so RemoveDataPoint can later find
            // them by that value.
            AddEditableInternal(link.TimeStamp, link);
        }

        protected override void AddInterpolation(TimeStampsInterpolateChainLink link)
        {
            AddInterpolationInternal(link.TimeStamp, link);
        }

        protected override DateTime? GetInnerTimeStampForLink(TimeStampsChainLink link)
        {
            // A null link gives a null timestamp instead of throwing.
            if (link == null)
                return null;
            return link.TimeStamp;
        }

        public bool RemoveDataPoint(DateTime timeStamp)
        {
            // Returns the base result, which reports whether anything was removed at that
            // timestamp.
            return Remove(timeStamp);
        }
    }
}
