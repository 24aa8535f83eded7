namespace MarketManager.Ui.Quotelist.AnalogInstruments
{
    /// <summary>
    /// Unknown is the first member, so it is also the default value of an unset field.
    /// </summary>
    public enum AnalogInstrumentType
    {
        /// <summary>
        ///     If type is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        ///     If the instruments are for active quote.
        /// </summary>
        AnalogInstrumentsForFullQuote,

        /// <summary>
        ///     If the instruments are for navigator.
        /// </summary>
        AnalogInstrumentsForNavigator
    }
}
