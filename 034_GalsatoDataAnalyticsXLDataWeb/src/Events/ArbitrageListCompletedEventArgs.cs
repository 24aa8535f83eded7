using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Events args for <see cref="IDataFacade.ArbitrageCompleted"/>.
	/// </summary>
	[ComVisible(false)]
	public class ArbitrageListCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the completed arbitrage result for one request. It is not copied, so handlers see
		/// the same instance the producer built.
		/// </summary>
		private Data.ArbitrageData m_values;

		/// <summary>
		/// Gets the values of the request that is completed.
		/// </summary>
		public Data.ArbitrageData Values
		{
			get { return m_values; }
		}

		/// <summary>
		/// Constructor <see cref="ArbitrageListCompletedEventArgs"/>.
		/// </summary>
		/// <param name="values">Values of request.</param>
		public ArbitrageListCompletedEventArgs(Data.ArbitrageData values)
		{
			m_values = values;
		}
	}
}
