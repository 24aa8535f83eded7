using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
	/// <summary>
	/// Historic Candle Sticks data container.
	/// </summary>
	[ProgId("HistoricData")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("87AA992F-5200-4C01-851D-AA31DB58E873")]
	[ComVisible(true)]
	public class HistoricData : IHistoricData
	{
		/// <summary>
		/// Gets indicates if it the instrument is a fonds.
		/// </summary>
		[ComVisible(true)]
		public bool FundsRequested { get; internal set; }

		/// <summary>
		/// Gets HasData.
		/// </summary>
		[ComVisible(true)]
		public bool HasData { get; internal set; }

		/// <summary>
		/// Gets historical data.
		/// </summary>
		[ComVisible(true)]
		public IHistoryValues[] HistoricCandle { get; internal set; }

		/// <summary>
		/// Gets DateTime from.
		/// </summary>
		[ComVisible(true)]
		public DateTime DateFrom { get; internal set; }

		/// <summary>
		/// Gets DateTime to.
		/// </summary>
		[ComVisible(true)]
		public DateTime DateTo { get; internal set; }

		/// <summary>
		/// Gets Instrument.
		/// </summary>
		[ComVisible(true)]
		public string Instrument { get; internal set; }
	}
}
