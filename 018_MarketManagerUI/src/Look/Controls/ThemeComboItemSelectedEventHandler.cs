/*
 * Sets the handler signature for events that carry ThemeComboItemSelectedEventArgs.
 */
namespace MarketManager.Ui.Look.Controls
{
	public delegate void ThemeComboItemSelectedEventHandler(object sender, ThemeComboItemSelectedEventArgs e); 
}
