namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Button action triggered by default; None means no default action.
	/// </summary>
	public enum DefaultAction
	{ 
		Accept,
		Cancel,
		None,
	}
}
