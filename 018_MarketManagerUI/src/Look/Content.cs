using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of the content area of windows (tables, quotes, charts); the same values as Config, filled from the same sources.
	/// </summary>
	public class Content : Config
	{
		internal Content()
		{
		}

	}
}
