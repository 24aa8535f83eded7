namespace MarketManager.Data.Fields
{
    /// <summary>
    /// None is 0, so interpolation stays inactive unless a type is set.
    /// </summary>
    internal enum SimpleInterpolationType
    {
        /// <summary>
        /// Inactive.
        /// </summary>
        None,

        /// <summary>
        /// Calculate deposit interest rate.
        /// </summary>
        DepositRate,

        /// <summary>
        /// Calculate interest rate.
        /// </summary>
        InterestRate,

        /// <summary>
        /// Calculate volatility rate.
        /// </summary>
        VolatilityRate,

        /// <summary>
        /// Calculate fixing rate.
        /// </summary>
        FixingRate
    }
}
