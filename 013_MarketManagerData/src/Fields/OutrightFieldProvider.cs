/*
 * Supplies forward swap, swap-percent and outright fields for currency-pair instruments, computed
 * from internal outright requests against spot instruments. Adding an instrument wraps it in an
 * OutrightRequest, stored under the instrument string until no consumer of either kind still holds
 * it. Each OutrightRequest parses its instrument and finds a spot source through
 * GetSpotInstrument, using either a fixed exchange or the default exchange pool. On SetSpotInfo it
 * builds either one internal request for an exact valuta match or a top and bottom pair around the
 * requested date. Their value changes come back through SetValues, which writes either the plain
 * ask/bid/last fields or the full broken-date set into the field cache.
 */
using MarketManager.Core;
using MarketManager.Data.Common;
using static MarketManager.Data.Fields.FieldCache;
using NDde.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using GALSATO.MarketServer.Core;
using static MarketManager.Data.DataCore.Permissions;
using static MarketManager.Data.Fields.OutrightFieldProvider.OutrightRequest;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// Holds fifteen ask, bid and last values in five groups named from, intermediate,
	/// from-to-intermediate, to and result; every value starts as NaN, so a value that was never
	/// set reads as not available rather than as zero.
	/// </summary>
	internal class CrossrateForForwardInfo
	{
		private double crossrateFromAskValue = double.NaN;
		private double crossrateFromBidValue = double.NaN;
		private double crossrateFromLastValue = double.NaN;

		private double crossrateIntermediateAskValue = double.NaN;
		private double crossrateIntermediateBidValue = double.NaN;
		private double crossrateIntermediateLastValue = double.NaN;

		private double crossrateFromCurrIntermCurrAskValue = double.NaN;
		private double crossrateFromCurrIntermCurrBidValue = double.NaN;
		private double crossrateFromCurrIntermCurrLastValue = double.NaN;

		private double crossrateToAskValue = double.NaN;
		private double crossrateToBidValue = double.NaN;
		private double crossrateToLastValue = double.NaN;

		private double crossrateAskValue = double.NaN;
		private double crossrateBidValue = double.NaN;
		private double crossrateLastValue = double.NaN;

		internal double CrossrateFromAskValue { get => crossrateFromAskValue; set => crossrateFromAskValue = value; }
		internal double CrossrateFromBidValue { get => crossrateFromBidValue; set => crossrateFromBidValue = value; }
		internal double CrossrateFromLastValue { get => crossrateFromLastValue; set => crossrateFromLastValue = value; }
		
		internal double CrossrateIntermediateAskValue { get => crossrateIntermediateAskValue; set => crossrateIntermediateAskValue = value; }
		internal double CrossrateIntermediateBidValue { get => crossrateIntermediateBidValue; set => crossrateIntermediateBidValue = value; }
		internal double CrossrateIntermediateLastValue { get => crossrateIntermediateLastValue; set => crossrateIntermediateLastValue = value; }

		internal double CrossrateFromCurrIntermCurrAskValue { get => crossrateFromCurrIntermCurrAskValue; set => crossrateFromCurrIntermCurrAskValue = value; }
		internal double CrossrateFromCurrIntermCurrBidValue { get => crossrateFromCurrIntermCurrBidValue; set => crossrateFromCurrIntermCurrBidValue = value; }
		internal double CrossrateFromCurrIntermCurrLastValue { get => crossrateFromCurrIntermCurrLastValue; set => crossrateFromCurrIntermCurrLastValue = value; }

		internal double CrossrateToAskValue { get => crossrateToAskValue; set => crossrateToAskValue = value; }
		internal double CrossrateToBidValue { get => crossrateToBidValue; set => crossrateToBidValue = value; }
		internal double CrossrateToLastValue { get => crossrateToLastValue; set => crossrateToLastValue = value; }

		internal double CrossrateAskValue { get => crossrateAskValue; set => crossrateAskValue = value; }
		internal double CrossrateBidValue { get => crossrateBidValue; set => crossrateBidValue = value; }
		internal double CrossrateLastValue { get => crossrateLastValue; set => crossrateLastValue = value; }
	}

	internal class OutrightFieldProvider : ValutaInterpolationFieldProvider
	{
		/// <summary>
		/// Returned by Id, and used as the key under which InitializeMetaData registers this
		/// provider's field metadata.
		/// </summary>
		internal const string ProviderId = @"Outright";

		/// <summary>
		/// Static, so it is shared by every provider instance: the constructor creates a
		/// ForwardRequestDict only when none exists yet, and a value assigned through the
		/// SpotInstruments setter on any instance replaces it for all of them.
		/// </summary>
		internal static ISpotDict spotInstruments;

		/// <summary>
		/// Raised once per tick of the one-second timer, with this provider as sender and empty
		/// event args.
		/// </summary>
		internal event EventHandler OutrightTimerTick;

		/// <summary>
		/// Created in the constructor but started only by AddRequest; calling Start on a Windows
		/// Forms timer that is already running leaves it running, so each added instrument may call
		/// it again without harm.
		/// </summary>
		private System.Windows.Forms.Timer timer;

		#region Definitions

		/// <summary>
		/// The first five ids, together with the inherited ValutaFieldId, make up fieldIds in
		/// InitializeMetaData; the ids from 105001 upward are this provider's own computed fields,
		/// which get their metadata there.
		/// </summary>
		internal const string AskFieldId = @"28";
		internal const string BidFieldId = @"30";
		internal const string LastFieldId = @"80";
		internal const string DateFieldId = @"25";
		internal const string TimeFieldId = @"26";
		internal const string AskSwapFieldId = @"105001";
		internal const string BidSwapFieldId = @"105002";
		internal const string AskSwapPercentFieldId = @"105003";
		internal const string BidSwapPercentFieldId = @"105004";
		internal const string AskOutrightFieldId = @"105005";
		internal const string BidOutrightFieldId = @"105006";
		internal const string LastSwapFieldId = @"105008";
		internal const string LastSwapPercentFieldId = @"105009";
		internal const string LastOutrightFieldId = @"105010";

		/// <summary>
		/// Maps position 0..n-1 to an exchange name in configuration order, so GetSpotInstrument
		/// can walk the pool by index; it is static and each constructor clears and refills it, so
		/// the permissions of the most recently built provider decide the pool for all of them.
		/// </summary>
		internal static Dictionary<int, string> DefaultExchanges;


		/// <summary>
		/// One OutrightRequest per instrument string, shared by the update and snapshot consumers
		/// of that instrument; AddRequest and OnInstrumentRemoved change it only while holding
		/// currentInstrumentsLock.
		/// </summary>
		private Dictionary<string, OutrightRequest> outrightRequests = new Dictionary<string, OutrightRequest>();

		#endregion

		internal override List<string> CurrentInstruments
		{
			get { return currentInstruments; }
		}

		internal override ISpotDict SpotInstruments
		{
			get { return spotInstruments; }
			set { spotInstruments = value; }
		}

		/// <summary>
		/// Guards currentInstruments and outrightRequests; OnInstrumentRemoved takes this lock
		/// before cb, so taking the two in the opposite order anywhere else could deadlock.
		/// </summary>
		public readonly object currentInstrumentsLock = new object();
		private List<string> currentInstruments = new List<string>();

		public OutrightFieldProvider(DataContext context, FieldServer fieldServer, DataCore.Permissions permissions)
			: base(context, fieldServer)
		{
			// Only the first provider ever constructed creates the shared dictionary; later
			// instances reuse it.
			if (spotInstruments == null)
				spotInstruments = new ForwardRequestDict();

			// Clearing the existing dictionary keeps the same object alive for any holder of it,
			// instead of swapping in a new one.
			if (DefaultExchanges == null)
				DefaultExchanges = new Dictionary<int, string>();
			else
				DefaultExchanges.Clear();

			MarketServerParameterSet mktSrvParServer;

			// The pool is filled only when this permission check succeeds; otherwise it stays
			// empty, and the default-pool branch of GetSpotInstrument finds no exchange and
			// returns null.
			if (permissions.IsPermissioned(PermissionableFunction.MMFProductParameters, "ConfigForwardInterestDeposit", out mktSrvParServer))
			{
				string defExchangesRaw;
				// Fallback list, used when no parameter set comes back or when the configured
				// value is blank.
				string defExchanges = "TFI;COBAF;DREBA;MMCOMP";

				if ((object)mktSrvParServer == null)
					defExchangesRaw = defExchanges;
				else
				{
					defExchangesRaw = mktSrvParServer.GetParameterAsStr("ForwardBoersenplaetze", "TFI");

					// A value made only of whitespace counts as missing and is replaced by the
					// fallback list.
					if (string.IsNullOrEmpty(defExchangesRaw.Trim()))
						defExchangesRaw = defExchanges;
				}

				// Example: the raw value "A;B; C" yields {0:"A", 1:"B", 2:"C"}, because each part
				// is trimmed; an empty part such as the one between ";;" is stored as "" and
				// skipped later by GetSpotInstrument.
				if (!string.IsNullOrEmpty(defExchangesRaw))
				{
					int count = 0;

					foreach (string exchange in defExchangesRaw.Split(';'))
						DefaultExchanges.Add(count++, exchange.Trim());
				}
			}


			timer = new System.Windows.Forms.Timer();
			timer.Interval = 1000;
			timer.Tick += timer_Tick;
		}

		/// <summary>
		/// Passes each timer tick on to OutrightTimerTick; the null check avoids a
		/// NullReferenceException when nothing has subscribed.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			if(OutrightTimerTick != null)
				OutrightTimerTick(this, EventArgs.Empty);
		}


		public override string Id
		{
			get { return ProviderId; }
		}

		/// <summary>
		/// Runs the base setup first, then registers the nine double-typed computed fields under
		/// this provider's Id, with translation keys equal to their names. It then sets fieldIds to
		/// the six input fields these computations depend on.
		/// </summary>
		protected override void InitializeMetaData()
		{
			base.InitializeMetaData();

			List<FieldMetaData> fieldMetaData = new List<FieldMetaData>();

			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.AskSwapFieldId, "SwapAsk", "SwapAsk", AppUtils.Translations["SwapAsk"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.BidSwapFieldId, "SwapBid", "SwapBid", AppUtils.Translations["SwapBid"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.LastSwapFieldId, "SwapLast", "SwapLast", AppUtils.Translations["SwapLast"], FieldDataType.Double));

			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.AskSwapPercentFieldId, "SwapPercentAsk", "SwapPercentAsk", AppUtils.Translations["SwapPercentAsk"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.BidSwapPercentFieldId, "SwapPercentBid", "SwapPercentBid", AppUtils.Translations["SwapPercentBid"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.LastSwapPercentFieldId, "SwapPercentLast", "SwapPercentLast", AppUtils.Translations["SwapPercentLast"], FieldDataType.Double));

			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.AskOutrightFieldId, "OutrightAsk", "OutrightAsk", AppUtils.Translations["OutrightAsk"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.BidOutrightFieldId, "OutrightBid", "OutrightBid", AppUtils.Translations["OutrightBid"], FieldDataType.Double));
			fieldMetaData.Add(new FieldMetaData(OutrightFieldProvider.LastOutrightFieldId, "OutrightLast", "OutrightLast", AppUtils.Translations["OutrightLast"], FieldDataType.Double));

			this.FieldCache.MetaData.Add(this.Id, fieldMetaData);

			fieldIds = new string[]
			{
				OutrightFieldProvider.AskFieldId,
				OutrightFieldProvider.BidFieldId,
				OutrightFieldProvider.LastFieldId,
				OutrightFieldProvider.DateFieldId,
				OutrightFieldProvider.TimeFieldId,
				OutrightFieldProvider.ValutaFieldId,
			};
		}

		/// <summary>
		/// The base class records the consumer first; a new OutrightRequest is then offered to
		/// AddRequest, which keeps only the first request per instrument, so a second consumer of
		/// the same instrument shares the one already stored.
		/// </summary>
		protected override void OnInstrumentAdded(FieldProviderByInstrument.InstrumentRequest request)
		{
			base.OnInstrumentAdded(request);

			AddRequest(new OutrightRequest(context, this, request.Instrument));
		}

		/// <summary>
		/// Runs the base removal first, then checks under both locks whether the other consumer
		/// kind (!request.Update) still holds the instrument before releasing shared state.
		/// </summary>
		protected override void OnInstrumentRemoved(FieldProviderByInstrument.InstrumentRequest request)
		{
			base.OnInstrumentRemoved(request);

			string instrument = request.Instrument;

			lock (currentInstrumentsLock)
			{
				lock (cb)
				{
					OutrightRequest outrightRequest;

					// The update and the snapshot consumers share one request, so it goes only with
					// the last of them.
					if (!GetInstruments(!request.Update).ContainsKey(instrument) && outrightRequests.TryGetValue(instrument, out outrightRequest))
					{
						outrightRequest.Dispose();
						outrightRequests.Remove(instrument);
					}

					// The cache entries are dropped under the same condition even if no
					// OutrightRequest was stored for the instrument.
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
		/// Returns false for an instrument with no stored request; fieldId is not consulted, so
		/// every field of one instrument gets the same answer.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			OutrightRequest outrightRequest;

			return outrightRequests.TryGetValue(instrument, out outrightRequest) && this.FieldServer.IsMsApiDependent(outrightRequest);
		}

		/// <summary>
		/// Starts the timer on every call, then stores the request only if its instrument is not
		/// yet present, so a duplicate leaves the existing request in place.
		/// </summary>
		private void AddRequest(OutrightRequest outrightRequest)
		{
			timer.Start();

			lock (currentInstrumentsLock)
			{
				if (!outrightRequests.ContainsKey(outrightRequest.Instrument))
				{
					outrightRequests.Add(outrightRequest.Instrument, outrightRequest);
				}
			}
		}

		/// <summary>
		/// Handles one outer instrument: it parses the instrument, resolves a spot source and owns
		/// the internal requests under the keys "EXACT" or "TOP" and "BOTTOM". Whenever an internal
		/// request changes, it writes the derived values for the instrument into the provider's
		/// field cache.
		/// </summary>
		internal class OutrightRequest : InterpolationRequestBase
		{
			/// <summary>
			/// These names stay empty until InitRequest parses the instrument successfully.
			/// </summary>
			private string fromCurrencyName = "";
			private string toCurrencyName = "";
			private UserDefinedCrossrates userDefinedCrossrates;
			private Dictionary<string, OutrightRequestInternal> outrightRequests = new Dictionary<string, OutrightRequestInternal>();

			/// <summary>
			/// The position in DefaultExchanges where the last search stopped; it starts at 0, and
			/// a successful search returns without advancing it, so the next call starts at the
			/// exchange that matched before.
			/// </summary>
			private int actualDefExchangeIndex;

			/// <summary>
			/// Remains None when parsing fails, and SetValues then writes nothing.
			/// </summary>
			private RequestedInfo requestedInfo = RequestedInfo.None;

			private bool showInterpolated;

			public OutrightRequest(DataContext context, OutrightFieldProvider outrightFieldProvider, string instrument)
				: base(context, outrightFieldProvider, instrument)
			{
			}

			/// <summary>
			/// If TryParseInstrument fails, every field keeps its default: empty currency names,
			/// RequestedInfo.None, and no exchange.
			/// </summary>
			protected override void InitRequest()
			{
				RequestValutaInfo valInfo;
				string exchange;
				string fromCurrency;
				string toCurrency;
				bool useDefVal;
				RequestedInfo requestInfo;
				UserDefinedCrossrates userDefinedCRs;
				int interpolationB;
				bool showInterpol;

				if (OutrightUtils.TryParseInstrument(this.Instrument, out fromCurrency, out toCurrency, out valInfo, out exchange, out requestInfo, out useDefVal, out userDefinedCRs, out interpolationB, out showInterpol))
				{
					Underlying = fromCurrency;
					fromCurrencyName = fromCurrency;
					toCurrencyName = toCurrency;
					ValutaInfo = valInfo;

					requestedInfo = requestInfo;

					UseDefaultExchangePool = useDefVal;
					userDefinedCrossrates = userDefinedCRs; 
					interpolationBase = interpolationB;
					// Stores the negation of the parsed flag: a parsed true makes the SetXxx
					// methods write NaN prices for interpolated results.
					showInterpolated = !showInterpol;


					// With the default pool in use, RequestExchange is left unset here;
					// GetSpotInstrument sets it once a matching exchange is found.
					if (!useDefVal)
						RequestExchange = exchange;
				}
			}

			/// <summary>
			/// Returns the internal outright key for a valuta key, or null when no usable spot
			/// source exists. Example: Underlying "EUR", to-currency "USD", key "V1" and exchange
			/// "X" give "EURUSD.V1.X.FO.INTERNAL".
			/// </summary>
			internal override string GetSpotInstrument(string exactValutaKey)
			{
				if (UseDefaultExchangePool)
				{
					// First pass: takes the first exchange, from the saved index onward, that
					// lists spot instruments for both currencies at this valuta key.
					while (actualDefExchangeIndex < OutrightFieldProvider.DefaultExchanges.Count)
					{
						string exchange = OutrightFieldProvider.DefaultExchanges[actualDefExchangeIndex];

						if (!string.IsNullOrEmpty(exchange))
						{
							string fromInstrument = provider.SpotInstruments.GetSpotInstrument(fromCurrencyName, exchange, exactValutaKey);
							string toInstrument = provider.SpotInstruments.GetSpotInstrument(toCurrencyName, exchange, exactValutaKey);

							if (!string.IsNullOrEmpty(fromInstrument) && !string.IsNullOrEmpty(toInstrument))
							{
								RequestExchange = exchange;
								return Underlying + toCurrencyName + @"." + exactValutaKey + @"." + RequestExchange + @".FO" + @".INTERNAL";
							}
						}

						actualDefExchangeIndex++;
					}

						// Fallback: scans the whole pool once for each currency, and fromExch and
						// toExch end up as the last exchange in pool order that carries that side.
						// Example: with pool {0:A, 1:B}, the from side only on A and the to side
						// only on B, the first pass fails for both exchanges, and the result uses
						// the exchange name "DEF".
						int index = 0;
						string fromExch = "";

						for (; index < OutrightFieldProvider.DefaultExchanges.Count; index++)
						{
							string exchange = OutrightFieldProvider.DefaultExchanges[index];

							if (!string.IsNullOrEmpty(exchange) && !string.IsNullOrEmpty(provider.SpotInstruments.GetSpotInstrument(fromCurrencyName, exchange, exactValutaKey)))
							{
								fromExch = exchange;
							}
						}

						index = 0;
						string toExch = "";

						for (; index < OutrightFieldProvider.DefaultExchanges.Count; index++)
						{
							string exchange = OutrightFieldProvider.DefaultExchanges[index];

							if (!string.IsNullOrEmpty(exchange) && !string.IsNullOrEmpty(provider.SpotInstruments.GetSpotInstrument(toCurrencyName, exchange, exactValutaKey)))
							{
								toExch = exchange;
							}
						}

						if (!string.IsNullOrEmpty(fromExch) && !string.IsNullOrEmpty(toExch))
						{
							RequestExchange = @"DEF";
							return Underlying + toCurrencyName + @"." + exactValutaKey + @".DEF" + @".FO" + @".INTERNAL";
						}
						else 
						{
							return null;
						}
				}
				else
				{
					// With a fixed exchange, only the to-currency spot instrument is checked
					// before the key is built.
					if (!string.IsNullOrEmpty(provider.SpotInstruments.GetSpotInstrument(toCurrencyName, RequestExchange, exactValutaKey)))
					{
						return Underlying + toCurrencyName + @"." + exactValutaKey + "." + RequestExchange + @".FO" + @".INTERNAL";
					}
				}

				return null;
			}

			/// <summary>
			/// Has three outcomes: the spot info changed, so the old one is disposed and the
			/// internal requests are rebuilt; spot info is found for the first time, so the
			/// requests are built; otherwise only the pending recap is cleared, which covers
			/// unchanged spot info.
			/// </summary>
			protected override void SetSpotInfo()
			{
				SpotInfo info = provider.GetSpotInfo(this);

				if(spotInfo != null && !spotInfo.Equals(info))
				{
					spotInfo.Dispose();
					spotInfo = null;
					spotInfo = info;

					RequestInternalOutrights();
				}
				else if(info != null && spotInfo == null)
				{
					spotInfo = info;

					RequestInternalOutrights();
				}
				else
				{
					RemovePendingRecap();
				}
			}

			/// <summary>
			/// Disposing first also clears the dictionary, so the Add calls below cannot fail on a
			/// key that is already there. If Create returns null, nothing is stored or subscribed,
			/// and no values are written.
			/// </summary>
			private void RequestInternalOutrights()
			{
				DisposeOutrightRequestsInternal();

				if (spotInfo is SpotInfoExact)
				{
					string spotInstrument = (spotInfo as SpotInfoExact).SpotInstrument;
					OutrightRequestInternal request = OutrightRequestInternal.Create(context, spotInstrument, provider as OutrightFieldProvider, true, requestedInfo, userDefinedCrossrates, interpolationBase);

					if (request != null)
					{
						// The handlers are attached before the first SetValues, so every later
						// change from the internal request recomputes the fields, and an
						// unavailable instrument sends the request back through SetSpotInfo.
						request.ValueChanged += OutrightRequestInternal_ValueChanged;
						request.OutrightInstrumentUnavailable += OutrightRequestInternal_OutrightInstrumentUnavailable;
						outrightRequests.Add(@"EXACT", request);

						SetValues();
					}
				}
				else if (spotInfo is SpotInfoBetween)
				{
					SpotInfoBetween info = spotInfo as SpotInfoBetween;

					string valutaTop = info.SpotInstrumentTop;
					string valutaBottom = info.SpotInstrumentBottom;

					OutrightRequestInternal request_top = OutrightRequestInternal.Create(context, valutaTop, provider as OutrightFieldProvider, true, requestedInfo, userDefinedCrossrates, interpolationBase);
					OutrightRequestInternal request_bottom = OutrightRequestInternal.Create(context, valutaBottom, provider as OutrightFieldProvider, true, requestedInfo, userDefinedCrossrates, interpolationBase);

					// Both ends are needed for interpolation; if either Create call returns null,
					// neither request is stored.
					if (request_top != null && request_bottom != null)
					{
						outrightRequests.Add(@"TOP", request_top);
						outrightRequests.Add(@"BOTTOM", request_bottom);

						request_top.ValueChanged += OutrightRequestInternal_ValueChanged;
						request_bottom.ValueChanged += OutrightRequestInternal_ValueChanged;

						request_top.OutrightInstrumentUnavailable += OutrightRequestInternal_OutrightInstrumentUnavailable;
						request_bottom.OutrightInstrumentUnavailable += OutrightRequestInternal_OutrightInstrumentUnavailable;

						SetValues();
					}
				}
			}

			/// <summary>
			/// Dispatches on the parsed request kind: BrokenDate writes the full field set, while
			/// Swap, Outright and Percent write only ask/bid/last of that kind.
			/// </summary>
			private void SetValues()
			{
				switch (requestedInfo)
				{
					case RequestedInfo.BrokenDate:
						SetBrokenDateValuesIntern(); 
						break;
					case RequestedInfo.Swap:
					case RequestedInfo.Outright:
					case RequestedInfo.Percent:
						SetSeparateValuesIntern();
						break;
					case RequestedInfo.None:
					default:
						return;
				}
			}

			/// <summary>
			/// With an exact match, the values of the single internal request are used as they are.
			/// With a top and bottom pair, each of the six values is interpolated by
			/// provider.Interpolation between the valuta dates of the two ends, at RequestDate. If
			/// the needed keys are missing, nothing is written.
			/// </summary>
			private void SetBrokenDateValuesIntern()
			{
				if (spotInfo is SpotInfoExact && outrightRequests.ContainsKey(@"EXACT"))
				{
					OutrightRequestInternal orInternal = outrightRequests[@"EXACT"];

					// The day count comes from the base GetCountDays using interpolationBase, and
					// is cast to uint for the cache.
					uint daysToCalculate = (uint)GetCountDays(ValutaInfo, interpolationBase);

					UpdateBrokenDateValues(
						orInternal.RetSwapAsk, orInternal.RetSwapBid, orInternal.RetSwapPercentAsk, orInternal.RetSwapPercentBid, orInternal.RetOutrightAsk, orInternal.RetOutrightBid,
						ValutaInfo.RequestDate.Date, AppUtils.Translations[@"UNIVERSAL.nein"], daysToCalculate
						);
				}
				else if (spotInfo is SpotInfoBetween && outrightRequests.ContainsKey(@"TOP") && outrightRequests.ContainsKey(@"BOTTOM"))
				{
					double retSwapAsk = double.NaN;
					double retSwapBid = double.NaN;
					double retSwapPercentAsk = double.NaN;
					double retSwapPercentBid = double.NaN;
					double retOutrightAsk = double.NaN;
					double retOutrightBid = double.NaN;

					SpotInfoBetween info = spotInfo as SpotInfoBetween;
					OutrightRequestInternal orInternalTopRequest = outrightRequests[@"TOP"];
					OutrightRequestInternal orInternalBottomRequest = outrightRequests[@"BOTTOM"];
					// The bracketing dates are looked up from the valuta keys of the top and
					// bottom spot instruments.
					DateTime upperDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(info.SpotValutaKeyTop).Valuta.Date;
					DateTime lowerDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(info.SpotValutaKeyBottom).Valuta.Date;

					retSwapAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapAsk, orInternalBottomRequest.RetSwapAsk);
					retSwapBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapBid, orInternalBottomRequest.RetSwapBid);
					retSwapPercentAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapPercentAsk, orInternalBottomRequest.RetSwapPercentAsk);
					retSwapPercentBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapPercentBid, orInternalBottomRequest.RetSwapPercentBid);
					retOutrightAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetOutrightAsk, orInternalBottomRequest.RetOutrightAsk);
					retOutrightBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetOutrightBid, orInternalBottomRequest.RetOutrightBid);

					uint daysToCalculate = (uint)GetCountDays(ValutaInfo, interpolationBase);

					// When showInterpolated is false, the valuta date, the interpolated flag and
					// the day count are still written, but all six prices are NaN.
					if(showInterpolated)
						UpdateBrokenDateValues(retSwapAsk, retSwapBid, retSwapPercentAsk, retSwapPercentBid, retOutrightAsk, retOutrightBid, ValutaInfo.RequestDate.Date, AppUtils.Translations[@"UNIVERSAL.ja"], daysToCalculate);
					else
						UpdateBrokenDateValues(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, ValutaInfo.RequestDate.Date, AppUtils.Translations[@"UNIVERSAL.ja"], daysToCalculate);
				}
			}

			/// <summary>
			/// Writes the ask/bid/last values of the requested kind into the plain Ask, Bid and
			/// Last fields through the base UpdateValues, with precision 6 and realtime push
			/// quality. valueTime is read once, so the date and time fields describe the same
			/// moment.
			/// </summary>
			private void SetSeparateValuesIntern()
			{
				int roundAsk = 0;
				int roundBid = 0;
				int roundLast = 0;

				double retAsk = double.NaN;
				double retBid = double.NaN;
				double retLast = double.NaN;

				DateTime valueTime = DateTime.Now;

				if (spotInfo is SpotInfoExact && outrightRequests.ContainsKey(@"EXACT"))
				{
					OutrightRequestInternal outrightRequestInternal = outrightRequests[@"EXACT"];

					// BrokenDate and None leave all three values as NaN.
					switch (requestedInfo)
					{
						case RequestedInfo.Swap:
							retAsk = outrightRequestInternal.RetSwapAsk;
							retBid = outrightRequestInternal.RetSwapBid;
							retLast = outrightRequestInternal.RetSwapLast;
							break;
						case RequestedInfo.Outright:
							retAsk = outrightRequestInternal.RetOutrightAsk;
							retBid = outrightRequestInternal.RetOutrightBid;
							retLast = outrightRequestInternal.RetOutrightLast;
							break;
						case RequestedInfo.Percent:
							retAsk = outrightRequestInternal.RetSwapPercentAsk;
							retBid = outrightRequestInternal.RetSwapPercentBid;
							retLast = outrightRequestInternal.RetSwapPercentLast;
							break;
						case RequestedInfo.BrokenDate:
						case RequestedInfo.None:
						default:
							break;
					}

					uint daysToCalculate = (uint)GetCountDays(ValutaInfo, interpolationBase);

					UpdateValues(retAsk, retBid, retLast, 
						6, 6, 6,
						Field.DataQuality.Realtime, Field.DataQuality.Realtime, Field.DataQuality.Realtime,
						Field.DataMode.Push, Field.DataMode.Push, Field.DataMode.Push,
						valueTime.Date, Field.DataQuality.Realtime, Field.DataMode.Push, valueTime,
						Field.DataQuality.Realtime, Field.DataMode.Push,
						ValutaInfo.RequestDate.Date, daysToCalculate, DateTime.Today, AppUtils.Translations[@"UNIVERSAL.nein"]);
				}
				else if (spotInfo is SpotInfoBetween && outrightRequests.ContainsKey(@"TOP") && outrightRequests.ContainsKey(@"BOTTOM"))
				{

					SpotInfoBetween info = spotInfo as SpotInfoBetween;

					OutrightRequestInternal orInternalTopRequest = outrightRequests[@"TOP"];
					OutrightRequestInternal orInternalBottomRequest = outrightRequests[@"BOTTOM"];
					DateTime upperDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(info.SpotValutaKeyTop).Valuta.Date;
					DateTime lowerDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(info.SpotValutaKeyBottom).Valuta.Date;

					switch (requestedInfo)
					{
						case RequestedInfo.Swap:
							retAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapAsk, orInternalBottomRequest.RetSwapAsk);
							retBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapBid, orInternalBottomRequest.RetSwapBid);
							retLast = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapLast, orInternalBottomRequest.RetSwapLast);
							break;
						case RequestedInfo.Outright:
							retAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetOutrightAsk, orInternalBottomRequest.RetOutrightAsk);
							retBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetOutrightBid, orInternalBottomRequest.RetOutrightBid);
							retLast = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetOutrightLast, orInternalBottomRequest.RetOutrightLast);
							break;
						case RequestedInfo.Percent:
							retAsk = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapPercentAsk, orInternalBottomRequest.RetSwapPercentAsk);
							retBid = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapPercentBid, orInternalBottomRequest.RetSwapPercentBid);
							retLast = provider.Interpolation(upperDate, lowerDate, RequestDate, orInternalTopRequest.RetSwapPercentLast, orInternalBottomRequest.RetSwapPercentLast);
							break;
						case RequestedInfo.BrokenDate:
						case RequestedInfo.None:
						default:
							break;
					}

					// roundAsk, roundBid and roundLast are 0 here, so the interpolated branch
					// always rounds to six decimals (1.23456789 becomes 1.234568) and NaN stays
					// NaN; the exact branch passes its values on unrounded.
					if (roundAsk > -1)
						retAsk = Math.Round(retAsk, 6);

					if (roundBid > -1)
						retBid = Math.Round(retBid, 6);

					if (roundLast > -1)
						retLast = Math.Round(retLast, 6);

					uint daysToCalculate = (uint)GetCountDays(ValutaInfo, interpolationBase);

					if(showInterpolated)
						UpdateValues(retAsk, retBid, retLast, 
							6, 6, 6,
							Field.DataQuality.Realtime, Field.DataQuality.Realtime, Field.DataQuality.Realtime,
							Field.DataMode.Push, Field.DataMode.Push, Field.DataMode.Push,
							valueTime.Date, Field.DataQuality.Realtime, Field.DataMode.Push, valueTime,
							Field.DataQuality.Realtime, Field.DataMode.Push,
							ValutaInfo.RequestDate.Date, daysToCalculate, DateTime.Today, AppUtils.Translations[@"UNIVERSAL.ja"]);
					else
						UpdateValues(double.NaN, double.NaN, double.NaN, 
							6, 6, 6,
							Field.DataQuality.Realtime, Field.DataQuality.Realtime, Field.DataQuality.Realtime,
							Field.DataMode.Push, Field.DataMode.Push, Field.DataMode.Push,
							valueTime.Date, Field.DataQuality.Realtime, Field.DataMode.Push, valueTime,
							Field.DataQuality.Realtime, Field.DataMode.Push,
							ValutaInfo.RequestDate.Date, daysToCalculate, DateTime.Today, AppUtils.Translations[@"UNIVERSAL.ja"]);
				}
			}

			/// <summary>
			/// Builds every change into one list and sends it to FieldCache.Add in a single Update
			/// call, then clears the pending recap. The translated valuta key is written with
			/// precision 0, the six prices with precision 6, and the date, the isInterpolated text
			/// and the day count with unknown data mode.
			/// </summary>
			protected void UpdateBrokenDateValues(double askSwap, double bidSwap, double askSwapPercent, double bidSwapPercent, double askOutright, double bidOutright, DateTime valutaValue, string isInterpolated, uint daysToCalculate)
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

				changes.Add(new FieldCache.FieldCacheChange(Instrument, @"105007", TranslateValutaKey(ValutaInfo.ValutaKey), Field.DataQuality.Realtime, Field.DataMode.Push, 0));

				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.AskSwapFieldId, askSwap, Field.DataQuality.Realtime, Field.DataMode.Push, 6));
				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.BidSwapFieldId, bidSwap, Field.DataQuality.Realtime, Field.DataMode.Push, 6));

				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.AskSwapPercentFieldId, askSwapPercent, Field.DataQuality.Realtime, Field.DataMode.Push, 6));
				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.BidSwapPercentFieldId, bidSwapPercent, Field.DataQuality.Realtime, Field.DataMode.Push, 6));

				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.AskOutrightFieldId, askOutright, Field.DataQuality.Realtime, Field.DataMode.Push, 6));
				changes.Add(new FieldCache.FieldCacheChange(Instrument, OutrightFieldProvider.BidOutrightFieldId, bidOutright, Field.DataQuality.Realtime, Field.DataMode.Push, 6));


				changes.Add(new FieldCache.FieldCacheChange(Instrument, @"141", valutaValue, Field.DataQuality.Unknown, Field.DataMode.Unknown));

				changes.Add(new FieldCache.FieldCacheChange(Instrument, @"105000", isInterpolated, Field.DataQuality.Realtime, Field.DataMode.Unknown));

				changes.Add(new FieldCache.FieldCacheChange(Instrument, @"105011", daysToCalculate, Field.DataQuality.Realtime, Field.DataMode.Unknown));

				provider.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);

				RemovePendingRecap();
			}

			/// <summary>
			/// Ignores senders that are not internal requests; otherwise it recomputes from all
			/// stored internal requests and not only from the sender, because interpolated values
			/// need both the top and the bottom.
			/// </summary>
			private void OutrightRequestInternal_ValueChanged(object sender, EventArgs e)
			{
				OutrightRequestInternal request = sender as OutrightRequestInternal;

				if (request == null)
					return;

				SetValues();
			}

			/// <summary>
			/// Resolves the spot info again, which can dispose the current internal requests and
			/// build new ones against another spot source.
			/// </summary>
			private void OutrightRequestInternal_OutrightInstrumentUnavailable(object sender, EventArgs e)
			{
				SetSpotInfo();
			}

			/// <summary>
			/// Declared with new, so it hides the base Dispose: a call through an OutrightRequest
			/// reference, as in OnInstrumentRemoved, also releases the internal requests, while a
			/// call through a base-typed reference runs only the base cleanup.
			/// </summary>
			public new void Dispose()
			{
				base.Dispose();

				DisposeOutrightRequestsInternal();
			}
			
			/// <summary>
			/// Detaches the handlers before each Dispose, so a late event cannot reach this
			/// request, and clears the dictionary at the end so RequestInternalOutrights can add
			/// the same keys again.
			/// </summary>
			private void DisposeOutrightRequestsInternal()
			{
				if (outrightRequests == null)
					return;

				if (outrightRequests.ContainsKey(@"EXACT") && outrightRequests[@"EXACT"] != null)
				{
					outrightRequests[@"EXACT"].ValueChanged -= OutrightRequestInternal_ValueChanged;
					outrightRequests[@"EXACT"].OutrightInstrumentUnavailable -= OutrightRequestInternal_OutrightInstrumentUnavailable;
					outrightRequests[@"EXACT"].Dispose();
					outrightRequests[@"EXACT"] = null;
				}
					
				if (outrightRequests.ContainsKey(@"TOP") && outrightRequests[@"TOP"] != null)
				{
					outrightRequests[@"TOP"].ValueChanged -= OutrightRequestInternal_ValueChanged;
					outrightRequests[@"TOP"].OutrightInstrumentUnavailable -= OutrightRequestInternal_OutrightInstrumentUnavailable;
					outrightRequests[@"TOP"].Dispose();
					outrightRequests[@"TOP"] = null;
				}
					
				if (outrightRequests.ContainsKey(@"BOTTOM") && outrightRequests[@"BOTTOM"] != null)
				{
					outrightRequests[@"BOTTOM"].ValueChanged -= OutrightRequestInternal_ValueChanged;
					outrightRequests[@"BOTTOM"].OutrightInstrumentUnavailable -= OutrightRequestInternal_OutrightInstrumentUnavailable;
					outrightRequests[@"BOTTOM"].Dispose();
					outrightRequests[@"BOTTOM"] = null;
				}

				outrightRequests.Clear();
			}

			/// <summary>
			/// Clears the pending recap after the base class handles a received recap.
			/// </summary>
			protected override void OnRecapReceived()
			{
				base.OnRecapReceived();
				RemovePendingRecap();
			}
		}
	}
}
