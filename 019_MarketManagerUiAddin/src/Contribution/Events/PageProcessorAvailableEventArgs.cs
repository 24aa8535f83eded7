/*
 * Carries no data; raising the event is the whole signal.
 */
namespace MarketManager.Ui.Addin.Contribution.Events
{
	using System;

	public class PageProcessorAvailableEventArgs:EventArgs
	{
		public PageProcessorAvailableEventArgs ():base ()
	{
	}
	
	}
}
