namespace MarketManager.Ui.Addin.Interfaces
{
	#region Using Directives
	using System;
	using System.Runtime.InteropServices;

	using Extensibility;
	using MarketManager.Data;
	using MarketManager.Data.Contribution.Interfaces;
	using MarketManager.Ui.Addin.Contribution;
	using MarketManager.Ui.Addin.Contribution.Events;
	using MarketManager.Ui.Addin.Helpers;
	#endregion

	/// <summary>
	/// Interface of the Excel contribution add-in
	/// </summary>
	/// <remarks></remarks>
	[ComVisible(false)]
	public interface IContributionExcelAddin : global::Galsato.DataAnalyticsXL.UI.Interfaces.IExcelAddin, IDataCoreConsumer, IDTExtensibility2, IContributionAddin
	{
		/// <summary>
		/// Property IsContributionEnabled (bool)
		/// </summary>
		bool IsContributionEnabled
		{
			get;
		}

		/// <summary>
		/// Processor of the put page formulas
		/// </summary>
		GalsatoPutPageProcessorExcel PageProcessor
		{
			get;
		}

		/// <summary>
		/// Raised when the page processor is available
		/// </summary>
		event EventHandler<PageProcessorAvailableEventArgs> PageProcessorAvailable;

		/// <summary>
		/// Adds a command to the command queue
		/// </summary>
		/// <param name="cqe"></param>
		void EnqueueCommand(CommandQueueEntry cqe);

		/// <summary>
		/// Processes the queued commands
		/// </summary>
		void ProcessCommandQueue();

		/// <summary>
		/// Property ChainMonitor (ChainMonitor)
		/// </summary>
		ChainMonitor ChainMonitor
		{
			get;
		}

		/// <summary>
		/// Runs an action on the sheets
		/// </summary>
		/// <param name="action"></param>
		/// <param name="onError"></param>
		/// <param name="onCompleted"></param>
		void HandleSheetAction(Action action, Action<Exception> onError, Action onCompleted = null);
	}
}
