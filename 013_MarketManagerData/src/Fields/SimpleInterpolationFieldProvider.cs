/*
 * Provides interpolated fields for instruments whose names match the SimpleInterpolationUtils
 * patterns. When the base reports an instrument added, a SimpleInterpolationRequest is created,
 * and AddRequest stores one per instrument name. The request's InitRequest parses the name into
 * currency, valuta info, exchange and type, and picks source field ids, falling back to the
 * provider's own ask, bid, last and previous-close ids. GetSpotInstrument asks
 * SimpleInterpolationBaseInstrumentDict for the spot instrument matching type, currency, exchange
 * and valuta key. On removal the request is disposed and the cache entry dropped only once no
 * consumer of the opposite kind still lists the instrument.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Xml.Schemes;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
	#region SimpleInterpolationRequest
	internal class SimpleInterpolationFieldProvider : ValutaInterpolationFieldProvider
	{
		internal class SimpleInterpolationRequest : InterpolationRequestBase
		{
			/// <summary>
			/// Set from the parsed name in InitRequest and passed on to the spot dictionary by
			/// GetSpotInstrument.
			/// </summary>
			private SimpleInterpolationType simpleInterpolationType;

			public SimpleInterpolationRequest(DataContext context, SimpleInterpolationFieldProvider simpleInterpolationFieldProvider, string requestInstrument)
				: base(context, simpleInterpolationFieldProvider, requestInstrument)
			{ }

			protected override void InitRequest()
			{
				string currency = "";
				RequestValutaInfo valutaInfo = null;
				string exchange = "";
				SimpleInterpolationType simpleInterpolationType = SimpleInterpolationType.None;

				// When parsing fails nothing is assigned, so Underlying, ValutaInfo and the source
				// field ids keep their prior values.
				if (SimpleInterpolationUtils.TryParseInstrument(Instrument, ref currency, ref valutaInfo, ref exchange, ref simpleInterpolationType))
				{
					Underlying = currency;
					ValutaInfo = valutaInfo;
					RequestExchange = exchange;
					this.simpleInterpolationType = simpleInterpolationType;

					// The parsed exchange is used as the key here, and it is already "TFI" when
					// the name carried DEF.
					InterpolationValutaExchangeData interpolationValutaExchangeData = InterpolationValutaExchange.ExchangeInfo[exchange];

					// Each source id falls back to the provider's constant when the exchange data
					// has none; for example, a null AskFieldId gives "28".
					if (interpolationValutaExchangeData.AskFieldId == null)
						SourceAskFieldId = AskFieldId;
					else
						SourceAskFieldId = interpolationValutaExchangeData.AskFieldId;

					if (interpolationValutaExchangeData.BidFieldId == null)
						SourceBidFieldId = BidFieldId;
					else
						SourceBidFieldId = interpolationValutaExchangeData.BidFieldId;

					if (interpolationValutaExchangeData.LastFieldId == null)
						SourceLastFieldId = LastFieldId;
					else
						SourceLastFieldId = interpolationValutaExchangeData.LastFieldId;

					if (interpolationValutaExchangeData.PrevDayCloseFieldId == null)
						SourcePrevDayCloseFieldId = PrevDayCloseFieldId;
					else
						SourcePrevDayCloseFieldId = interpolationValutaExchangeData.PrevDayCloseFieldId;
				}
			}

			internal override string GetSpotInstrument(string exactValutaKey)
			{
				return ((SimpleInterpolationFieldProvider)provider).SimpleInterpolationSpotInstruments.GetSpotInstrument(simpleInterpolationType, Underlying, RequestExchange, exactValutaKey);
			}
		}

		internal const string ProviderId = "SimpleInterpolationProvider";

		private ISpotDict spotInstruments;
		private SimpleInterpolationBaseInstrumentDict simpleInterpolationSpotInstruments;

		private const string AskFieldId = "28";
		private const string BidFieldId = "30";
		private const string LastFieldId = "80";
		private const string PrevDayCloseFieldId = "122";
		private const string DateFieldId = "25";
		private const string TimeFieldId = "26";

		/// <summary>
		/// Static and shared by every instance: each constructor empties it and re-adds entry 0, so
		/// it holds that single entry after any construction.
		/// </summary>
		internal static Dictionary<int, string> DefaultExchanges;

		public SimpleInterpolationBaseInstrumentDict SimpleInterpolationSpotInstruments { get { return simpleInterpolationSpotInstruments; } }

		private Dictionary<string, SimpleInterpolationRequest> simpleInterpolationRequests = new Dictionary<string, SimpleInterpolationRequest>();

		private object currentInstrumentsLock = new object();
		private List<string> currentInstruments = new List<string>();
		internal override List<string> CurrentInstruments { get { return currentInstruments; } }

		internal override ISpotDict SpotInstruments { get { return spotInstruments; } set { spotInstruments = value; } }

		public SimpleInterpolationFieldProvider(DataContext context, FieldServer fieldServer)
			: base(context, fieldServer)
		{
			if (DefaultExchanges == null)
				DefaultExchanges = new Dictionary<int, string>();
			else
				DefaultExchanges.Clear();

			DefaultExchanges.Add(0, "TFI");
			simpleInterpolationSpotInstruments = new SimpleInterpolationBaseInstrumentDict();
		}

		public override string Id { get { return ProviderId; } }

		protected override void InitializeMetaData()
		{
			base.InitializeMetaData();

			// Replaces the base list with the seven ids this provider serves, including the
			// inherited ValutaFieldId.
			fieldIds = new string[] { AskFieldId, BidFieldId, LastFieldId, PrevDayCloseFieldId, DateFieldId, TimeFieldId, ValutaFieldId };
		}

		protected override void OnInstrumentAdded(InstrumentRequest request)
		{
			base.OnInstrumentAdded(request);
			// If a request for this name is already stored, AddRequest keeps that one and drops
			// the new one.
			AddRequest(new SimpleInterpolationRequest(context, this, request.Instrument));
		}

		protected override void OnInstrumentRemoved(InstrumentRequest request)
		{
			base.OnInstrumentRemoved(request);
			string instrument = request.Instrument;

			// Takes currentInstrumentsLock first and CacheLock inside it.
			lock (currentInstrumentsLock)
			{
				lock (CacheLock)
				{
					// The update and the snapshot consumers share one request, so it goes only with
					// the last of them.
					SimpleInterpolationRequest simpleInterpolationRequest;
					// The check uses GetInstruments for the kind opposite to the one removed;
					// while that kind still lists the instrument, both the request and the cache
					// entry stay.
					if (!GetInstruments(!request.Update).ContainsKey(instrument) && simpleInterpolationRequests.TryGetValue(instrument, out simpleInterpolationRequest))
					{
						simpleInterpolationRequest.Dispose();
						simpleInterpolationRequests.Remove(instrument);
					}

					// remove from cache, there are no update consumers left, delete it!
					if (!GetInstruments(!request.Update).ContainsKey(instrument))
					{
						RemoveFromCache(instrument);
					}
				}
			}
		}

		protected override bool HasCurrentData(string Instrument)
		{
			lock (currentInstrumentsLock)
				return currentInstruments.Contains(Instrument);
		}

		/// <summary>
		/// Returns false when no request is stored for the instrument; otherwise the field server
		/// decides based on the request.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			SimpleInterpolationRequest simpleInterpolationRequest;
			return simpleInterpolationRequests.TryGetValue(instrument, out simpleInterpolationRequest) && FieldServer.IsMsApiDependent(simpleInterpolationRequest);

		}

		/// <summary>
		/// The first request stored for a name wins; the check and the add run under
		/// currentInstrumentsLock.
		/// </summary>
		private void AddRequest(SimpleInterpolationRequest simpleInterpolationRequest)
		{
			lock (currentInstrumentsLock)
			{
				if (!simpleInterpolationRequests.ContainsKey(simpleInterpolationRequest.Instrument))
				{
					simpleInterpolationRequests.Add(simpleInterpolationRequest.Instrument, simpleInterpolationRequest);
				}
			}
		}
	}
	#endregion
}
