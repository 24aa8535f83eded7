using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.YieldStructureCompleted"/>.
	/// </summary>
	[ComVisible(false)]
	public class YieldStructureCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the request parameters, so handlers can match this result to its call.
		/// </summary>
		IYieldStructureParameter parameter;
		YieldStructure m_structure;

		/// <summary>
		/// Get the parameter obect with the CallId.
		/// </summary>
		public IYieldStructureParameter Parameters
		{
			get { return parameter; }
		}

		/// <summary>
		/// Yield structure of list.
		/// </summary>
		public YieldStructure Structure
		{
			get { return m_structure; }
		}

		/// <summary>
		/// Constructor <see cref="YieldStructureCompletedEventArgs"/>.
		/// </summary>
		/// <param name="parameter">Parameter response of ShowYieldStructure with CallId.</param>
		/// <param name="structure">Yield structure of list.</param>
		public YieldStructureCompletedEventArgs(IYieldStructureParameter parameter, YieldStructure structure)
		{
			// The structure is stored as passed and may be null.
			m_structure = structure;
			this.parameter = parameter;
		}
	}
}
