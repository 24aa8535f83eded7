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
		// The name 022's and 029's OK buttons give the accept action.
		Ok = Accept,
	}
}
