namespace MarketManager.Data.News
{
    /// <summary>
    /// Standard is 0, so an unset action means a plain news search without saving an alert.
    /// </summary>
    public enum NewsParameterAction
    {
        /// <summary>
        /// Standard News search (no AlertSave set)
        /// </summary>
        Standard,

        /// <summary>
        /// New News and Info alert was initiated from AlertWindow
        /// </summary>
        NewNewsAlert_From_AlertWindow,

        /// <summary>
        /// Edit News and Info alert was initiated from Alert Window.
        /// </summary>
        EditNewsAlert_From_AlertWindow
    }
}
