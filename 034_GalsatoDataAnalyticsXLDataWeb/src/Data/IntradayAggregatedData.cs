using System;
using System.Runtime.InteropServices;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
	/// <summary>
	/// Aggregated intraday data.
	/// </summary>
	[ProgId("IntradayAggregatedData")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("178D0636-3EF5-4E76-858C-5D16B02E6830")]
	public class IntradayAggregatedData : IIntradayAggregatedData
	{
		/// <summary>
		/// A null field means no value was delivered. The candle getters below turn each null into
		/// NaN.
		/// </summary>
		private double? openBid;
		private double? openAsk;
		private double? openTrade;
		private double? lastBid;
		private double? lastAsk;
		private double? lastTrade;
		private double? lowBid;
		private double? lowAsk;
		private double? lowTrade;
		private double? highBid;
		private double? highAsk;
		private double? highTrade;
		private ulong? volumeTrade;
		private ulong? volumeBid;
		private ulong? volumeAsk;
		/// <summary>
		/// The request set that produced this result. Instrument, DateFrom and DateTo read through
		/// it, so it must be set before those are used. The parameterless constructor leaves it
		/// null, so reading them before it is set throws a NullReferenceException.
		/// </summary>
		private IntradayParameterAggregatedSet userObject;

		/// <summary>Constructor of <see cref="IntradayAggregatedData"/>.</summary>
		public IntradayAggregatedData()
		{ }

		/// <summary>
		/// Constructor of <see cref="IntradayAggregatedData"/>.
		/// </summary>
		/// <param name="openBid">New OpenBid value</param>
		/// <param name="openAsk">New OpenAsk value</param>
		/// <param name="openTrade">New OpenTrade value</param>
		/// <param name="lastBid">New LastBid value</param>
		/// <param name="lastAsk">New LastAsk value</param>
		/// <param name="lastTrade">New LastTrade value</param>
		/// <param name="lowBid">New LowBid value</param>
		/// <param name="lowAsk">New LowAsk value</param>
		/// <param name="lowTrade">New LowTrade value</param>
		/// <param name="highBid">New HighBid value</param>
		/// <param name="highAsk">New HighAsk value</param>
		/// <param name="highTrade">New HighTrade value</param>
		/// <param name="volumeTrade">New VolumeTrade value</param>
		/// <param name="volumeBid">New VolumeBid value</param>
		/// <param name="volumeAsk">New VolumeAsk</param>
		/// <param name="userObject">User object.</param>
		public IntradayAggregatedData(
			double? openBid, double? openAsk, double? openTrade,
			double? lastBid, double? lastAsk, double? lastTrade,
			double? lowBid, double? lowAsk, double? lowTrade,
			double? highBid, double? highAsk, double? highTrade,
			ulong? volumeTrade, ulong? volumeBid, ulong? volumeAsk,
			IntradayParameterAggregatedSet userObject)
		{
			this.openBid = openBid;
			this.openAsk = openAsk;
			this.openTrade = openTrade;
			this.lastBid = lastBid;
			this.lastAsk = lastAsk;
			this.lastTrade = lastTrade;
			this.lowBid = lowBid;
			this.lowAsk = lowAsk;
			this.lowTrade = lowTrade;
			this.highBid = highBid;
			this.highAsk = highAsk;
			this.highTrade = highTrade;
			this.volumeTrade = volumeTrade;
			this.volumeBid = volumeBid;
			this.volumeAsk = volumeAsk;
			this.userObject = userObject;
		}

		/// <summary>
		/// returns the user object used when calling
		/// </summary>
		public IntradayParameterAggregatedSet IntradayParameterAggregatedSet
		{
			get { return userObject; }
			internal set { userObject = value; }
		}

		/// <summary>
		/// Gets instrument id/code.
		/// </summary>
		[ComVisible(true)]
		public string Instrument { get { return userObject.Instrument; } }


		/// <summary>
		/// Gets date of first aggregation data.
		/// </summary>
		[ComVisible(true)]
		public DateTime DateFrom { get { return userObject.DateTimeFrom; } }

		/// <summary>
		/// Gets date of second aggregation data.
		/// </summary>
		[ComVisible(true)]
		public DateTime DateTo { get { return userObject.DateTimeTo; } }

		/// <summary>
		/// Gets candle data of trading for the instrument.
		/// </summary>
		[ComVisible(true)]
		public ICandle HistoricCandleTrade
		{
			// Builds a new Candle on every read, so changes to a returned candle are never stored
			// back. TradeDate is never set and stays at DateTime.MinValue.
			get
			{
				ICandle x = new Candle();
				x.CandleType = CandleType.Trade;
				x.Open = OpenTrade.HasValue ? OpenTrade.Value : double.NaN;
				x.High = HighTrade.HasValue ? HighTrade.Value : double.NaN;
				x.Low = LowTrade.HasValue ? LowTrade.Value : double.NaN;
				// The close of the candle is the last traded value.
				x.Close = LastTrade.HasValue ? LastTrade.Value : double.NaN;
				// The ulong volume widens to double, which is exact only up to 2^53
				// (9,007,199,254,740,992). A missing volume becomes NaN, so it cannot be mistaken
				// for 0.
				x.Volume = VolumeTrade.HasValue ? VolumeTrade.Value : double.NaN;
				return x;
			}
		}

		/// <summary>
		/// Gets candle data of bidding for the instrument.
		/// </summary>
		[ComVisible(true)]
		public ICandle HistoricCandleBid
		{
			// Same mapping as the trade candle, using the bid fields. A new instance is built on
			// every read.
			get
			{
				ICandle x = new Candle();
				x.CandleType = CandleType.Bid;
				x.Open = OpenBid.HasValue ? OpenBid.Value : double.NaN;
				x.High = HighBid.HasValue ? HighBid.Value : double.NaN;
				x.Low = LowBid.HasValue ? LowBid.Value : double.NaN;
				x.Close = LastBid.HasValue ? LastBid.Value : double.NaN;
				x.Volume = VolumeBid.HasValue ? VolumeBid.Value : double.NaN;
				return x;
			}
		}

		/// <summary>
		/// Gets candle data of asking for the instrument.
		/// </summary>
		[ComVisible(true)]
		public ICandle HistoricCandleAsk
		{
			// Same mapping as the trade candle, using the ask fields. A new instance is built on
			// every read.
			get
			{
				ICandle x = new Candle();
				x.CandleType = CandleType.Ask;
				x.Open = OpenAsk.HasValue ? OpenAsk.Value : double.NaN;
				x.High = HighAsk.HasValue ? HighAsk.Value : double.NaN;
				x.Low = LowAsk.HasValue ? LowAsk.Value : double.NaN;
				x.Close = LastAsk.HasValue ? LastAsk.Value : double.NaN;
				x.Volume = VolumeAsk.HasValue ? VolumeAsk.Value : double.NaN;
				return x;
			}
		}

		/// <summary>
		/// Gets value of new _OPEN_BID if available, undef otherwise.
		/// </summary>
		public double? OpenBid
		{
			// Internal setters let the data layer fill the object in stages after using the
			// parameterless constructor. Only the getters are public.
			get { return openBid; }
			internal set { openBid = value; }
		}

		/// <summary>
		/// Gets value of new _OPEN_ASK if available, undef otherwise.
		/// </summary>
		public double? OpenAsk
		{
			get { return openAsk; }
			internal set { openAsk = value; }
		}

		/// <summary>
		/// Gets value of new _OPEN_TRADE if available, undef otherwise.
		/// </summary>
		public double? OpenTrade
		{
			get { return openTrade; }
			internal set { openTrade = value; }
		}

		/// <summary>
		/// Gets value of new _LAST_BID if available, undef otherwise.
		/// </summary>
		public double? LastBid
		{
			get { return lastBid; }
			internal set { lastBid = value; }
		}

		/// <summary>
		/// Gets value of new _LAST_ASK if available, undef otherwise.
		/// </summary>
		public double? LastAsk
		{
			get { return lastAsk; }
			internal set { lastAsk = value; }
		}

		/// <summary>
		/// Gets value of new _LAST_TRADE if available, undef otherwise.
		/// </summary>
		public double? LastTrade
		{
			get { return lastTrade; }
			internal set { lastTrade = value; }
		}

		/// <summary>
		/// Gets value of new _LOW_BID if available, undef otherwise.
		/// </summary>
		public double? LowBid
		{
			get { return lowBid; }
			internal set { lowBid = value; }
		}

		/// <summary>
		/// Gets value of new _LOW_ASK if available, undef otherwise.
		/// </summary>
		public double? LowAsk
		{
			get { return lowAsk; }
			internal set { lowAsk = value; }
		}

		/// <summary>
		/// Gets value of new _LOW_TRADE if available, undef otherwise.
		/// </summary>
		public double? LowTrade
		{
			get { return lowTrade; }
			internal set { lowTrade = value; }
		}

		/// <summary>
		/// Gets value of new _HIGH_BID if available, undef otherwise.
		/// </summary>
		public double? HighBid
		{
			get { return highBid; }
			internal set { highBid = value; }
		}

		/// <summary>
		/// Gets value of new _HIGH_ASK if available, undef otherwise.
		/// </summary>
		public double? HighAsk
		{
			get { return highAsk; }
			internal set { highAsk = value; }
		}

		/// <summary>
		/// Gets value of new _HIGH_TRADE if available, undef otherwise.
		/// </summary>
		public double? HighTrade
		{
			get { return highTrade; }
			internal set { highTrade = value; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_TRADE if available, undef otherwise.
		/// </summary>
		public ulong? VolumeTrade
		{
			get { return volumeTrade; }
			internal set { volumeTrade = value; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_BID if available, undef otherwise.
		/// </summary>
		public ulong? VolumeBid
		{
			get { return volumeBid; }
			internal set { volumeBid = value; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_ASK if available, undef otherwise.
		/// </summary>
		public ulong? VolumeAsk
		{
			get { return volumeAsk; }
			internal set { volumeAsk = value; }
		}
	}
}
