/*
 * Extends the config dialog control with a write-only ThemeDialog appearance callback.
 */
#region Using Directives


#endregion

namespace MarketManager.Ui.Look.Controls
{
	public interface IConfigDialogControlAppearanceDelegate : IConfigDialogControl
	{
		ThemeDialog.RemoteApplyAppearanceDelegate RemoteApplyAppearanceCallback { set; }
	}
}
