using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Events args for <see cref="IDataFacade.HistoryCompleted"/>.
	/// </summary>
	[ComVisible(false)]
	public class HistoryDataCompletedEventArgs : HistoryDataEventArgs
	{
		/// <summary>
		/// Stored as passed, without a copy, and may be null.
		/// </summary>
		private List<HistoryValues> m_values;
		private bool m_isFonds;
		/// <summary>
		/// Set at construction and read-only afterwards, like IsFonds.
		/// </summary>
		private bool isLME;

		/// <summary>
		/// Gets the success results.
		/// </summary>
		public List<HistoryValues> Values
		{
			get { return m_values; }
		}

		/// <summary>
		/// Gets a value indicating whether the instrument is a fund.
		/// </summary>
		public bool IsFonds
		{
			get { return m_isFonds; }
		}

		/// <summary>
		/// Gets a value indicating whether the instrument is LME metall wiht nearby profile
		/// </summary>
		public bool IsLME
		{
			get { return isLME; }
		}

		/// <summary>
		/// Constructor <see cref="HistoryDataCompletedEventArgs"/>.
		/// </summary>
		/// <param name="parameters">Parameters for the request.</param>
		/// <param name="values">Result value.</param>
		/// <param name="isFonds">Indicator if this is a Fonds.</param>
		/// <param name="isLME">Indicator if this is a LME metall with nearby profile</param>
		public HistoryDataCompletedEventArgs(IHistoryParameters parameters, List<HistoryValues> values, bool isFonds, bool isLME)
			: base(parameters)
		{
			m_values = values;
			m_isFonds = isFonds;
			this.isLME = isLME;
		}
	}
}
