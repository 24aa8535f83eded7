/*
 * Lets an object hold an IStyle that can be replaced.
 */
namespace MarketManager.Ui.Style
{
	public interface IStylable
	{
		IStyle Style { get; set; }
	}
}
