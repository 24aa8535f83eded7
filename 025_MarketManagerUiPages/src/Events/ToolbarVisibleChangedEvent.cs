using System;
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Pages.Events
{
	/// <summary>
	/// Raised by a page control (PDLPanel, IndexPage) when its toolbar is shown or hidden, by the
	/// toolbar's state button or by a setting; the page window follows the new state.
	/// </summary>
	public class ToolbarVisibleChangedEvent : EventArgs
	{
		private readonly bool currentState;

		/// <param name="source">The page control whose toolbar changed.</param>
		/// <param name="currentState">Whether the toolbar is now visible.</param>
		/// <param name="tool">The state button that changed it, or null.</param>
		public ToolbarVisibleChangedEvent(object source, bool currentState, ToolBase tool)
		{
			this.currentState = currentState;
		}

		public bool CurrentState
		{
			get { return this.currentState; }
		}
	}
}
