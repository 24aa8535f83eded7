/*
 * Takes toolbar events: clicks with ToolbarsHelper's own args, plus Infragistics before-dropdown,
 * after-closeup and value-changed args. IsDisposed tells a caller whether the handler is disposed.
 */
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Tools
{
	public interface IToolEventHandler
	{
		bool IsDisposed { get; }

		void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e);
		void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e);
		void HandleAfterToolCloseup(ToolDropdownEventArgs e);
		void HandleToolValueChanged(ToolEventArgs e);
	}
}
