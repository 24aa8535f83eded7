using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Events args for <see cref="IDataFacade.IndexCompositionCompleted"/>.
	/// </summary>
	[ComVisible(false)]
	public class IndexCompositionCompletedEventArgs : EventArgs
	{
		private IIndexCompositionParameter m_parameters;
		private List<string> m_instruments;

		/// <summary>
		/// Gets the parameters of the request.
		/// </summary>
		public IIndexCompositionParameter Parameters
		{
			get { return m_parameters; }
		}

		/// <summary>
		/// Gets success response values.
		/// </summary>
		public List<string> Instruments
		{
			get { return m_instruments; }
			set { m_instruments = value; }
		}

		/// <summary>
		/// Constructor <see cref="IndexCompositionCompletedEventArgs"/>.
		/// </summary>
		/// <param name="parameters">Parameters for the request.</param>
		/// <param name="instruments">Instruments from service.</param>
		public IndexCompositionCompletedEventArgs(IIndexCompositionParameter parameters, string[] instruments)
		{
			// A null result from the service becomes an empty list, so Instruments is never null
			// after construction. The array is copied, so later changes to it do not reach this
			// list.
			if (instruments != null)
				m_instruments = new List<string>(instruments);
			else
				m_instruments = new List<string>();

			// The setter on Instruments can replace the list later, including with null.
			m_parameters = parameters;
		}
	}
}
