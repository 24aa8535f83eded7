using System;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.YieldStructureFailed"/>.
	/// </summary>
	public class YieldStructureFailedEventArgs : EventArgs
	{
		/// <summary>
		/// Stores only the parameters of the failed call, so handlers know which request it was.
		/// </summary>
		private IYieldStructureParameter m_parameter;

		/// <summary>
		/// Gets the parameter, for which the call Failed.
		/// </summary>
		public IYieldStructureParameter Parameter
		{
			get { return m_parameter; }
		}

		/// <summary>
		/// Constructor of <see cref="YieldStructureFailedEventArgs"/>.
		/// </summary>
		/// <param name="parameter">Parameters.</param>
		public YieldStructureFailedEventArgs(IYieldStructureParameter parameter)
		{
			m_parameter = parameter;
		}
	}
}
