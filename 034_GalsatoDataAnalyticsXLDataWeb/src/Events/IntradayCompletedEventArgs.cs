using System;
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.Data.Web.Helper;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Events args for <see cref="IDataFacade.IntradayCompleted"/>.
	/// </summary>
	public class IntradayCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// These nullable fields are filled only by the second constructor. A null value means no
		/// value was delivered for that field.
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
		/// The list and aggregate fields are filled only by the first constructor. Each constructor
		/// leaves the other group at its defaults: null lists, Vwap and AggregatedVolume at 0, and
		/// null nullables. Check which kind of event arrived before reading either group.
		/// </summary>
		private List<Object> m_allValues;
		private List<AggregatedTradeValue> m_tradeValues;
		private List<AggregatedTradeValue> m_BidValues;
		private List<AggregatedTradeValue> m_AskValues;
		/// <summary>
		/// With the second constructor this stays 0, which cannot be told apart from a real VWAP of
		/// zero.
		/// </summary>
		private double m_vwap;
		/// <summary>
		/// An int, unlike the ulong volumes below, so a larger total cannot be passed in here.
		/// </summary>
		private int m_AggregatedVolume;
		private Object m_userObject;

		/// <summary>
		/// Returns a list of all values.
		/// </summary>
		public List<Object> AllValues
		{
			get { return m_allValues; }
		}

		/// <summary>
		/// Returns a list of traded values in an aggregated form.
		/// </summary>
		public List<AggregatedTradeValue> TradeValues
		{
			get { return m_tradeValues; }
		}

		/// <summary>
		/// Returns a list of bid values in an aggregated form.
		/// </summary>
		public List<AggregatedTradeValue> BidValues
		{
			get { return m_BidValues; }
		}

		/// <summary>
		/// Returns a list of ask values in an aggregated form.
		/// </summary>
		public List<AggregatedTradeValue> AskValues
		{
			get { return m_AskValues; }
		}

		/// <summary>
		/// Returns the vwap value.
		/// </summary>
		public double Vwap
		{
			get { return m_vwap; }
		}

		/// <summary>
		/// Returns the aggregated volume.
		/// </summary>
		public int AggregatedVolume
		{
			get { return m_AggregatedVolume; }
		}

		/// <summary>
		/// Gets/sets the user-defined object that qualifies or contains
		/// information about this asynchronous operation.
		/// </summary>
		public Object UserObject
		{
			get { return m_userObject; }
			set { m_userObject = value; }
		}

		/// <summary>
		/// Constructor of <see cref="IntradayCompletedEventArgs"/>.
		/// </summary>
		/// <param name="allValues">All values.</param>
		/// <param name="tradeValues">List of trade values.</param>
		/// <param name="bidValues">List of bid values.</param>
		/// <param name="askValues">List of ask values.</param>
		/// <param name="vwap">Vwap value.</param>
		/// <param name="aggregatedVolume">Aggregated volume.</param>
		/// <param name="userObject">User object.</param>
		public IntradayCompletedEventArgs(List<Object> allValues,
										List<AggregatedTradeValue> tradeValues,
										List<AggregatedTradeValue> bidValues,
										List<AggregatedTradeValue> askValues,
										double vwap,
										int aggregatedVolume,
										Object userObject)
		{
			// The lists are kept by reference and not copied. Bid and ask are assigned in swapped
			// order, but each one goes to its own field.
			m_allValues = allValues;
			m_tradeValues = tradeValues;
			m_AskValues = askValues;
			m_BidValues = bidValues;
			m_vwap = vwap;
			m_AggregatedVolume = aggregatedVolume;
			m_userObject = userObject;
		}

		/// <summary>
		/// Constructor of <see cref="IntradayCompletedEventArgs"/>.
		/// </summary>
		/// <param name="openBid">Value of new _OPEN_BID.</param>
		/// <param name="openAsk">Value of new _OPEN_ASK.</param>
		/// <param name="openTrade">Value of new _OPEN_TRADE.</param>
		/// <param name="lastBid">Value of new _LAST_BID.</param>
		/// <param name="lastAsk">Value of new _LAST_ASK.</param>
		/// <param name="lastTrade">Value of new _LAST_TRADE.</param>
		/// <param name="lowBid">Value of new _LOW_BID.</param>
		/// <param name="lowAsk">Value of new _LOW_ASK.</param>
		/// <param name="lowTrade">Value of new _LOW_TRADE.</param>
		/// <param name="highBid">Value of new _HIGH_BID.</param>
		/// <param name="highAsk">Value of new _HIGH_ASK.</param>
		/// <param name="highTrade">Value of new _HIGH_TRADE.</param>
		/// <param name="volumeTrade">Value of new _VOLUME_TRADE.</param>
		/// <param name="volumeBid">Value of new _VOLUME_BID.</param>
		/// <param name="volumeAsk">Value of new _VOLUME_ASK.</param>
		/// <param name="userObject">User object.</param>
		public IntradayCompletedEventArgs(
			double? openBid, double? openAsk, double? openTrade,
			double? lastBid, double? lastAsk, double? lastTrade,
			double? lowBid, double? lowAsk, double? lowTrade,
			double? highBid, double? highAsk, double? highTrade,
			ulong? volumeTrade, ulong? volumeBid, ulong? volumeAsk,
			Object userObject)
		{
			// Every value keeps its null state, so a missing side stays null instead of being
			// turned into 0.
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
			m_userObject = userObject;
		}

		/// <summary>
		/// Gets value of new _OPEN_BID if available, undef otherwise.
		/// </summary>
		public double? OpenBid
		{
			get { return openBid; }
		}

		/// <summary>
		/// Gets value of new _OPEN_ASK if available, undef otherwise.
		/// </summary>
		public double? OpenAsk
		{
			get { return openAsk; }
		}

		/// <summary>
		/// Gets value of new _OPEN_TRADE if available, undef otherwise.
		/// </summary>
		public double? OpenTrade
		{
			get { return openTrade; }
		}

		/// <summary>
		/// Gets value of new _LAST_BID if available, undef otherwise.
		/// </summary>
		public double? LastBid
		{
			get { return lastBid; }
		}

		/// <summary>
		/// Gets value of new _LAST_ASK if available, undef otherwise.
		/// </summary>
		public double? LastAsk
		{
			get { return lastAsk; }
		}

		/// <summary>
		/// Gets value of new _LAST_TRADE if available, undef otherwise.
		/// </summary>
		public double? LastTrade
		{
			get { return lastTrade; }
		}

		/// <summary>
		/// Gets value of new _LOW_BID if available, undef otherwise.
		/// </summary>
		public double? LowBid
		{
			get { return lowBid; }
		}

		/// <summary>
		/// Gets value of new _LOW_ASK if available, undef otherwise.
		/// </summary>
		public double? LowAsk
		{
			get { return lowAsk; }
		}

		/// <summary>
		/// Gets value of new _LOW_TRADE if available, undef otherwise.
		/// </summary>
		public double? LowTrade
		{
			get { return lowTrade; }
		}

		/// <summary>
		/// Gets value of new _HIGH_BID if available, undef otherwise.
		/// </summary>
		public double? HighBid
		{
			get { return highBid; }
		}

		/// <summary>
		/// Gets value of new _HIGH_ASK if available, undef otherwise.
		/// </summary>
		public double? HighAsk
		{
			get { return highAsk; }
		}

		/// <summary>
		/// Gets value of new _HIGH_TRADE if available, undef otherwise.
		/// </summary>
		public double? HighTrade
		{
			get { return highTrade; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_TRADE if available, undef otherwise.
		/// </summary>
		public ulong? VolumeTrade
		{
			get { return volumeTrade; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_BID if available, undef otherwise.
		/// </summary>
		public ulong? VolumeBid
		{
			get { return volumeBid; }
		}

		/// <summary>
		/// Gets value of new _VOLUME_ASK if available, undef otherwise.
		/// </summary>
		public ulong? VolumeAsk
		{
			get { return volumeAsk; }
		}
	}
}
