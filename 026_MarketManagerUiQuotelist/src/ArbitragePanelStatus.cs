namespace MarketManager.Ui.Quotelist
{
	/// <summary>
	/// The members follow the panel's loading steps, from setting an instrument through request,
	/// reply or failure, to resizing.
	/// </summary>
	public enum ArbitragePanelStatus
	{
		Default,
		SetInstrument,
		InstrumentsRequested,
		InstrumentsFailedCallback,
		InstrumentsReceived,
		RecapReceived,
		SizeChangeCompleted,
		// The states the arbitrage window (022) and its Reuters panel set and read
		SizeChanged, InstrumentChanged, ColumnsAutoSized, ParametersChanged, LoadingCpdlItems, Failed, CpdlItemsLoaded
	}
}
