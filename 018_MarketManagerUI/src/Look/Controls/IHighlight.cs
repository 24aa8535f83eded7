/*
 * Lets a control expose a highlight flag that can be read and set.
 */
namespace MarketManager.Ui.Look.Controls
{
	public interface IHighlight
	{
		bool IsHighlighted { get; set; }
	}
}
