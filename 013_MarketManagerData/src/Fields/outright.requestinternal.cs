/*
 * Turns spot, swap and crossrate fields from a field cache into forward outright, swap-point and
 * annualised swap-percent figures for one currency instrument. `Create` builds the request, and
 * the constructor subscribes to the provider's timer. `Initialize` parses the instrument, picks a
 * calculation mode and subscribes to the source and crossrate fields that mode needs. The
 * field-cache change handlers store the latest swap values per side in the `swap*` fields and
 * refresh the crossrate snapshot in `crossrateForForwardInfo`. On each timer tick, `UpdateAll`
 * turns these into the `ret*` results, and `ValueChanged` is raised only when the values needed by
 * `requestedInfo` are present. The timer only calculates after `Initialize` has parsed the
 * instrument and at least one change handler has run, because those set `initialized`,
 * `enabledToReturn` and `calcMode`.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// Request to calculate directly all forward fields for an instrument.
	/// </summary>
	internal class OutrightRequestInternal : CrossRateRequestBase<OutrightFieldProvider>
	{
		#region Felder

		/// <summary>
		/// Set only when `TryParseInstrument` succeeds. Its valuta supplies the day count for swap
		/// percentages: `UpdateAllSingle` stops when it is null, and the two- and three-currency
		/// paths then write no results.
		/// </summary>
		private RequestValutaInfo valutaInfo;
		/// <summary>
		/// Snapshot of the ask, bid and last crossrate values for the from, to, intermediate,
		/// from-to-intermediate and target legs. `Initialize` replaces it, the `Set*Values` methods
		/// fill it, and the `UpdateAll*` methods read it.
		/// </summary>
		private CrossrateForForwardInfo crossrateForForwardInfo;
		/// <summary>
		/// Filled by reference in `CrossRateUtils.GetCalculationMode`; any of the three currencies
		/// may remain null, depending on the mode returned.
		/// </summary>
		private ICurrency foCurrencyFrom;
		private ICurrency foCurrencyIntermediate;
		private ICurrency foCurrencyTo;
		/// <summary>
		/// When true for a side, that side's swap value is taken as the outright itself instead of
		/// being added to the spot value.
		/// </summary>
		private bool isNonDelivFrom;
		private bool isNonDelivTo;
		/// <summary>
		/// Set true by the first `ProcessCrossrates` call; until then the timer tick does not
		/// calculate.
		/// </summary>
		private bool enabledToReturn;
		/// <summary>
		/// Set only after the instrument parsed successfully in `Initialize`, so a request with an
		/// unparseable instrument never calculates on the timer.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Optional overrides: when non-null, each non-NaN from/to ask or bid value here replaces
		/// the cached one, and `SetCrossrateValues` derives the target crossrate from the from and
		/// to legs.
		/// </summary>
		private UserDefinedCrossrates userDefinedCrossrates;
		/// <summary>
		/// Passed to `ValutaInterpolationFieldProvider.GetCountDays` together with the valuta to
		/// get the day count for swap percentages.
		/// </summary>
		private int interpolationBase;

		/// <summary>
		/// Instrument names for the crossrate legs; they stay empty when the mode does not set
		/// them, and the intermediate names are only processed when non-empty.
		/// </summary>
		private string crossrateFromName = "";
		private string crossrateIntermediateName = "";
		private string crossrateFromCurrIntermCurrName = "";
		private string crossrateToName = "";
		private string crossrateName = "";

		/// <summary>
		/// Latest swap values per side as captured by the field-cache handlers; NaN means not yet
		/// received, and the `UpdateAll*` guards treat NaN as "not ready".
		/// </summary>
		private double swapFromAsk = double.NaN;
		private double swapFromBid = double.NaN;
		private double swapFromLast = double.NaN;

		private double swapIntermediateAsk = double.NaN;
		private double swapIntermediateBid = double.NaN;
		private double swapIntermediateLast = double.NaN;

		private double swapToAsk = double.NaN;
		private double swapToBid = double.NaN;
		private double swapToLast = double.NaN;

		/// <summary>
		/// Records which field-cache handler ran last so `UpdateAll` knows which formula set to
		/// use; `None` makes `UpdateAll` do nothing.
		/// </summary>
		private CalcMode calcMode = CalcMode.None;

		/// <summary>
		/// Results exposed through the `Ret*` properties; they start as NaN and keep their last
		/// value whenever a calculation returns early.
		/// </summary>
		private double retSwapAsk = double.NaN;
		private double retSwapBid = double.NaN;
		private double retSwapLast = double.NaN;
		private double retSwapPercentAsk = double.NaN;
		private double retSwapPercentBid = double.NaN;
		private double retSwapPercentLast = double.NaN;
		private double retOutrightAsk = double.NaN;
		private double retOutrightBid = double.NaN;
		private double retOutrightLast = double.NaN;
		/// <summary>
		/// Chooses which results must be non-NaN in `ValidateReturnValues` before `ValueChanged` is
		/// raised.
		/// </summary>
		private RequestedInfo requestedInfo = RequestedInfo.None;

		#endregion // Felder
		#region Ereignisse

		/// <summary>
		/// Wird ausgelöst, wenn das Instrument nicht verfügbar ist.
		/// </summary>
		internal event EventHandler OutrightInstrumentUnavailable;
		/// <summary>
		/// Is called when the value is changed.
		/// </summary>
		internal event EventHandler ValueChanged;

		#endregion

		/// <summary>
		/// Private so that construction goes through `Create`, which discards invalid requests. The
		/// timer subscription made here is removed again in `Dispose`.
		/// </summary>
		private OutrightRequestInternal(DataContext context, string instrument, OutrightFieldProvider provider, bool update,
			RequestedInfo requestedInfo, UserDefinedCrossrates userDefinedCrossrates, int interpolationBase)
			: base(context, instrument, provider, update)
		{
			this.requestedInfo = requestedInfo;
			this.userDefinedCrossrates = userDefinedCrossrates;
			Provider.OutrightTimerTick += Provider_OutrightTimerTick;
			this.interpolationBase = interpolationBase;
		}

		protected override string[] SourceFieldIds
		{
			// The provider's field ids are requested for every source instrument in
			// `RequestSourceFields`.
			get { return this.Provider.SourceFieldIds; }
		}

		/// <summary>
		/// Read-only views of the results; they are meaningful once `ValueChanged` has been raised,
		/// and NaN before.
		/// </summary>
		public double RetSwapAsk { get => retSwapAsk; }
		public double RetSwapBid { get => retSwapBid; }
		public double RetSwapLast { get => retSwapLast; }
		public double RetSwapPercentAsk { get => retSwapPercentAsk; }
		public double RetSwapPercentBid { get => retSwapPercentBid; }
		public double RetSwapPercentLast { get => retSwapPercentLast; }
		public double RetOutrightAsk { get => retOutrightAsk; }
		public double RetOutrightBid { get => retOutrightBid; }
		public double RetOutrightLast { get => retOutrightLast; }

		protected virtual void OnOutrightInstrumentUnavailable()
		{
			// Listeners are notified before the pending recap is cleared, so the instrument is
			// still marked as requested once even though no data will arrive.
			if (this.OutrightInstrumentUnavailable != null)
				this.OutrightInstrumentUnavailable(this, EventArgs.Empty);
			RemovePendingRecap();
		}
		private void Provider_OutrightTimerTick(object sender, EventArgs e)
		{
			// Both flags are required: `initialized` guarantees a parsed instrument and a mode,
			// and `enabledToReturn` guarantees at least one field-cache change was processed.
			// `ValueChanged` is raised on every tick whose results pass validation, even if they
			// did not change.
			if (enabledToReturn && initialized)
			{
				UpdateAll();
				if (ValidateReturnValues())
				{
					OnValueChanged();
				}
			}
		}

		internal static OutrightRequestInternal Create(DataContext context, string instrument, OutrightFieldProvider provider,
			bool update, RequestedInfo requestedInfo, UserDefinedCrossrates userDefinedCrossrates, int interpolationBase)
		{
			// The constructor's base call runs the base setup; when the base then reports the
			// request as invalid, the half-built request is disposed, which also unsubscribes it
			// from the timer, and null is returned.
			OutrightRequestInternal request = new OutrightRequestInternal(context, instrument, provider, update, requestedInfo, userDefinedCrossrates, interpolationBase);
			if (request.IsValid)
				return request;

			request.Dispose();
			return null;
		}

		protected override bool TryParseInstrument(string instrument, out string fromCurrency, out string toCurrency,
			out string exchange, out bool useStrangler, out string valuta)
		{
			// `valuta` is null on failure, and `valutaInfo` is only replaced on success. Strangler
			// handling is always off for outright requests.
			valuta = null;
			RequestValutaInfo requestValuta;
			bool isValid = OutrightInternalUtils.TryParseInstrument(instrument, out fromCurrency, out toCurrency, out requestValuta, out exchange);

			if (isValid)
			{
				valuta = requestValuta.ValutaKey;
				this.valutaInfo = requestValuta;
			}
			useStrangler = false;

			return isValid;
		}

		protected override void FillFieldsForOneCurrency(double factor)
		{
			// For the single-currency identity case all nine results take the same factor; for
			// example, a factor of 1 makes every ask, bid, last, swap and percent result 1.
			// `ValueChanged` is raised at once, without waiting for the timer.
			retSwapAsk = factor;
			retSwapBid = factor;
			retSwapLast = factor;
			retSwapPercentAsk = factor;
			retSwapPercentBid = factor;
			retSwapPercentLast = factor;
			retOutrightAsk = factor;
			retOutrightBid = factor;
			retOutrightLast = factor;
			OnValueChanged();
		}

		protected override void RemovePendingRecap()
		{
			// Marks the instrument as requested once on the field server and drops its pending
			// recap entry; nothing happens while no provider is attached.
			if (Provider != null)
			{
				Provider.FieldServer.AddRequestedOnceInstrument(this.Instrument);
				Provider.FieldServer.PendingRecaps.Remove(this.Provider, this.Instrument);
			}
		}

		protected override void Initialize()
		{
			// A fresh snapshot is created on each initialization, so crossrate values from an
			// earlier run are discarded.
			crossrateForForwardInfo = new CrossrateForForwardInfo();
			string fromCurrencyName;
			string toCurrencyName;
			string exchange;
			bool useStrangler;
			string valuta;
			// On a parse failure the request is marked invalid and left uninitialized, so the
			// timer handler never calculates for it.
			if (!TryParseInstrument(Instrument, out fromCurrencyName, out toCurrencyName, out exchange, out useStrangler, out valuta))
			{
				AppUtils.Logger.Info("CrossRateRequestBase<T>: Instrument '" + Instrument + "' konnte nicht interpretiert werden.");
				instrumentValid = false;
				return;
			}
			initialized = true;
			double factor = 0;
			// Besides the mode, this call fills the from, to and intermediate currencies and the
			// factor used for the `OneCurrency` mode.
			mode = CrossRateUtils.GetCalculationMode(fromCurrencyName, toCurrencyName, exchange, valuta, (ICurrencies)Provider.SpotInstruments,
				ref foCurrencyFrom, ref foCurrencyTo, ref foCurrencyIntermediate, ref factor);

			// The from-leg crossrate name is ordered by the currency's `Direct` flag: base
			// currency first for direct currencies, the currency's own name first otherwise.
			if (this.foCurrencyFrom != null)
			{
				// The from side's non-deliverable flag comes from whether the spot dictionary
				// reports the currency as an outright.
				isNonDelivFrom = ((ForwardRequestDict)Provider.SpotInstruments).IsOutright(foCurrencyFrom);
				if (foCurrencyFrom.Direct)
					crossrateFromName = CrossRateUtils.GetCrossRateInstrument(foCurrencyFrom.BaseCurrencyName, foCurrencyFrom.Name);
				else
					crossrateFromName = CrossRateUtils.GetCrossRateInstrument(foCurrencyFrom.Name, foCurrencyFrom.BaseCurrencyName);
			}
			if (this.foCurrencyTo != null)
			{
				isNonDelivTo = ((ForwardRequestDict)Provider.SpotInstruments).IsOutright(foCurrencyTo);
				if (foCurrencyTo.Direct)
					crossrateToName = CrossRateUtils.GetCrossRateInstrument(foCurrencyTo.BaseCurrencyName, foCurrencyTo.Name);
				else
					crossrateToName = CrossRateUtils.GetCrossRateInstrument(foCurrencyTo.Name, foCurrencyTo.BaseCurrencyName);
			}

			// Each mode wraps the currencies it needs in `InvertibleCurrency` objects (default,
			// inverted or direct) and subscribes to their source fields. `OneCurrency` fills the
			// results directly, while `Unknown` and unsupported modes only log.
			switch (mode)
			{
				case CrossRateUtils.CrossRateCalculationMode.OneCurrency:
					FillFieldsForOneCurrency(factor);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
					// In the single-currency modes, the target crossrate is the currency's own
					// instrument as looked up in the application's currency list.
					fromCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyFrom, InvertibleCurrency.CurrencyMode.Default);
					crossrateName = AppUtils.Currencies.GetCurrency(foCurrencyFrom.Name).Instrument;
					RequestSourceFields(foCurrencyFrom.Instrument);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
					toCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyTo, InvertibleCurrency.CurrencyMode.Default);
					crossrateName = AppUtils.Currencies.GetCurrency(foCurrencyTo.Name).Instrument;
					RequestSourceFields(foCurrencyTo.Instrument);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
					fromCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyFrom, InvertibleCurrency.CurrencyMode.Inverted);
					crossrateName = AppUtils.Currencies.GetCurrency(foCurrencyFrom.Name).Instrument;
					RequestSourceFields(foCurrencyFrom.Instrument);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
					toCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyTo, InvertibleCurrency.CurrencyMode.Inverted);
					crossrateName = AppUtils.Currencies.GetCurrency(foCurrencyTo.Name).Instrument;
					RequestSourceFields(foCurrencyTo.Instrument);
					break;
				case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
					// Two-currency mode uses both currencies directly, and the target crossrate is
					// built from the from and to currency names.
					fromCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyFrom, InvertibleCurrency.CurrencyMode.Direct);
					toCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyTo, InvertibleCurrency.CurrencyMode.Direct);
					crossrateName = CrossRateUtils.GetCrossRateInstrument(foCurrencyFrom.Name, foCurrencyTo.Name);
					RequestSourceFields(foCurrencyFrom.Instrument, foCurrencyTo.Instrument);
					break;
				case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
					fromCurrency = new InvertibleCurrency(this.Provider.FieldServer, foCurrencyFrom, InvertibleCurrency.CurrencyMode.Direct);
					// Three-currency mode also subscribes to the intermediate currency; the
					// intermediate and from-to-intermediate crossrates are requested separately
					// below.
					intermediateCurrency = new InvertibleCurrency(this.Provider.FieldServer, foCurrencyIntermediate, InvertibleCurrency.CurrencyMode.Direct);
					toCurrency = new InvertibleCurrency(Provider.FieldServer, foCurrencyTo, InvertibleCurrency.CurrencyMode.Direct);
					crossrateName = CrossRateUtils.GetCrossRateInstrument(foCurrencyFrom.Name, foCurrencyTo.Name);
					RequestSourceFields(foCurrencyFrom.Instrument, foCurrencyIntermediate.Instrument, foCurrencyTo.Instrument);
					if (foCurrencyIntermediate != null)
					{
						crossrateIntermediateName = CrossRateUtils.GetCrossRateInstrument(foCurrencyIntermediate.BaseCurrencyName, foCurrencyIntermediate.Name);
						// The from-to-intermediate crossrate is named intermediate first, then
						// from, which matches the intermediate-as-from call in `UpdateAllThree`.
						crossrateFromCurrIntermCurrName = CrossRateUtils.GetCrossRateInstrument(foCurrencyIntermediate.Name, foCurrencyFrom.Name);
						RequestIntermediateCrossrate();
					}
					break;
				case CrossRateUtils.CrossRateCalculationMode.Unknown:
					AppUtils.Logger.Info("CrossRateRequestBase<T>: Unbekannter Kalkulationsmodus für '" + Instrument + "'.");
					break;
				default:
					AppUtils.Logger.Info("CrossRateRequestBase<T>: Nicht unterstützter Kalkulationsmodus für '" + Instrument + "'.");
					break;
			}
			// Runs after the switch for every mode reached here, including `OneCurrency` and
			// `Unknown`, so the from, to and target crossrate fields are always subscribed.
			RequestCrossrates();
		}

		protected override void OnAvailabilityChanged(FieldsConsumer.AvailabilityChangedReason reason, Dictionary<string, FieldList> unavailableFields)
		{
			// The base handling runs first; only `InstrumentUnavailable` adds behaviour here, and
			// the provider availability changes fall through with nothing extra.
			base.OnAvailabilityChanged(reason, unavailableFields);

			switch (reason)
			{
				case FieldsConsumer.AvailabilityChangedReason.InstrumentUnavailable:
					foreach (KeyValuePair<string, FieldList> kvp in unavailableFields)
					{
						// Each unavailable instrument's pending recap is removed, while this
						// request's own instrument is added once to `BadSpotInstruments`,
						// whichever key was unavailable.
						Provider.FieldServer.PendingRecaps.Remove(this.Provider, kvp.Key);
						if (!Provider.BadSpotInstruments.Contains(Instrument)) Provider.BadSpotInstruments.Add(Instrument);
					}
					// Raised once per notification, after all unavailable instruments have been
					// handled.
					OnOutrightInstrumentUnavailable();
					break;
				case FieldsConsumer.AvailabilityChangedReason.ProviderAvailable:
				case FieldsConsumer.AvailabilityChangedReason.ProviderUnavailable:

					break;
			}
		}
		private void RequestCrossrates()
		{
			// Nine fields in one batch: ids "28", "30" and "80" for each of the from, to and
			// target crossrates. The `Set*Values` methods store these as ask, bid and last.
			List<Field> requests = new List<Field>();
			requests.Add(Provider.FieldCache[this.crossrateFromName, "28"]);
			requests.Add(Provider.FieldCache[this.crossrateFromName, "30"]);
			requests.Add(Provider.FieldCache[this.crossrateFromName, "80"]);

			requests.Add(Provider.FieldCache[this.crossrateToName, "28"]);
			requests.Add(Provider.FieldCache[this.crossrateToName, "30"]);
			requests.Add(Provider.FieldCache[this.crossrateToName, "80"]);

			requests.Add(Provider.FieldCache[this.crossrateName, "28"]);
			requests.Add(Provider.FieldCache[this.crossrateName, "30"]);
			requests.Add(Provider.FieldCache[this.crossrateName, "80"]);

			Add(requests);
		}

		private void RequestIntermediateCrossrate()
		{
			// Six fields, the same three ids for the intermediate and from-to-intermediate
			// crossrates; only requested in three-currency mode.
			List<Field> requests = new List<Field>();
			requests.Add(Provider.FieldCache[this.crossrateIntermediateName, "28"]);
			requests.Add(Provider.FieldCache[this.crossrateIntermediateName, "30"]);
			requests.Add(Provider.FieldCache[this.crossrateIntermediateName, "80"]);

			requests.Add(Provider.FieldCache[this.crossrateFromCurrIntermCurrName, "28"]);
			requests.Add(Provider.FieldCache[this.crossrateFromCurrIntermCurrName, "30"]);
			requests.Add(Provider.FieldCache[this.crossrateFromCurrIntermCurrName, "80"]);

			Add(requests);
		}

		private void RequestSourceFields(params string[] instruments)
		{
			// One field per instrument and source field id, all added in one batch; for example,
			// two instruments and three source ids give six fields.
			List<Field> requests = new List<Field>();

			foreach (string instrument in instruments)
			{
				foreach (string fieldId in SourceFieldIds)
					requests.Add(Provider.FieldCache[instrument, fieldId]);
			}
			Add(requests);
		}

		private void ProcessCrossrates(FieldCache.FieldCacheChangedEventArgs e)
		{
			// Each snapshot part is refreshed only if this change event contains one of its
			// fields, so untouched legs keep their previous values.
			FieldList fields;
			if (e.Fields.TryGetValue(crossrateFromName, out fields)
				&& (fields.Contains("28") || fields.Contains("30") || fields.Contains("80")))
			{
				SetCrossrateFromValues();
			}
			if (!string.IsNullOrEmpty(crossrateIntermediateName) && e.Fields.TryGetValue(crossrateIntermediateName, out fields)
				&& (fields.Contains("28") || fields.Contains("30") || fields.Contains("80")))
			{
				SetCrossrateIntermediateValues();
			}
			if (!string.IsNullOrEmpty(crossrateFromCurrIntermCurrName) && e.Fields.TryGetValue(crossrateFromCurrIntermCurrName, out fields)
				&& (fields.Contains("28") || fields.Contains("30") || fields.Contains("80")))
			{
				SetcrossrateFromCurrIntermCurrValues();
			}
			// The to leg is triggered by the to currency's own instrument and its ask, bid or last
			// field names, yet `SetCrossrateToValues` then reads from `crossrateToName`.
			if (foCurrencyTo != null && e.Fields.TryGetValue(foCurrencyTo.Instrument, out fields) && (fields.Contains(foCurrencyTo.Ask) || fields.Contains(foCurrencyTo.Bid) || fields.Contains(foCurrencyTo.Last)))
			{
				SetCrossrateToValues();
			}
			if (e.Fields.TryGetValue(crossrateName, out fields) && (fields.Contains("28") || fields.Contains("30") || fields.Contains("80")))
			{
				SetCrossrateValues();
			}
			// Set even when no crossrate field was in this event, so the first processed change
			// already lets the timer calculate.
			enabledToReturn = true;
			RemovePendingRecap();
		}

		private void SetCrossrateFromValues()
		{
			// Nothing is refreshed while no field server is available, so the snapshot keeps its
			// earlier values.
			if (this.FieldServer != null)
			{
				if (this.userDefinedCrossrates != null)
				{
					// Each side is overridden independently: a user ask with a NaN user bid gives
					// the user ask together with the cached bid.
					if (!double.IsNaN(this.userDefinedCrossrates.CrossrateFromAsk))
					{
						crossrateForForwardInfo.CrossrateFromAskValue = this.userDefinedCrossrates.CrossrateFromAsk;
					}
					else
						crossrateForForwardInfo.CrossrateFromAskValue = this.FieldServer.FieldCache[this.crossrateFromName, "28"].DoubleValue;

					if (!double.IsNaN(this.userDefinedCrossrates.CrossrateFromBid))
					{
						crossrateForForwardInfo.CrossrateFromBidValue = this.userDefinedCrossrates.CrossrateFromBid;
					}
					else
						crossrateForForwardInfo.CrossrateFromBidValue = this.FieldServer.FieldCache[this.crossrateFromName, "30"].DoubleValue;
				}
				else
				{
					crossrateForForwardInfo.CrossrateFromAskValue = this.FieldServer.FieldCache[this.crossrateFromName, "28"].DoubleValue;
					crossrateForForwardInfo.CrossrateFromBidValue = this.FieldServer.FieldCache[this.crossrateFromName, "30"].DoubleValue;
				}

				// The last value is always taken from the cache; there is no user override for it.
				crossrateForForwardInfo.CrossrateFromLastValue = this.FieldServer.FieldCache[this.crossrateFromName, "80"].DoubleValue;
			}
		}

		private void SetCrossrateIntermediateValues()
		{
			// Skipped outside three-currency mode, where the intermediate name stays empty.
			if (!string.IsNullOrEmpty(crossrateIntermediateName) && this.FieldServer != null)
			{
				crossrateForForwardInfo.CrossrateIntermediateAskValue = this.FieldServer.FieldCache[this.crossrateIntermediateName, "28"].DoubleValue;
				crossrateForForwardInfo.CrossrateIntermediateBidValue = this.FieldServer.FieldCache[this.crossrateIntermediateName, "30"].DoubleValue;
				crossrateForForwardInfo.CrossrateIntermediateLastValue = this.FieldServer.FieldCache[this.crossrateIntermediateName, "80"].DoubleValue;
			}
		}

		private void SetcrossrateFromCurrIntermCurrValues()
		{
			// Same rule as for the intermediate leg: only filled when three-currency mode set the
			// name.
			if (!string.IsNullOrEmpty(crossrateFromCurrIntermCurrName) && this.FieldServer != null)
			{
				crossrateForForwardInfo.CrossrateFromCurrIntermCurrAskValue = this.FieldServer.FieldCache[this.crossrateFromCurrIntermCurrName, "28"].DoubleValue;
				crossrateForForwardInfo.CrossrateFromCurrIntermCurrBidValue = this.FieldServer.FieldCache[this.crossrateFromCurrIntermCurrName, "30"].DoubleValue;
				crossrateForForwardInfo.CrossrateFromCurrIntermCurrLastValue = this.FieldServer.FieldCache[this.crossrateFromCurrIntermCurrName, "80"].DoubleValue;
			}
		}

		private void SetCrossrateToValues()
		{
			if (this.FieldServer != null)
			{
				// Same per-side override rule as `SetCrossrateFromValues`, but for the to leg.
				if (this.userDefinedCrossrates != null)
				{
					if (!double.IsNaN(this.userDefinedCrossrates.CrossrateToAsk))
					{
						crossrateForForwardInfo.CrossrateToAskValue = this.userDefinedCrossrates.CrossrateToAsk;
					}
					else
						crossrateForForwardInfo.CrossrateToAskValue = this.FieldServer.FieldCache[this.crossrateToName, "28"].DoubleValue;

					if (!double.IsNaN(this.userDefinedCrossrates.CrossrateToBid))
					{
						crossrateForForwardInfo.CrossrateToBidValue = this.userDefinedCrossrates.CrossrateToBid;
					}
					else
						crossrateForForwardInfo.CrossrateToBidValue = this.FieldServer.FieldCache[this.crossrateToName, "30"].DoubleValue;
				}
				else
				{
					crossrateForForwardInfo.CrossrateToAskValue = this.FieldServer.FieldCache[this.crossrateToName, "28"].DoubleValue;
					crossrateForForwardInfo.CrossrateToBidValue = this.FieldServer.FieldCache[this.crossrateToName, "30"].DoubleValue;
				}

				// As on the from leg, last never takes a user value.
				crossrateForForwardInfo.CrossrateToLastValue = this.FieldServer.FieldCache[this.crossrateToName, "80"].DoubleValue;
			}
		}

		private void SetCrossrateValues()
		{
			if (this.FieldServer != null)
			{
				// With user crossrates present, the target ask and bid are derived from the cached
				// to and from legs (not from the user values): ask = toAsk / fromBid and bid =
				// toBid / fromAsk. For example, toAsk 1.2 and fromBid 0.8 give an ask of 1.5.
				if (this.userDefinedCrossrates != null)
				{
					double toAsk = this.FieldServer.FieldCache[this.crossrateToName, "28"].DoubleValue;
					double toBid = this.FieldServer.FieldCache[this.crossrateToName, "30"].DoubleValue;
					double fromAsk = this.FieldServer.FieldCache[crossrateFromName, "28"].DoubleValue;
					double fromBid = this.FieldServer.FieldCache[this.crossrateFromName, "30"].DoubleValue;
					crossrateForForwardInfo.CrossrateAskValue = toAsk / fromBid;
					crossrateForForwardInfo.CrossrateBidValue = toBid / fromAsk;
				}
				else
				{
					crossrateForForwardInfo.CrossrateAskValue = this.FieldServer.FieldCache[this.crossrateName, "28"].DoubleValue;
					crossrateForForwardInfo.CrossrateBidValue = this.FieldServer.FieldCache[this.crossrateName, "30"].DoubleValue;
				}

				// Last always comes from the target crossrate's own cached field, even when ask
				// and bid were derived.
				crossrateForForwardInfo.CrossrateLastValue = this.FieldServer.FieldCache[this.crossrateName, "80"].DoubleValue;
			}
		}

		protected override void OnFieldCacheChangingSingleCurrency(InvertibleCurrency invertibleCurrency, FieldCache.FieldCacheChangedEventArgs e)
		{
			// Both single-currency directions store into the `swapTo*` fields; `UpdateAllSingle`
			// then adds the from or to spot depending on the mode.
			calcMode = CalcMode.Single;
			FieldList fields;
			if (e.Fields.TryGetValue(invertibleCurrency.Currency.Instrument, out fields))
			{
				FieldList crossFields;
				// An empty entry for this request's instrument is added to the event's field map
				// when missing, which changes the shared event arguments seen by later code.
				if (!e.Fields.TryGetValue(Instrument, out crossFields))
				{
					crossFields = new FieldList();
					e.Fields.Add(Instrument, crossFields);
				}
				if (fields.Contains(invertibleCurrency.BidField))
				{
					// For an inverted currency, bid and ask change sides under 1/x: an ask of 1.25
					// gives a bid of 0.8. The same applies below to ask from bid.
					if (invertibleCurrency.Inverted)
					{
						this.swapToBid = 1 / invertibleCurrency.AskValue;
					}
					else
					{
						this.swapToBid = invertibleCurrency.BidValue;
					}
				}
				if (fields.Contains(invertibleCurrency.AskField))
				{
					if (invertibleCurrency.Inverted)
					{
						this.swapToAsk = 1 / invertibleCurrency.BidValue;
					}
					else
					{
						this.swapToAsk = invertibleCurrency.AskValue;
					}
				}
				if (fields.Contains(invertibleCurrency.LastField))
				{
					if (invertibleCurrency.Inverted)
					{
						this.swapToLast = 1 / invertibleCurrency.LastValue;
					}
					else
					{
						this.swapToLast = invertibleCurrency.LastValue;
					}
				}
			}
			// Crossrates are processed even when this currency had no fields in the event, so
			// `enabledToReturn` is still set.
			ProcessCrossrates(e);
			RemovePendingRecap();
		}

		protected override void OnFieldCacheChangingTwoCurrencies(InvertibleCurrency directFromCurrency, InvertibleCurrency directToCurrency,
			FieldCache.FieldCacheChangedEventArgs e)
		{
			// The two-currency values are stored separately per side; `UpdateAllTwo` later
			// combines them through `GetOutrightCrossrate`.
			calcMode = CalcMode.Two;

			FieldList fieldsFrom = null;
			FieldList fieldsTo = null;

			if (directFromCurrency != null)
				e.Fields.TryGetValue(directFromCurrency.Currency.Instrument, out fieldsFrom);

			if (directToCurrency != null)
				e.Fields.TryGetValue(directToCurrency.Currency.Instrument, out fieldsTo);

			// When only one side changed, the other gets an empty list so that the `Contains`
			// checks below work; when neither changed, no swap value is touched.
			if (fieldsFrom != null || fieldsTo != null)
			{
				if (fieldsFrom == null)
					fieldsFrom = new FieldList();
				else if (fieldsTo == null)
					fieldsTo = new FieldList();

				bool fieldsToContainsAsk = fieldsTo.Contains(directToCurrency.AskField);
				bool fieldsFromContainsBid = fieldsFrom.Contains(directFromCurrency.BidField);

				// A change in the to ask or from bid refreshes from-ask and to-bid together, the
				// two inputs paired in `GetOutrightCrossrate` for the outright bid; last is
				// refreshed with them.
				if (fieldsToContainsAsk || fieldsFromContainsBid)
				{
					if (directFromCurrency.Inverted)
					{
						this.swapFromAsk = 1 / directFromCurrency.BidValue;
						this.swapFromLast = 1 / directFromCurrency.LastValue;
					}
					else
					{
						this.swapFromAsk = directFromCurrency.AskValue;
						this.swapFromLast = directFromCurrency.LastValue;
					}
					if (directToCurrency.Inverted)
					{
						this.swapToBid = 1 / directToCurrency.AskValue;
						this.swapToLast = 1 / directToCurrency.LastValue;
					}
					else
					{
						this.swapToBid = directToCurrency.BidValue;
						this.swapToLast = directToCurrency.LastValue;
					}
				}
				bool fieldsToContainsBid = fieldsTo.Contains(directToCurrency.BidField);
				bool fieldsFromContainsAsk = fieldsFrom.Contains(directFromCurrency.AskField);

				// A change in the to bid or from ask refreshes the other pairing, from-bid and
				// to-ask; this also rewrites the last values.
				if (fieldsToContainsBid || fieldsFromContainsAsk)
				{
					if (directFromCurrency.Inverted)
					{
						this.swapFromBid = 1 / directFromCurrency.AskValue;
						this.swapFromLast = 1 / directFromCurrency.LastValue;
					}
					else
					{
						this.swapFromBid = directFromCurrency.BidValue;
						this.swapFromLast = directFromCurrency.LastValue;
					}
					if (directToCurrency.Inverted)
					{
						this.swapToAsk = 1 / directToCurrency.BidValue;
						this.swapToLast = 1 / directToCurrency.LastValue;
					}
					else
					{
						this.swapToAsk = directToCurrency.AskValue;
						this.swapToLast = directToCurrency.LastValue;
					}
				}
			}
			ProcessCrossrates(e);
			RemovePendingRecap();
		}

		protected override void OnFieldCacheChangingThreeCurrencies(InvertibleCurrency directFromCurrency, InvertibleCurrency directIntermediateCurrency,
			InvertibleCurrency directToCurrency, FieldCache.FieldCacheChangedEventArgs e)
		{
			calcMode = CalcMode.Three;
			bool doAsk = false;
			bool doBid = false;
			// Unlike the two-currency handler, this one ignores which fields the event holds: it
			// needs non-NaN ask values on all three currencies, and separately non-NaN bids.
			if (double.IsNaN(directFromCurrency.AskValue) == false &&
				double.IsNaN(directIntermediateCurrency.AskValue) == false &&
				double.IsNaN(directToCurrency.AskValue) == false)
			{
				doAsk = true;
			}
			if (double.IsNaN(directFromCurrency.BidValue) == false &&
				double.IsNaN(directIntermediateCurrency.BidValue) == false &&
				double.IsNaN(directToCurrency.BidValue) == false)
			{
				doBid = true;
			}
			// All nine swap values are only updated when both sides are complete; otherwise the
			// previous values stay.
			if (doAsk && doBid)
			{
				if (directFromCurrency.Inverted)
				{
					// When the from currency is inverted, ask and bid swap sides under 1/x.
					this.swapFromAsk = 1 / directFromCurrency.BidValue;
					this.swapFromBid = 1 / directFromCurrency.AskValue;
					this.swapFromLast = 1 / directFromCurrency.LastValue;
				}
				else
				{
					this.swapFromAsk = directFromCurrency.AskValue;
					this.swapFromBid = directFromCurrency.BidValue;
					this.swapFromLast = directFromCurrency.LastValue;
				}
				// The intermediate leg uses the same rule: inverted currencies swap ask and bid
				// under 1/x.
				if (directIntermediateCurrency.Inverted)
				{
					this.swapIntermediateAsk = 1 / directIntermediateCurrency.BidValue;
					this.swapIntermediateBid = 1 / directIntermediateCurrency.AskValue;
					this.swapIntermediateLast = 1 / directIntermediateCurrency.LastValue;
				}
				else
				{
					this.swapIntermediateAsk = directIntermediateCurrency.AskValue;
					this.swapIntermediateBid = directIntermediateCurrency.BidValue;
					this.swapIntermediateLast = directIntermediateCurrency.LastValue;
				}
				if (directToCurrency.Inverted)
				{
					this.swapToAsk = 1 / directToCurrency.BidValue;
					this.swapToBid = 1 / directToCurrency.AskValue;
					this.swapToLast = 1 / directToCurrency.LastValue;
				}
				else
				{
					this.swapToAsk = directToCurrency.AskValue;
					this.swapToBid = directToCurrency.BidValue;
					this.swapToLast = directToCurrency.LastValue;
				}
			}
			// As in the other handlers, crossrates are processed and the recap cleared after the
			// swap values have been captured.
			ProcessCrossrates(e);
			RemovePendingRecap();
		}

		private void UpdateAll()
		{
			// `calcMode` is `None` until a field-cache handler has run, and then no result is
			// touched.
			switch (calcMode)
			{
				case CalcMode.Single:
					UpdateAllSingle();
					break;
				case CalcMode.Two:
					UpdateAllTwo();
					break;
				case CalcMode.Three:
					UpdateAllThree();
					break;
			}
		}

		/// <summary>
		/// Refreshes the from, to and target crossrate snapshot, checks that the inputs of the
		/// current mode are present, derives the day count, and then computes the results for one
		/// of the four single-currency modes.
		/// </summary>
		private void UpdateAllSingle()
		{
			double temp_ask = double.NaN;
			double temp_bid = double.NaN;
			double temp_last = double.NaN;
			SetCrossrateFromValues();
			SetCrossrateToValues();
			SetCrossrateValues();
			double fromAsk = crossrateForForwardInfo.CrossrateFromAskValue;
			double fromBid = crossrateForForwardInfo.CrossrateFromBidValue;
			double fromLast = crossrateForForwardInfo.CrossrateFromLastValue;
			double toAsk = crossrateForForwardInfo.CrossrateToAskValue;
			double toBid = crossrateForForwardInfo.CrossrateToBidValue;
			double toLast = crossrateForForwardInfo.CrossrateToLastValue;
			double ask = crossrateForForwardInfo.CrossrateAskValue;
			double bid = crossrateForForwardInfo.CrossrateBidValue;
			double last = crossrateForForwardInfo.CrossrateLastValue;
			// The snapshot values are read before validation because the same values are checked
			// again inside `ValidateToUpdate`.
			if (!ValidateToUpdate())
				return;

			if (valutaInfo == null)
				return;

            // A relative valuta with no date yet takes its date from the prognosis lookup, once
            // that lookup has one. The date is stored on `valutaInfo`, so later calls skip this
            // step.
            if (valutaInfo.IsRelative && valutaInfo.RequestDate == DateTime.MinValue)
            {
                if (ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date != DateTime.MinValue)
                {
                    valutaInfo.RequestDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date;
                }
            }
            // A non-positive day count makes every swap percent NaN through `GetSwapPercent`.
            int days = ValutaInterpolationFieldProvider.GetCountDays(valutaInfo, interpolationBase);

			switch (mode)
			{
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
					// Deliverable: outright = swap + spot. For example, fromBid 1.10 and swapToBid
					// 0.002 give an outright bid of 1.102 and a swap bid of 0.002.
					// Non-deliverable: the swap value is already the outright, and the swap is
					// outright minus spot.
					if (!this.isNonDelivFrom)
					{
						temp_bid = this.swapToBid + fromBid;
						temp_ask = this.swapToAsk + fromAsk;
						temp_last = this.swapToLast + fromLast;
					}
					else
					{
						temp_ask = this.swapToAsk;
						temp_bid = this.swapToBid;
						temp_last = this.swapToLast;
					}
					this.retSwapAsk = temp_ask - fromAsk;
					this.retSwapBid = temp_bid - fromBid;
					this.retSwapLast = temp_last - fromLast;
					this.retOutrightAsk = temp_ask;
					this.retOutrightBid = temp_bid;
					this.retOutrightLast = temp_last;
					// A swap percent is only written when both its inputs are present; otherwise
					// the previous value stays.
					if (!double.IsNaN(ask) && !double.IsNaN(retSwapAsk))
						this.retSwapPercentAsk = GetSwapPercent(ask, retSwapAsk, days);
					if (!double.IsNaN(bid) && !double.IsNaN(retSwapBid))
						this.retSwapPercentBid = GetSwapPercent(bid, retSwapBid, days);
					if (!double.IsNaN(last) && !double.IsNaN(retSwapLast))
						this.retSwapPercentLast = GetSwapPercent(last, retSwapLast, days);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
					// Inverted: the outright is 1/(swap + spot), and ask and bid change sides.
					// With fromAsk 1.25 and swapToAsk 0, `temp_ask` is 0.8 and becomes the
					// returned bid; the swap is measured against 1/spot of the matching side.
					if (!this.isNonDelivFrom)
					{
						temp_bid = 1 / (this.swapToBid + fromBid);
						temp_ask = 1 / (this.swapToAsk + fromAsk);
						temp_last = 1 / (this.swapToLast + fromLast);
					}
					else
					{
						temp_ask = 1 / this.swapToAsk;
						temp_bid = 1 / this.swapToBid;
						temp_last = 1 / this.swapToLast;
					}
					this.retSwapAsk = temp_bid - 1 / fromBid;
					this.retSwapBid = temp_ask - 1 / fromAsk;
					this.retSwapLast = temp_last - 1 / fromLast;
					this.retOutrightAsk = temp_bid;
					this.retOutrightBid = temp_ask;
					this.retOutrightLast = temp_last;
					// The percent base is likewise inverted and side-swapped: the ask percent uses
					// 1/bid of the target crossrate.
					if (!double.IsNaN(bid) && !double.IsNaN(retSwapAsk))
						this.retSwapPercentAsk = GetSwapPercent(1 / bid, retSwapAsk, days);
					if (!double.IsNaN(ask) && !double.IsNaN(retSwapBid))
						this.retSwapPercentBid = GetSwapPercent(1 / ask, retSwapBid, days);
					if (!double.IsNaN(last) && !double.IsNaN(retSwapLast))
						this.retSwapPercentLast = GetSwapPercent(1 / last, retSwapLast, days);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
					// Same formulas as the from-as-is mode, but against the to leg's spot values
					// and the to non-deliverable flag.
					if (!this.isNonDelivTo)
					{
						temp_bid = this.swapToBid + toBid;
						temp_ask = this.swapToAsk + toAsk;
						temp_last = this.swapToLast + toLast;
					}
					else
					{
						temp_ask = this.swapToAsk;
						temp_bid = this.swapToBid;
						temp_last = this.swapToLast;
					}
					this.retSwapAsk = temp_ask - toAsk;
					this.retSwapBid = temp_bid - toBid;
					this.retSwapLast = temp_last - toLast;
					this.retOutrightAsk = temp_ask;
					this.retOutrightBid = temp_bid;
					this.retOutrightLast = temp_last;
					if (!double.IsNaN(ask) && !double.IsNaN(retSwapAsk))
						this.retSwapPercentAsk = GetSwapPercent(ask, retSwapAsk, days);
					if (!double.IsNaN(bid) && !double.IsNaN(retSwapBid))
						this.retSwapPercentBid = GetSwapPercent(bid, retSwapBid, days);
					if (!double.IsNaN(last) && !double.IsNaN(retSwapLast))
						this.retSwapPercentLast = GetSwapPercent(last, retSwapLast, days);
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
					// Same inversion and side swap as the from-inverted mode, but based on the to
					// leg.
					if (!this.isNonDelivTo)
					{
						temp_bid = 1 / (this.swapToBid + toBid);
						temp_ask = 1 / (this.swapToAsk + toAsk);
						temp_last = 1 / (this.swapToLast + toLast);
					}
					else
					{
						temp_ask = 1 / this.swapToAsk;
						temp_bid = 1 / this.swapToBid;
						temp_last = 1 / this.swapToLast;
					}
					this.retSwapAsk = temp_bid - 1 / toBid;
					this.retSwapBid = temp_ask - 1 / toAsk;
					this.retSwapLast = temp_last - 1 / toLast;
					this.retOutrightAsk = temp_bid;
					this.retOutrightBid = temp_ask;
					this.retOutrightLast = temp_last;
					if (!double.IsNaN(bid) && !double.IsNaN(retSwapAsk))
						this.retSwapPercentAsk = GetSwapPercent(1 / bid, retSwapAsk, days);
					if (!double.IsNaN(ask) && !double.IsNaN(retSwapBid))
						this.retSwapPercentBid = GetSwapPercent(1 / ask, retSwapBid, days);
					if (!double.IsNaN(last) && !double.IsNaN(retSwapLast))
						this.retSwapPercentLast = GetSwapPercent(1 / last, retSwapLast, days);
					break;
			}
		}

		private bool ValidateReturnValues()
		{
			// Only ask and bid results are checked; last results never block `ValueChanged`.
			// `None` or any other value always returns false, so no event is raised.
			switch (this.requestedInfo)
			{
				case RequestedInfo.BrokenDate:
					// `BrokenDate` needs all six ask/bid results for swap, percent and outright.
					if (double.IsNaN(this.retSwapAsk) || double.IsNaN(this.retSwapBid) ||
					double.IsNaN(this.retSwapPercentAsk) || double.IsNaN(this.retSwapPercentBid) ||
					double.IsNaN(this.retOutrightAsk) || double.IsNaN(this.retOutrightBid))
						return false;
					else
						return true;

				case RequestedInfo.Swap:
					if (double.IsNaN(this.retSwapAsk) || double.IsNaN(this.retSwapBid))
						return false;
					else
						return true;

				case RequestedInfo.Outright:
					if (double.IsNaN(this.retOutrightAsk) || double.IsNaN(this.retOutrightBid))
						return false;
					else
						return true;

				case RequestedInfo.Percent:
					if (double.IsNaN(this.retSwapPercentAsk) || double.IsNaN(this.retSwapPercentBid))
						return false;
					else
						return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Refreshes the from, to and target snapshot and stops if any of the thirteen inputs is
		/// NaN; the last swap values are not part of that check. It then builds the outright from
		/// both legs and measures the swap against the target crossrate.
		/// </summary>
		private void UpdateAllTwo()
		{
			double temp_bid = double.NaN;
			double temp_ask = double.NaN;
			double temp_last = double.NaN;
			SetCrossrateFromValues();
			SetCrossrateToValues();
			SetCrossrateValues();
			double fromAsk = crossrateForForwardInfo.CrossrateFromAskValue;
			double fromBid = crossrateForForwardInfo.CrossrateFromBidValue;
			double fromLast = crossrateForForwardInfo.CrossrateFromLastValue;
			double toAsk = crossrateForForwardInfo.CrossrateToAskValue;
			double toBid = crossrateForForwardInfo.CrossrateToBidValue;
			double toLast = crossrateForForwardInfo.CrossrateToLastValue;
			double ask = crossrateForForwardInfo.CrossrateAskValue;
			double bid = crossrateForForwardInfo.CrossrateBidValue;
			double last = crossrateForForwardInfo.CrossrateLastValue;

			if (double.IsNaN(fromAsk) || double.IsNaN(fromBid) || double.IsNaN(fromLast) ||
				double.IsNaN(toAsk) || double.IsNaN(toBid) || double.IsNaN(toLast) ||
				double.IsNaN(ask) || double.IsNaN(bid) || double.IsNaN(last) ||
				double.IsNaN(this.swapFromAsk) || double.IsNaN(this.swapFromBid) || double.IsNaN(this.swapToAsk) || double.IsNaN(this.swapToBid))
			{
				return;
			}
			// Each leg adds its spot to its swap when deliverable and uses the swap alone when
			// non-deliverable, so the four combinations differ only in these arguments.
			if (!this.isNonDelivFrom && !this.isNonDelivTo)
			{
				GetOutrightCrossrate(foCurrencyFrom, foCurrencyTo, swapFromBid + fromBid, swapFromAsk + fromAsk,
					swapToBid + toBid, swapToAsk + toAsk, out temp_bid, out temp_ask);
				GetOutrightForLast(foCurrencyFrom, foCurrencyTo, swapFromLast + fromLast, swapToLast + toLast, out temp_last);
			}
			else if (!this.isNonDelivFrom && this.isNonDelivTo)
			{
				GetOutrightCrossrate(foCurrencyFrom, foCurrencyTo, swapFromBid + fromBid, swapFromAsk + fromAsk,
					swapToBid, swapToAsk, out temp_bid, out temp_ask);
				GetOutrightForLast(foCurrencyFrom, foCurrencyTo, swapFromLast + fromLast, swapToLast, out temp_last);
			}
			else if (this.isNonDelivFrom && !this.isNonDelivTo)
			{
				GetOutrightCrossrate(foCurrencyFrom, foCurrencyTo, swapFromBid, swapFromAsk, swapToBid + toBid, swapToAsk + toAsk, out temp_bid, out temp_ask);
				GetOutrightForLast(foCurrencyFrom, foCurrencyTo, swapFromLast, swapToLast + toLast, out temp_last);
			}
			else if (this.isNonDelivFrom && this.isNonDelivTo)
			{
				GetOutrightCrossrate(foCurrencyFrom, foCurrencyTo, swapFromBid, swapFromAsk, swapToBid, swapToAsk, out temp_bid, out temp_ask);
				GetOutrightForLast(foCurrencyFrom, foCurrencyTo, swapFromLast, swapToLast, out temp_last);
			}
			// The swap results default to 0, not NaN, so a missing outright or crossrate yields a
			// swap of 0, which then passes validation.
			double swapAsk = 0;
			double swapBid = 0;
			double swapLast = 0;
			if (!double.IsNaN(temp_ask) && !double.IsNaN(ask))
			{
				swapAsk = temp_ask - ask;
			}
			if (!double.IsNaN(temp_bid) && !double.IsNaN(bid))
			{
				swapBid = temp_bid - bid;
			}
			if (!double.IsNaN(temp_last) && !double.IsNaN(last))
			{
				swapLast = temp_last - last;
			}

			// All results, including the outright, are only written when a valuta is known.
			if (valutaInfo != null)
			{
                if (valutaInfo.IsRelative && valutaInfo.RequestDate == DateTime.MinValue)
                {
                    if (ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date != DateTime.MinValue)
                    {
                        valutaInfo.RequestDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date;
                    }
                }
                int days = ValutaInterpolationFieldProvider.GetCountDays(valutaInfo, interpolationBase);

				this.retSwapAsk = swapAsk;
				this.retSwapBid = swapBid;
				this.retSwapLast = swapLast;
				// With a zero crossrate or a non-positive day count, the percent is NaN while the
				// swap itself is still written.
				retSwapPercentAsk = GetSwapPercent(ask, swapAsk, days);
				retSwapPercentBid = GetSwapPercent(bid, swapBid, days);
				retSwapPercentLast = GetSwapPercent(last, swapLast, days);
				this.retOutrightAsk = temp_ask;
				this.retOutrightBid = temp_bid;
				this.retOutrightLast = temp_last;
			}
		}

		/// <summary>
		/// Only the intermediate and from-to-intermediate snapshots are refreshed here; the from,
		/// to and target values come from whatever `ProcessCrossrates` or `OnRecapReceived` stored
		/// last.
		/// </summary>
		private void UpdateAllThree()
		{
			double retAsk = double.NaN;
			double retBid = double.NaN;
			double swapAsk = double.NaN;
			double swapBid = double.NaN;
			SetCrossrateIntermediateValues();
			SetcrossrateFromCurrIntermCurrValues();
			double fromAsk = crossrateForForwardInfo.CrossrateFromAskValue;
			double fromBid = crossrateForForwardInfo.CrossrateFromBidValue;
			double fromLast = crossrateForForwardInfo.CrossrateFromLastValue;
			double intermediateAsk = crossrateForForwardInfo.CrossrateIntermediateAskValue;
			double intermediateBid = crossrateForForwardInfo.CrossrateIntermediateBidValue;
			double intermediateLast = crossrateForForwardInfo.CrossrateIntermediateLastValue;
			double fromCurrIntermCurrAsk = crossrateForForwardInfo.CrossrateFromCurrIntermCurrAskValue;
			double fromCurrIntermCurrBid = crossrateForForwardInfo.CrossrateFromCurrIntermCurrBidValue;
			double fromCurrIntermCurrLast = crossrateForForwardInfo.CrossrateFromCurrIntermCurrLastValue;

			// Stops if the from leg, the from-to-intermediate crossrate or the intermediate and
			// from swaps are incomplete.
			if (double.IsNaN(fromAsk) || double.IsNaN(fromBid) || double.IsNaN(fromLast) ||
				double.IsNaN(fromCurrIntermCurrAsk) || double.IsNaN(fromCurrIntermCurrBid) || double.IsNaN(fromCurrIntermCurrLast) ||
				double.IsNaN(this.swapIntermediateAsk) || double.IsNaN(this.swapIntermediateBid) || double.IsNaN(swapFromAsk) || double.IsNaN(swapFromBid))
			{
				return;
			}

			// Treats the intermediate currency as "from" and the from currency as "to", giving the
			// forward of the from currency against the intermediate.
			GetOutrightCrossrate(foCurrencyIntermediate, foCurrencyFrom, swapIntermediateBid + intermediateBid,
				swapIntermediateAsk + intermediateAsk, swapFromBid + fromBid, swapFromAsk + fromAsk, out retBid, out retAsk);

			//Forward-Berechnung für den Ausschnitt Währung1 zu Zwischenwährung.
			double crossSwapFromAsk = retAsk - fromCurrIntermCurrAsk;
			double crossSwapFromBid = retBid - fromCurrIntermCurrBid;

			double toAsk = crossrateForForwardInfo.CrossrateToAskValue;
			double toBid = crossrateForForwardInfo.CrossrateToBidValue;
			double toLast = crossrateForForwardInfo.CrossrateToLastValue;
			double ask = crossrateForForwardInfo.CrossrateAskValue;
			double bid = crossrateForForwardInfo.CrossrateBidValue;
			double last = crossrateForForwardInfo.CrossrateLastValue;

			// A second check covers the to leg, the target crossrate, the derived cross swaps and
			// the to swaps before the final step.
			if (double.IsNaN(toAsk) || double.IsNaN(toBid) || double.IsNaN(toLast) ||
				double.IsNaN(ask) || double.IsNaN(bid) || double.IsNaN(last) ||
				double.IsNaN(crossSwapFromAsk) || double.IsNaN(crossSwapFromBid) || double.IsNaN(swapToAsk) || double.IsNaN(swapToBid))
			{
				return;
			}

			// The to forward is divided by the opposite side of the from-intermediate forward. For
			// example, a to forward bid of 1.5 and a `retAsk` of 1.2 give 1.25. These values
			// become the outright results.
			swapBid = (swapToBid + toBid) / retAsk;
			swapAsk = (swapToAsk + toAsk) / retBid;

			// As in the two-currency path, a swap stays 0 rather than NaN when its inputs are
			// missing.
			double swapAskToReturn = 0;
			double swapBidToReturn = 0;
			if (!double.IsNaN(swapAsk) && !double.IsNaN(ask))
			{
				swapAskToReturn = swapAsk - ask;
			}
			if (!double.IsNaN(swapBid) && !double.IsNaN(bid))
			{
				swapBidToReturn = swapBid - bid;
			}

			// This path writes no last results, so they keep their earlier values.
			if (valutaInfo != null)
			{
                if (valutaInfo.IsRelative && valutaInfo.RequestDate == DateTime.MinValue)
                {
                    if (ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date != DateTime.MinValue)
                    {
                        valutaInfo.RequestDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(valutaInfo.ValutaKey).Valuta.Date;
                    }
                }
                int days = ValutaInterpolationFieldProvider.GetCountDays(valutaInfo, interpolationBase);
				this.retSwapAsk = swapAskToReturn;
				this.retSwapBid = swapBidToReturn;
				this.retSwapPercentAsk = GetSwapPercent(ask, swapAskToReturn, days);
				this.retSwapPercentBid = GetSwapPercent(bid, swapBidToReturn, days);
				this.retOutrightAsk = swapAsk;
				this.retOutrightBid = swapBid;
			}
		}

		private bool ValidateToUpdate()
		{
			// Used only by `UpdateAllSingle`, after it has refreshed the snapshot.
			double fromAsk = crossrateForForwardInfo.CrossrateFromAskValue;
			double fromBid = crossrateForForwardInfo.CrossrateFromBidValue;
			double fromLast = crossrateForForwardInfo.CrossrateFromLastValue;
			double toAsk = crossrateForForwardInfo.CrossrateToAskValue;
			double toBid = crossrateForForwardInfo.CrossrateToBidValue;
			double toLast = crossrateForForwardInfo.CrossrateToLastValue;
			double ask = crossrateForForwardInfo.CrossrateAskValue;
			double bid = crossrateForForwardInfo.CrossrateBidValue;
			double last = crossrateForForwardInfo.CrossrateLastValue;
			switch (mode)
			{
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
					// From-side modes need the from leg, the target crossrate and the to swaps;
					// the last swap is not required.
					if (double.IsNaN(fromAsk) || double.IsNaN(fromBid) || double.IsNaN(fromLast) ||
						double.IsNaN(ask) || double.IsNaN(bid) || double.IsNaN(last) || double.IsNaN(this.swapToAsk) || double.IsNaN(this.swapToBid))
					{
						return false;
					}
					else
					{
						return true;
					}
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
					// To-side modes need the to leg instead of the from leg.
					if (double.IsNaN(toAsk) || double.IsNaN(toBid) || double.IsNaN(toLast) ||
						double.IsNaN(ask) || double.IsNaN(bid) || double.IsNaN(last) || double.IsNaN(this.swapToAsk) || double.IsNaN(this.swapToBid))
					{
						return false;
					}
					else
					{
						return true;
					}
				case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
				case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
					// The multi-currency modes require both legs as well as the target crossrate.
					if (double.IsNaN(fromAsk) || double.IsNaN(fromBid) || double.IsNaN(fromLast) ||
						double.IsNaN(toAsk) || double.IsNaN(toBid) || double.IsNaN(toLast) ||
						double.IsNaN(ask) || double.IsNaN(bid) || double.IsNaN(last) || double.IsNaN(this.swapToAsk) || double.IsNaN(this.swapToBid))
					{
						return false;
					}
					else
					{
						return true;
					}
				case CrossRateUtils.CrossRateCalculationMode.Unknown:
				default:
					return false;
			}
		}

		private double GetSwapPercent(double crossrateValue, double swapValue, int days)
		{
			// Annualised percent on a 360-day basis: swap × 360 × 100 / (crossrate × days). For
			// example, swap 0.005, crossrate 1.1 and 90 days give 180 / 99 ≈ 1.818. A zero
			// crossrate or a non-positive day count returns NaN.
			if (days > 0 && crossrateValue != 0)
			{
				return swapValue * 360 * 100 / (crossrateValue * days);
			}
			else
			{
				return double.NaN;
			}
		}

		public void GetOutrightCrossrate(ICurrency fromCurrency, ICurrency toCurrency, double fromBid, double fromAsk, double toBid, double toAsk,
			out double outrightBid, out double outrightAsk)
		{
			// Both outputs start as NaN, so any early return or zero divisor leaves that side NaN.
			outrightBid = double.NaN;
			outrightAsk = double.NaN;
			// The same currency on both sides always gives 1, even when the prices are NaN.
			if (fromCurrency.Name.Equals(toCurrency.Name))
			{
				outrightBid = 1;
				outrightAsk = 1;
				return;
			}
			if (double.IsNaN(fromBid) || double.IsNaN(fromAsk) || double.IsNaN(toBid) || double.IsNaN(toAsk))
				return;
			// The formula depends on each currency's `Direct` flag. Sides are crossed to use
			// opposite quotes: in the direct/direct case, bid = toBid / fromAsk, so toBid 1.5 and
			// fromAsk 1.25 give 1.2.
			if (fromCurrency.Direct && toCurrency.Direct)
			{
				if (fromAsk != 0)
					outrightBid = toBid / fromAsk;
				if (fromBid != 0)
					outrightAsk = toAsk / fromBid;
			}
			else if (fromCurrency.Direct && !toCurrency.Direct)
			{
				// Direct from with indirect to: the reciprocal of the product of same-side quotes;
				// a zero product leaves NaN.
				if (fromAsk * toAsk != 0)
					outrightBid = 1 / (fromAsk * toAsk);
				if (fromBid * toBid != 0)
					outrightAsk = 1 / (fromBid * toBid);
			}
			else if (!fromCurrency.Direct && toCurrency.Direct)
			{
				// Indirect from with direct to multiplies same-side quotes, so no zero check is
				// needed.
				outrightBid = fromBid * toBid;
				outrightAsk = fromAsk * toAsk;
			}
			else if (!fromCurrency.Direct && !toCurrency.Direct)
			{
				// Both indirect: from divided by the opposite side of to.
				if (toAsk != 0)
					outrightBid = fromBid / toAsk;
				if (toBid != 0)
					outrightAsk = fromAsk / toBid;
			}
		}

		public void GetOutrightForLast(ICurrency fromCurrency, ICurrency toCurrency, double fromLast, double toLast, out double outrightLast)
		{
			// Same case analysis as `GetOutrightCrossrate`, with a single last price per leg
			// instead of crossed sides. For example, direct/direct from 1.25 and to 1.5 give 1.2.
			outrightLast = double.NaN;
			if (fromCurrency.Name.Equals(toCurrency.Name))
			{
				outrightLast = 1;
				return;
			}
			if (double.IsNaN(fromLast) || double.IsNaN(toLast))
				return;
			if (fromCurrency.Direct && toCurrency.Direct)
			{
				if (fromLast != 0)
					outrightLast = toLast / fromLast;
			}
			else if (fromCurrency.Direct && !toCurrency.Direct)
			{
				if (fromLast * toLast != 0)
					outrightLast = 1 / (fromLast * toLast);
			}
			else if (!fromCurrency.Direct && toCurrency.Direct)
			{
				outrightLast = fromLast * toLast;
			}
			else if (!fromCurrency.Direct && !toCurrency.Direct)
			{
				if (toLast != 0)
					outrightLast = fromLast / toLast;
			}
		}

		/// <summary>
		/// Löst das der Wert geändert wurde.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			// Raised directly by `FillFieldsForOneCurrency`, and otherwise only from the timer
			// tick after validation.
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		protected override void OnRecapReceived()
		{
			// After the base handling, all five snapshot parts are filled from the cache, so the
			// first timer calculation has crossrates even before any change event.
			base.OnRecapReceived();
			SetCrossrateFromValues();
			SetCrossrateToValues();
			SetCrossrateValues();
			SetCrossrateIntermediateValues();
			SetcrossrateFromCurrIntermCurrValues();
			RemovePendingRecap();
		}

		public new void Dispose()
		{
			// Declared with `new`, so this runs only when called through this type, as `Create`
			// does. It unsubscribes from the timer before the base disposal and then drops the
			// valuta.
			if (Provider != null)
				Provider.OutrightTimerTick -= Provider_OutrightTimerTick;
			base.Dispose();
			if (valutaInfo != null)
				valutaInfo = null;
		}        
	}
}
