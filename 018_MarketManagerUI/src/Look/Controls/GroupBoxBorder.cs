namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Border style drawn around a group box.
	/// </summary>
	public enum GroupBoxBorder
	{
		Rectangular,
		HeaderOnly,
		Rounded
	}
}
