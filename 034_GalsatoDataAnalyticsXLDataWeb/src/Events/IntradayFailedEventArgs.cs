using System;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.IntradayFailed"/>.
	/// </summary>
	public class IntradayFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries only the request parameters of the failed call, so the handler can match it to
		/// its request.
		/// </summary>
		private IIntradayParameters m_parameters;

		/// <summary>
		/// Parameters, for which the call failed.
		/// </summary>
		public IIntradayParameters Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// Constructor of <see cref="IntradayFailedEventArgs"/>.
		/// </summary>
		/// <param name="parameter">Parameters for the request.</param>
		public IntradayFailedEventArgs(IIntradayParameters parameter)
		{
			m_parameters = parameter;
		}
	}
}
