/*
 * Publishes cross-rate fields (bid, ask, last and their dates and times) for instruments whose
 * prices are derived from one, two or three source currency instruments. OnInstrumentAdded creates
 * one nested CrossRateRequest per InstrumentRequest key and stores it in requests.
 * OnInstrumentRemoved disposes that request and may drop the instrument from the cache. Each
 * request computes cross values from its source fields, either into a field-cache change event or,
 * on a recap, as one Update batch. currentInstruments records instruments whose pending recap was
 * cleared; removal takes currentInstrumentsLock before base.cb, so other code that needs both
 * locks should take them in that order.
 */
using System;
using System.Collections.Generic;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// Source instruments are passed in as InvertibleCurrency objects, whose values are already
	/// scaled by the currency factor and inverted where needed, so the nested request only divides
	/// or copies them.
	/// </summary>
	sealed internal class CrossRateFieldProvider : FieldProviderByInstrument
	{
		#region Provider member
		/// <summary>
		/// Returned by Id, and passed with the instrument when a pending recap is removed.
		/// </summary>
		internal const string ProviderId = "CrossRate";

		// Cross rates
		internal const string bidFieldId = "30";
		/// <summary>
		/// The nine ids are all listed in fieldIds and are read and written in the FieldCache under
		/// the cross instrument's name.
		/// </summary>
		internal const string askFieldId = "28";
		internal const string lastFieldId = "80";
		internal const string dateFieldId = "25";
		internal const string timeFieldId = "26";
		internal const string askTimeFieldId = "37";
		internal const string bidTimeFieldId = "143";
		internal const string lastDateFieldId = "352";
		internal const string lastTimeFieldId = "281";

		/// <summary>
		/// Handed to CrossRateRequest.Create for every new sub-request.
		/// </summary>
		private DataContext context;
		/// <summary>
		/// Only requests that passed IsValid are stored, because Create returns null for the rest.
		/// A later lookup for such a key finds nothing, so IsMsApiDependent returns false for it.
		/// </summary>
		private Dictionary<InstrumentRequest, CrossRateRequest> requests = new Dictionary<InstrumentRequest, CrossRateRequest>();

		// Provides simple info about instruments that are currently tracked
		// Used to not increment cross rate counters in FieldServer when a request is added
		// Also when a recap gets removed from the pending list and there is no such instrument here, 
		//   we lookup the FieldServers RequestedOnce list
		private List<string> currentInstruments = new List<string>();
		/// <summary>
		/// Guards currentInstruments. OnInstrumentRemoved holds it while taking base.cb, so the two
		/// locks nest in that order.
		/// </summary>
		private object currentInstrumentsLock = new object();
		#endregion

		#region Constructor
		public CrossRateFieldProvider(DataContext context, FieldServer fieldServer)
			: base(fieldServer)
		{
			this.context = context;
		}
		#endregion

		#region FieldProvider implementation
		public override string Id
		{
			get { return ProviderId; }
		}

		protected override void InitializeMetaData()
		{
			// The nested request's SourceFieldIds returns this same array, so any id added here
			// becomes a source field id too.
			fieldIds = new string[] { bidFieldId, askFieldId, lastFieldId, dateFieldId, timeFieldId, 
				askTimeFieldId, bidTimeFieldId, lastDateFieldId, lastTimeFieldId };
		}

		protected internal override bool IsMsApiDependent(string instrument,
			string fieldId)
		{
			// Only the update request for the instrument is consulted. The answer comes from
			// fieldServer for that sub-request, and any fieldId gives the same result.
			InstrumentRequest request = new InstrumentRequest(instrument, true);
			CrossRateRequest subRequest;
			return requests.TryGetValue(request, out subRequest) ? fieldServer.IsMsApiDependent(subRequest) : false;
		}

		protected override void OnInstrumentAdded(InstrumentRequest request)
		{
			base.OnInstrumentAdded(request);

			string instrument = request.Instrument;

			// A duplicate add finds the existing key and keeps the request already there, so each
			// key has at most one sub-request.
			lock (base.cb)
			{
				CrossRateRequest subRequest;
				if (!requests.TryGetValue(request, out subRequest))
				{
					subRequest = CrossRateRequest.Create(context, instrument,
						this, request.Update);
					if (subRequest != null)
						requests.Add(request, subRequest);
				}
			}
		}

		protected override void OnInstrumentRemoved(InstrumentRequest request)
		{
			base.OnInstrumentRemoved(request);

			string instrument = request.Instrument;

			// Both locks are held so that cache removal and the currentInstruments update happen
			// together with the dictionary change.
			lock (currentInstrumentsLock)
			{
				lock (base.cb)
				{
					CrossRateRequest subRequest;
					if (requests.TryGetValue(request, out subRequest))
					{
						subRequest.Dispose();
						requests.Remove(request);
					}

					// Cached fields are removed only when GetInstruments for the opposite update
					// flag no longer contains the instrument. This keeps values that another kind
					// of request still uses.
					if (!GetInstruments(!request.Update).ContainsKey(instrument))
						RemoveFromCache(instrument);

					if (request.Update)
					{
						// When there is no more update request for this base/cross instrument,
						// it has no effect on cross rate calculation
						InstrumentRequest updateRequest = new InstrumentRequest(request.Instrument, true);
						if (!requests.ContainsKey(updateRequest))
							currentInstruments.Remove(instrument);
					}
				}
			}
		}

		protected override bool HasCurrentData(string instrument)
		{
			// Returns true from the moment RemovePendingRecap adds the instrument until the last
			// update request for it is removed.
			lock (currentInstrumentsLock)
				return currentInstruments.Contains(instrument);
		}
		#endregion

		#region Dispose
		public override void Dispose()
		{
			if (requests != null)
			{
				lock (base.cb)
				{
					// The keys are copied into an array first, because removing entries from a
					// Dictionary while enumerating its Keys throws InvalidOperationException.
					InstrumentRequest[] keys = new InstrumentRequest[requests.Keys.Count];
					requests.Keys.CopyTo(keys, 0);
					foreach (InstrumentRequest key in keys)
					{
						requests[key].Dispose();
						requests.Remove(key);
					}

					// Setting requests to null makes a second Dispose call skip this block.
					requests = null;
				}
			}

			base.Dispose();
		}
		#endregion

		#region CrossRateRequest
		/// <summary>
		/// The base class supplies Instrument, Provider, mode, fromCurrency, toCurrency and
		/// intermediateCurrency. This class overrides its change and recap hooks to fill the cross
		/// fields.
		/// </summary>
		internal class CrossRateRequest : CrossRateRequestBase<CrossRateFieldProvider>
		{
			#region Fields
			/// <summary>
			/// These hold the cross instrument's own fields, fetched once in Initialize. The
			/// calculations assign their values and add them to result lists.
			/// </summary>
			private Field bidField;
			private Field askField;
			private Field lastField;
			private Field dateField;
			private Field timeField;
			private Field askTimeField;
			private Field bidTimeField;
			private Field lastDateField;
			private Field lastTimeField;

			/// <summary>
			/// Holds the source instrument whose change event last produced cross values.
			/// OnFieldCacheChanged uses it to mark Instrument as requested once when the matching
			/// change is committed.
			/// </summary>
			private string beforeChangedInstrument;

			/// <summary>
			/// Set by Dispose so that OnRecapReceivedLocal does nothing after disposal.
			/// </summary>
			private bool isCrossRateRequestDisposed = false;
			#endregion
			#region Construction
			private CrossRateRequest(DataContext context, string instrument,
				CrossRateFieldProvider provider, bool update)
				: base(context, instrument, provider, update)
			{ }

			protected override string[] SourceFieldIds { get { return Provider.fieldIds; } }

			internal static CrossRateRequest Create(DataContext context,
				string instrument, CrossRateFieldProvider provider, bool update)
			{
				CrossRateRequest request = new CrossRateRequest(context, instrument, provider, update);

				// An invalid request is disposed here, so a caller receiving null has nothing to
				// clean up.
				if (request.IsValid)
					return request;

				request.Dispose();
				return null;
			}

			protected override bool TryParseInstrument(string instrument,
				out string fromCurrency, out string toCurrency, out string exchange,
				out bool useStrangler, out string valuta)
			{
				// Cross-rate instruments carry no valuta. Parsing of the currencies, exchange and
				// strangler flag is left to CrossRateUtils.
				valuta = null;
				return CrossRateUtils.TryParseInstrument(instrument, out fromCurrency,
					out toCurrency, out exchange, out useStrangler);
			}
			#endregion
			#region Calculation
			protected override void FillFieldsForOneCurrency(double factor)
			{
				var list = new List<FieldCache.FieldCacheChange>();
				// The same factor is written to bid, ask and last in one Update batch. For
				// example, a factor of 100 makes all three equal 100.
				list.Add(new FieldCache.FieldCacheChange(Instrument, bidFieldId, factor, Field.DataQuality.Realtime, Field.DataMode.Push));
				list.Add(new FieldCache.FieldCacheChange(Instrument, askFieldId, factor, Field.DataQuality.Realtime, Field.DataMode.Push));
				list.Add(new FieldCache.FieldCacheChange(Instrument, lastFieldId, factor, Field.DataQuality.Realtime, Field.DataMode.Push));

				Provider.FieldCache.Add(list, FieldCache.FieldCacheChangeType.Update);
				base.FillFieldsForOneCurrency(factor);
			}

			protected override void RemovePendingRecap()
			{
				CrossRateFieldProvider provider = Provider;
				if (provider != null)
				{
					// Marking the instrument as requested once and clearing its pending recap
					// happen before it is added to currentInstruments. A null Provider skips all
					// three steps.
					provider.fieldServer.AddRequestedOnceInstrument(Instrument);
					provider.fieldServer.PendingRecaps.Remove(Provider, Instrument);

					lock (provider.currentInstrumentsLock)
					{
						// The Contains check keeps currentInstruments free of duplicates, so a
						// single Remove in OnInstrumentRemoved clears the instrument.
						if (!provider.currentInstruments.Contains(Instrument))
							provider.currentInstruments.Add(Instrument);
					}
				}
			}

			protected override void Initialize()
			{
				FieldCache cache = Provider.FieldCache;
				// All nine cross fields are fetched before base.Initialize runs, so they are
				// assigned before control passes to the base class.
				bidField = cache[Instrument, bidFieldId];
				askField = cache[Instrument, askFieldId];
				lastField = cache[Instrument, lastFieldId];
				dateField = cache[Instrument, dateFieldId];
				timeField = cache[Instrument, timeFieldId];
				bidTimeField = cache[Instrument, bidTimeFieldId];
				askTimeField = cache[Instrument, askTimeFieldId];
				lastDateField = cache[Instrument, lastDateFieldId];
				lastTimeField = cache[Instrument, lastTimeFieldId];

				base.Initialize();
			}

			private void ForwardField(string instrument, string fieldIdToForward,
				Field forwardTarget, ref FieldList resultFieldList)
			{
				// GetField looks up the source instrument's field. A missing field, or one without
				// a valid value, leaves the target unchanged and out of the result list.
				Field field = GetField(instrument, fieldIdToForward);

				if (field != null && field.HasValidValue)
				{
					forwardTarget.Value = field.Value;
					resultFieldList.Add(forwardTarget);
				}
			}

			protected override void OnFieldCacheChangingSingleCurrency(
				InvertibleCurrency invertibleCurrency, FieldCache.FieldCacheChangedEventArgs e)
			{
				string dependentInstrument = invertibleCurrency.Currency.Instrument;
				FieldList fieldList;
				// The method acts only when this event carries fields of the source instrument.
				// The cross instrument's list is then added to the same event, so cross values are
				// delivered with the source change.
				if (e.Fields.TryGetValue(dependentInstrument, out fieldList))
				{
					FieldList cossRateFieldList;
					if (!e.Fields.TryGetValue(Instrument, out cossRateFieldList))
					{
						cossRateFieldList = new FieldList();
						e.Fields.Add(Instrument, cossRateFieldList);
					}

					CalculateInstrumentFieldsSingleCurrency(invertibleCurrency, fieldList,
						cossRateFieldList);

					SetBeforeChangedInstrument(dependentInstrument);
				}
			}

			private void OnRecapReceivedSingleCurrency(InvertibleCurrency invertibleCurrency)
			{
				// The list holds all three source fields, so a recap recomputes bid, ask and last
				// together.
				FieldList currencyFieldList = BuildCurrencyFieldList(invertibleCurrency);
				FieldList crossRateFieldList = CalculateInstrumentFieldsSingleCurrency(
					invertibleCurrency, currencyFieldList, null);
				AddRecapToFieldCache(crossRateFieldList);
			}

			private FieldList CalculateInstrumentFieldsSingleCurrency(
				InvertibleCurrency invertibleCurrency, FieldList currencyFieldList,
				FieldList resultFieldList)
			{
				// A caller passing null gets a fresh list. Otherwise results are appended to the
				// caller's list, which may already be in the event.
				FieldList updatedFields = (resultFieldList == null) ? new FieldList()
					: resultFieldList;
				bool newValue = false;

				if (currencyFieldList.Contains(invertibleCurrency.BidField))
				{
					// BidValue is scaled and inverted as needed. For example, with an inverted
					// source whose ask is 1.25 and factor is 1, the cross bid becomes 1/1.25 =
					// 0.8.
					UpdateField(updatedFields, bidField, invertibleCurrency.BidValue,
						invertibleCurrency.BidField.Quality);
					ForwardField(invertibleCurrency.BidField.Instrument, bidTimeFieldId,
						bidTimeField, ref updatedFields);
					newValue = true;
				}
				if (currencyFieldList.Contains(invertibleCurrency.AskField))
				{
					UpdateField(updatedFields, askField, invertibleCurrency.AskValue,
						invertibleCurrency.AskField.Quality);
					ForwardField(invertibleCurrency.AskField.Instrument, askTimeFieldId,
						askTimeField, ref updatedFields);
					newValue = true;
				}
				if (currencyFieldList.Contains(invertibleCurrency.LastField))
				{
					UpdateField(updatedFields, lastField, invertibleCurrency.LastValue,
						invertibleCurrency.LastField.Quality);
					ForwardField(invertibleCurrency.LastField.Instrument,
						lastTimeFieldId, lastTimeField, ref updatedFields);
					ForwardField(invertibleCurrency.LastField.Instrument,
						lastDateFieldId, lastDateField, ref updatedFields);
					newValue = true;
				}

				if (newValue)
				{
					DateTime timeStamp = GetTimeStamp(currencyFieldList,
						invertibleCurrency.Currency.Instrument);
					// The date field changes only when the calendar day changes. The time field is
					// set and listed on every update that produced a value.
					if (dateField.DateTimeValue != timeStamp.Date)
					{
						dateField.DateTimeValue = timeStamp.Date;
						if (!updatedFields.Contains(dateField))
							updatedFields.Add(dateField);
					}
					timeField.DateTimeValue = timeStamp;
					if (!updatedFields.Contains(timeField))
						updatedFields.Add(timeField);
				}

				return updatedFields;
			}

			protected override void OnFieldCacheChangingTwoCurrencies(
				InvertibleCurrency directFromCurrency, InvertibleCurrency directToCurrency,
				FieldCache.FieldCacheChangedEventArgs e)
			{
				FieldList resultFieldList;
				// The cross instrument's list is added to the event even when the calculation
				// below returns null.
				if (!e.Fields.TryGetValue(Instrument, out resultFieldList))
				{
					resultFieldList = new FieldList();
					e.Fields.Add(Instrument, resultFieldList);
				}

				string dependentInstrument = null;
				FieldList fromFieldList = null;
				FieldList toFieldList = null;
				if (directFromCurrency != null)
				{
					e.Fields.TryGetValue(directFromCurrency.Currency.Instrument, out fromFieldList);
					dependentInstrument = directFromCurrency.Currency.Instrument;
				}
				// When both sources are present, the to-currency instrument wins as
				// dependentInstrument.
				if (directToCurrency != null)
				{
					e.Fields.TryGetValue(directToCurrency.Currency.Instrument, out toFieldList);
					dependentInstrument = directToCurrency.Currency.Instrument;
				}

				if (CalculateInstrumentFieldsTwoCurrencies(directFromCurrency, directToCurrency,
					fromFieldList, toFieldList, resultFieldList) != null)
					SetBeforeChangedInstrument(dependentInstrument);
			}

			private void OnRecapReceivedTwoCurrencies(
				InvertibleCurrency directFromCurrency, InvertibleCurrency directToCurrency)
			{
				FieldList fromFieldList = null;
				FieldList toFieldList = null;
				if (directFromCurrency != null)
				{
					string currencyIstrument = directFromCurrency.Currency.Instrument;
					fromFieldList = BuildCurrencyFieldList(directFromCurrency);
				}
				if (directToCurrency != null)
				{
					string currencyIstrument = directToCurrency.Currency.Instrument;
					toFieldList = BuildCurrencyFieldList(directToCurrency);
				}

				FieldList crossRateFieldList = CalculateInstrumentFieldsTwoCurrencies(
					directFromCurrency, directToCurrency, fromFieldList, toFieldList, null);
				AddRecapToFieldCache(crossRateFieldList);

			}
			/// <summary>
			/// Returns null when neither source list is given or no computed value is a number.
			/// Otherwise it returns the list of updated cross fields.
			/// </summary>
			private FieldList CalculateInstrumentFieldsTwoCurrencies(
				InvertibleCurrency directFromCurrency, InvertibleCurrency directToCurrency,
				FieldList fromFieldList, FieldList toFieldList, FieldList resultFieldList)
			{
				FieldList updatedFields = null;
				if (fromFieldList != null || toFieldList != null)
				{
					double bid = double.NaN;
					double ask = double.NaN;
					double last = double.NaN;
					bool newValue = false;
					// At least one list is non-null here, so this else-if replaces the single
					// missing list with an empty one. The Contains checks below can then run on
					// both.
					if (fromFieldList == null)
						fromFieldList = new FieldList();
					else if (toFieldList == null)
						toFieldList = new FieldList();

					// Ask
					bool toHasAsk = toFieldList.Contains(directToCurrency.AskField);
					bool fromHasBid = fromFieldList.Contains(directFromCurrency.BidField);
					if (toHasAsk || fromHasBid)
					{
						// The cross ask uses the to side's ask over the from side's bid. For
						// example, 1.10 / 0.88 = 1.25. A change on either side recomputes from the
						// current values of both.
						ask = directToCurrency.AskValue / directFromCurrency.BidValue;
						newValue = !double.IsNaN(ask);
					}

					// Bid
					bool toHasBid = toFieldList.Contains(directToCurrency.BidField);
					bool fromHasAsk = fromFieldList.Contains(directFromCurrency.AskField);
					if (toHasBid || fromHasAsk)
					{
						// The cross bid pairs the to side's bid with the from side's ask,
						// mirroring the ask formula.
						bid = directToCurrency.BidValue / directFromCurrency.AskValue;
						if (!newValue)
							newValue = !double.IsNaN(bid);
					}

					// Last
					bool toHasLast = toFieldList.Contains(directToCurrency.LastField);
					bool fromHasLast = fromFieldList.Contains(directFromCurrency.LastField);
					if (toHasLast || fromHasLast)
					{
						last = directToCurrency.LastValue / directFromCurrency.LastValue;
						if (!newValue)
							newValue = !double.IsNaN(last);

						// All three cross fields take the larger precision of the two last fields.
						// For example, 4 and 5 digits give 5.
						int precision = Math.Max(directToCurrency.LastField.Digits,
							directFromCurrency.LastField.Digits);
						bidField.Digits = precision;
						askField.Digits = precision;
						lastField.Digits = precision;
					}

					if (newValue)
					{
						// The timestamp comes from the to side's list when it changed, and
						// otherwise from the from side's list.
						DateTime timeStamp = (toHasAsk || toHasBid || toHasLast) ?
							GetTimeStamp(toFieldList, directToCurrency.Currency.Instrument)
							: GetTimeStamp(fromFieldList, directFromCurrency.Currency.Instrument);

						updatedFields = (resultFieldList == null) ? new FieldList() : resultFieldList;
						bool isDelayed = directToCurrency.LastField.IsDelayed;

						// Bid, ask and last are written even when one stayed NaN because its
						// inputs did not change.
						UpdateField(updatedFields, bidField, bid, bidField.Quality);
						if (!double.IsNaN(bid))
						{
							// The bid time comes from the to side's bid time, or else from the
							// from side's ask time, since the cross bid divides by the from side's
							// ask. These calls use the base fields toCurrency and fromCurrency.
							if (toHasBid)
								ForwardField(toCurrency.BidField.Instrument, bidTimeFieldId,
									bidTimeField, ref updatedFields);
							else if (fromHasAsk)
								ForwardField(fromCurrency.AskField.Instrument, askTimeFieldId,
									bidTimeField, ref updatedFields);
						}
						UpdateField(updatedFields, askField, ask, askField.Quality);
						if (!double.IsNaN(ask))
						{
							// The ask time follows the same rule in mirror form, taking the from
							// side's bid time as the fallback.
							if (toHasAsk)
								ForwardField(toCurrency.AskField.Instrument, askTimeFieldId,
									askTimeField, ref updatedFields);
							else if (fromHasBid)
								ForwardField(fromCurrency.BidField.Instrument, bidTimeFieldId,
									askTimeField, ref updatedFields);
						}
						UpdateField(updatedFields, lastField, last, lastField.Quality);
						if (!double.IsNaN(last))
						{
							if (toHasLast)
							{
								ForwardField(toCurrency.LastField.Instrument, lastTimeFieldId,
									lastTimeField, ref updatedFields);
								ForwardField(toCurrency.LastField.Instrument, lastDateFieldId,
									lastDateField, ref updatedFields);
							}
							else if (fromHasLast)
							{
								ForwardField(fromCurrency.LastField.Instrument, lastTimeFieldId,
									lastTimeField, ref updatedFields);
								ForwardField(fromCurrency.LastField.Instrument, lastDateFieldId,
									lastDateField, ref updatedFields);
							}
						}

						if (dateField.DateTimeValue != timeStamp.Date)
						{
							dateField.DateTimeValue = timeStamp.Date;
							if (!updatedFields.Contains(dateField))
								updatedFields.Add(dateField);
						}
						timeField.DateTimeValue = timeStamp;
						if (!updatedFields.Contains(timeField))
							updatedFields.Add(timeField);
					}
				}

				return updatedFields;
			}

			protected override void OnFieldCacheChangingThreeCurrencies(
				InvertibleCurrency directFromCurrency, InvertibleCurrency directIntermediateCurrency,
				InvertibleCurrency directToCurrency, FieldCache.FieldCacheChangedEventArgs e)
			{
				// one edge from edges contain this instrument (out of provider we track
				// changes from instrument and forward changes to key instrument)
				// simplest to remove this instrument from pending recaps and watching
				RemovePendingRecap();
			}

			private void OnRecapReceivedThreeCurrencies(
				InvertibleCurrency directFromCurrency, InvertibleCurrency directIntermediateCurrency,
				InvertibleCurrency directToCurrency)
			{ }

			/// <summary>
			/// The list holds bid, ask and last in that order. After inversion, BidField may be the
			/// source currency's ask.
			/// </summary>
			private static FieldList BuildCurrencyFieldList(InvertibleCurrency invertibleCurrency)
			{
				FieldList fieldList = new FieldList();
				fieldList.Add(invertibleCurrency.BidField);
				fieldList.Add(invertibleCurrency.AskField);
				fieldList.Add(invertibleCurrency.LastField);
				return fieldList;
			}

			private void AddRecapToFieldCache(FieldList fieldList)
			{
				// A null list, such as a two-currency result with nothing computed, or an empty
				// list writes nothing.
				if (fieldList != null && fieldList.Count > 0)
				{
					var list = new List<FieldCache.FieldCacheChange>();
					foreach (Field field in fieldList)
					{
						// Double fields keep their digits, DateTime fields are written without
						// them, and fields of any other type are skipped.
						if (field.IsDoubleValue)
							list.Add(new FieldCache.FieldCacheChange(Instrument, field.MetaData.Id,
								field.DoubleValue, field.Quality, field.Mode, field.Digits));
						else if (field.IsDateTimeValue)
							list.Add(new FieldCache.FieldCacheChange(Instrument, field.MetaData.Id,
								field.DateTimeValue, field.Quality, field.Mode));
					}

					Provider.FieldCache.Add(list, FieldCache.FieldCacheChangeType.Update);
				}
			}

			private void SetBeforeChangedInstrument(string instrument)
			{
				// Nothing is recorded once the cross instrument is already requested once, or
				// after Provider is gone.
				if (Provider != null && !Provider.fieldServer.IsRequestedOnce(Instrument))
					beforeChangedInstrument = instrument;
			}

			private DateTime GetTimeStamp(FieldList fieldList, string instrument)
			{
				DateTime timeStamp = DateTime.MinValue;
				// Without a field for timeFieldId in the list, DateTime.MinValue is returned, so
				// the cross date becomes DateTime.MinValue.Date.
				if (fieldList.Contains(timeFieldId))
					Provider.FieldCache.GetTimeStamp(fieldList, instrument, out timeStamp);
				return timeStamp;
			}

			protected override void OnFieldCacheChanged(object sender,
				FieldCache.FieldCacheChangedEventArgs e)
			{
				// The source change flagged during the changing phase is now committed, so the
				// instrument is marked as requested once. The flag is cleared so this runs once
				// per flagged change.
				if (beforeChangedInstrument != null && e.Fields.ContainsKey(beforeChangedInstrument))
				{
					CrossRateFieldProvider provider = Provider;
					if (provider != null)
						provider.fieldServer.AddRequestedOnceInstrument(Instrument);

					beforeChangedInstrument = null;
				}

				base.OnFieldCacheChanged(sender, e);
			}

			protected override void OnRecapReceived()
			{
				// The base recap handling runs first, and the cross fields are then computed from
				// the currency state it left.
				base.OnRecapReceived();
				OnRecapReceivedLocal();
			}

			private void OnRecapReceivedLocal()
			{
				if (!isCrossRateRequestDisposed)
				{
					// The two one-currency modes use whichever side is the single source. Modes
					// not listed here produce no recap.
					switch (mode)
					{
						case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
						case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
							OnRecapReceivedSingleCurrency(fromCurrency);
							break;
						case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
						case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
							OnRecapReceivedSingleCurrency(toCurrency);
							break;
						case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
							OnRecapReceivedTwoCurrencies(fromCurrency, toCurrency);
							break;
						case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
							OnRecapReceivedThreeCurrencies(fromCurrency, intermediateCurrency, toCurrency);
							break;
					}
				}
			}
			#endregion

			#region Disposing
			public override void Dispose()
			{
				// The flag is set before base.Dispose, so a recap delivered during or after
				// disposal writes nothing.
				isCrossRateRequestDisposed = true;
				base.Dispose();
			}
			#endregion
		}
		#endregion
	}
}
