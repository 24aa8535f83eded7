/*
 * Lets a control report, or switch, whether it uses a monospaced font.
 */
namespace MarketManager.Ui.Look.Controls
{
	public interface IMonospacedFont
	{
		bool HasMonospacedFont { get; set; }
	}
}
