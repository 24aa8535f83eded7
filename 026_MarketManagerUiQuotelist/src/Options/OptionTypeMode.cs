namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// CallAndPut is first, so an unset field shows both option types.
    /// </summary>
    public enum OptionTypeMode
    {
        /// <summary>
        ///     Call and Put.
        /// </summary>
        CallAndPut,

        /// <summary>
        ///     Nur Call.
        /// </summary>
        Call,

        /// <summary>
        ///     Nur Put.
        /// </summary>
        Put
    }
}
