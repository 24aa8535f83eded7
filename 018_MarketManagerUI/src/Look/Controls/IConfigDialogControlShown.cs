/*
 * Adds a parameterless BeforeDisplay method to the config dialog control.
 */
namespace MarketManager.Ui.Look.Controls
{
	public interface IConfigDialogControlShown : IConfigDialogControl
	{
		void BeforeDisplay();
	}
}
