using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.HistoryFailed"/>.
	/// </summary>
	public class HistoryDataFailedEventArgs : HistoryDataEventArgs
	{

		/// <summary>
		/// Create the <see cref="HistoryDataFailedEventArgs"/>.
		/// </summary>
		/// <param name="parameters">parameters with CallId.</param>
		public HistoryDataFailedEventArgs(IHistoryParameters parameters)
			: base(parameters)
		{
		}
	}
}
