using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Events args for <see cref="IDataFacade.HistoryCompleted"/>.
	/// </summary>
	[ComVisible(false)]
	public class HistoryDataEventArgs : EventArgs
	{
		/// <summary>
		/// Shared base for history completion and failure. In both cases the parameters identify
		/// the request.
		/// </summary>
		private IHistoryParameters m_parameters;

		/// <summary>
		/// Gets the parameters of the request.
		/// </summary>
		public IHistoryParameters Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// Constructor <see cref="HistoryDataEventArgs"/>.
		/// </summary>
		/// <param name="parameters">Parameters for the request.</param>
		public HistoryDataEventArgs(IHistoryParameters parameters)
		{
			m_parameters = parameters;
		}
	}
}
