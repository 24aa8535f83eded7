namespace MarketManager.Ui.Addin.VBA
{
    using M = MarketManager.Ui.Addin.VBA.Data;

    /// <summary>
    /// Delegate to complete an intraday data request through VBA-classes
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IntradayDataCompletedEventHandler(M.IntradayData data);

    /// <summary>
    /// Delegate to complete a yield structure request through VBA-classes
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void YieldStructureCompletedEventHandler(M.YieldStructureData data);
}
