/*
 * Gives IScrollBar.LastScrollEvent its three values; None is 0, the default.
 */
namespace MarketManager.Ui.Scrolling
{
	public enum ScrollEventType
	{
		None,

		LargeDecrement,
		LargeIncrement,
	}
}
