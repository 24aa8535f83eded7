using System;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.IntradayAggregatedFailed"/>.
	/// </summary>
	public class IntradayAggregatedFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Failure args carry only the request parameters, so handlers can identify which call
		/// failed.
		/// </summary>
		private IIntradayAggregatedParameters m_parameters;

		/// <summary>
		/// Parameters where it failed.
		/// </summary>
		public IIntradayAggregatedParameters Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// Constructor of <see cref="IntradayAggregatedFailedEventArgs"/>.
		/// </summary>
		/// <param name="parameter">Parameters where it failed.</param>
		public IntradayAggregatedFailedEventArgs(IIntradayAggregatedParameters parameter)
		{
			m_parameters = parameter;
		}
	}
}
