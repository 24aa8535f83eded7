/*
 * Chooses a browser source, either Url or PibInstrument; Url is 0, the default.
 */
namespace MarketManager.Ui.Serialization
{
	public enum BrowserDataSource
	{
		Url,
		PibInstrument,
	}
}
