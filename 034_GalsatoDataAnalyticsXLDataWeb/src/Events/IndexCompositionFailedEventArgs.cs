using System;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.IndexCompositionFailed"/>.
	/// </summary>
	public class IndexCompositionFailedEventArgs : EventArgs
	{
		private IIndexCompositionParameter m_parameter;

		/// <summary>
		/// Gets the Parameter, for which the call Failed.
		/// </summary>
		public IIndexCompositionParameter Parameter
		{
			get { return m_parameter; }
		}

		/// <summary>
		/// Constructor of <see cref="IndexCompositionFailedEventArgs"/>.
		/// </summary>
		/// <param name="parameter">Parameter for the request.</param>
		public IndexCompositionFailedEventArgs(IIndexCompositionParameter parameter)
		{
			m_parameter = parameter;
		}
	}
}
