namespace MarketManager.Data.Fields
{
    /// <summary>
    /// RealTime is first, so an unset value means real-time quality.
    /// </summary>
    public enum LastPriceAndYieldQuality
    {
        /// <summary>
        /// Default quality (depends on exchange)
        /// </summary>
        RealTime,

        /// <summary>
        /// (Free) loook back data is the minimum quality that a Level
        /// 2 customer will see from Reuters historical pricing.
        /// </summary>
        LastEndOfDay,
    }
}
