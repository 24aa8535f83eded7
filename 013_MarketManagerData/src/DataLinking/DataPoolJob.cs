using System;
using Raldator.Common.Data;
using MarketManager.Data.Common;

namespace MarketManager.Data.DataLinking
{
    /// <summary>
    /// One request to the DataPool: the series of an instrument, aggregation and tick type between
    /// two time stamps for a consumer. When the pool has the data, DataReceivedCallback gets the
    /// pool's series; a job with its own DataSeries gets the points in its window that its
    /// Validator accepts copied into it.
    /// </summary>
    internal class DataPoolJob
    {
        public delegate void DataReceivedDelegate(DataPoolJob job, IDataSeries dataSeries, Exception ex);

        public DataPoolJob(string id, object consumer, IDataSeries dataSeries, IDataPointValidator validator, string instrument,
            Period aggregation, TickType tickType, DateTime timeStampFrom, DateTime timeStampTo, DataReceivedDelegate dataReceivedCallback)
        {
            if (consumer == null)
                throw new ArgumentNullException("consumer");
            if (dataReceivedCallback == null)
                throw new ArgumentNullException("dataReceivedCallback");

            Id = id;
            Consumer = consumer;
            DataSeries = dataSeries;
            Validator = validator;
            Instrument = instrument;
            Aggregation = aggregation;
            TickType = tickType;
            TimeStampFrom = timeStampFrom;
            TimeStampTo = timeStampTo;
            DataReceivedCallback = dataReceivedCallback;
        }

        public string Id { get; private set; }

        public object Consumer { get; private set; }

        public IDataSeries DataSeries { get; private set; }

        public IDataPointValidator Validator { get; private set; }

        public string Instrument { get; private set; }

        public Period Aggregation { get; private set; }

        public TickType TickType { get; private set; }

        public DateTime TimeStampFrom { get; private set; }

        public DateTime TimeStampTo { get; private set; }

        public DataReceivedDelegate DataReceivedCallback { get; private set; }
    }
}
