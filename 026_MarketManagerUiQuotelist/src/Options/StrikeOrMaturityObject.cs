namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// Base of the strike and maturity objects used in TypeConverters (written from MaturityObject).
    /// </summary>
    public abstract class StrikeOrMaturityObject
    {
        /// <summary>
        /// The value as a string.
        /// </summary>
        public abstract string Value { get; }
    }
}
