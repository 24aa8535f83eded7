namespace MarketManager.Data.Common
{
    /// <summary>
    /// A number of time units, e.g. 1 Day or 15 Minute; the aggregation of a time series.
    /// </summary>
    public struct Period
    {
        private TimeUnit type;
        private int value;

        public Period(TimeUnit type, int value)
        {
            this.type = type;
            this.value = value;
        }

        public TimeUnit Type
        {
            get { return this.type; }
        }

        public int Value
        {
            get { return this.value; }
        }
    }
}
