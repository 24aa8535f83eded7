using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
	/// <summary>
	/// CandleStick data.
	/// </summary>
	[ProgId("HistoricCandle")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("91D27C33-7083-4F8B-849D-2ADD2D9BC060")]
	[ComVisible(true)]
	public class Candle : ICandle
	{
		/// <summary>
		/// Get Datetime.
		/// </summary>
		[ComVisible(true)]
		public DateTime TradeDate { get; set; }

		/// <summary>
		/// Get Open.
		/// </summary>
		[ComVisible(true)]
		public double Open { get; set; }

		/// <summary>
		/// Get High.
		/// </summary>
		[ComVisible(true)]
		public double High { get; set; }

		/// <summary>
		/// Get Low.
		/// </summary>
		[ComVisible(true)]
		public double Low { get; set; }

		/// <summary>
		/// Get Close.
		/// </summary>
		[ComVisible(true)]
		public double Close { get; set; }

		/// <summary>
		/// Get Volume.
		/// </summary>
		[ComVisible(true)]
		public double Volume { get; set; }
		
		/// <summary>
		/// Get the type of the candle
		/// </summary>
		[ComVisible(true)]
		public CandleType CandleType { get; set; }
	}
}
