namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Handler für die Seiten-Einstellungsänderung im Report-Generator.
	/// </summary>
	/// <param name="sender">sender.</param>
	/// <param name="e">Ereignisparameter.</param>
	public delegate void ReportPageSettingsEventHandler(object sender, ReportPageSettingsEventArgs e);
}
