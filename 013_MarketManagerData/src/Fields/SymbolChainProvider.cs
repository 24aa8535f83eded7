/*
 * Supplies chain data per instrument to the field cache. Requests from the base class, change
 * notifications and reconnects all go through HandleRequest or ProcessRequests, which batch
 * instruments into XML interface web requests; the success and failure callbacks then turn the
 * answers into field cache changes or unavailability events. knownInstruments lists every
 * instrument that has been requested, and pendingAnswers lists those whose web request is still
 * outstanding. Both lists are shared by the request, callback and removal paths. While request
 * processing is suspended, requests wait in unprocessedRequests and are sent together on resume.
 */
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// The symbol chain provider.
	/// Provides chain relevant data.
	/// - list of chain members
	/// - chain information
	/// </summary>
	[FieldCacheDocumentation("FD.SCP_Title", "FD.SCP_Description")]
	internal class SymbolChainProvider : FieldProviderByInstrument
	{
		#region Nested type: ChainRequest

		/// <summary>
		/// Pairs an instrument request with a flag that forces a new web request even when the
		/// instrument is already known, as for change notifications and reconnects.
		/// </summary>
		private struct ChainRequest
		{
			public readonly InstrumentRequest InstrumentRequest;
			public readonly bool IsChainChange;

			/// <summary>
			/// Initializes a new instance of the <see cref="ChainRequest"/> struct.
			/// </summary>
			/// <param name="instrumentRequest">The instrument request.</param>
			/// <param name="isChainChange">if set to <c>true</c> [is chain change].</param>
			public ChainRequest(InstrumentRequest instrumentRequest, bool isChainChange)
			{
				InstrumentRequest = instrumentRequest;
				IsChainChange = isChainChange;
			}
		}

		#endregion

		public const string ProviderId = "symbolChainProvider";
		/// <summary>
		/// Ids "18" to "58" must already exist in the field cache metadata, which
		/// InitializeMetaData checks; ids from "109002" upward are defined by this provider.
		/// </summary>
		public const string Symbol = "18";
        public const string ChangeDate = "25";
        public const string ChangeTime = "26";
        public const string FieldIdName = "49";
		public const string FieldIdName2 = "58";
		public const string FieldIdElements = "109002";
		public const string FieldIdChainFlag = "109003";
		public const string FieldIdMetaDataFieldId = "109004";
		public const string FieldIdChainFlagResolved = "109005";
		public const string FieldIdChartTickType = "109006";

		/// <summary>
		/// Watched through fieldsConsumer; its string value names an instrument, and
		/// fieldChangedHandler re-requests that instrument when it is known.
		/// </summary>
		private const string ChainChangeSymbol = "CHAIN_CHANGE.GALSATO";
		private const string ChainChangeFieldId = "2683";

		private readonly DataCore dataCore;
		private FieldsConsumer fieldsConsumer;
		private readonly object requestLock = new object();
		/// <summary>
		/// Holds requests that arrive while processing is suspended; OnRequestProcessingResumed
		/// copies and clears it.
		/// </summary>
		private List<ChainRequest> unprocessedRequests = new List<ChainRequest>();
		/// <summary>
		/// Every instrument requested and not yet removed or failed; an instrument not in this list
		/// is treated as new and requested.
		/// </summary>
		private readonly List<string> knownInstruments = new List<string>();
		/// <summary>
		/// Instruments with a web request in flight; answers for instruments no longer listed here
		/// are ignored.
		/// </summary>
		private readonly List<string> pendingAnswers = new List<string>();
		private readonly ChainMetaDataProvider metaDataProvider;

		public override string Id
		{
			get { return ProviderId; }
		}

		/// <summary>
		/// Checks the fieldcache for existence of requested data for instrument.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <returns></returns>
		protected override bool HasCurrentData(string instrument)
		{
			// An instrument counts as current only once it is known and its answer has arrived, so
			// a freshly requested instrument reports false until XmlInterfaceSucceeded removes it
			// from pendingAnswers.
			return knownInstruments.Contains(instrument) && !pendingAnswers.Contains(instrument);
		}

		public SymbolChainProvider(DataCore dataCore, FieldServer fieldServer, ChainMetaDataProvider metaDataProvider)
			: base(fieldServer)
		{
			if(dataCore == null)
				throw new ArgumentNullException("dataCore");
			if(metaDataProvider == null)
				throw new ArgumentNullException("metaDataProvider");

			this.dataCore = dataCore;
			fieldsConsumer = new FieldsConsumer(dataCore.DataContext, fieldServer, this, fieldChangedHandler);
			fieldsConsumer.Add(ChainChangeSymbol, ChainChangeFieldId);

			this.metaDataProvider = metaDataProvider;

			// Enables the suspended path in HandleRequest, where requests are queued instead of
			// sent.
			suspendedRequestProcessingSupported = true;
			this.dataCore.DataContext.ConnectionStatusChanged += DataContext_ConnectionStatusChanged;
		}

		private void DataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
		{
			// On reconnect every known instrument is re-requested as a chain change;
			// ProcessRequests skips those still pending, and this call does not check for
			// suspension.
			if (e.Status == DataContext.ConnectionStatus.Connecting)
			{
				// we are online again, so recap symbolchains, because they can contain new members or other information
				var tmpList = knownInstruments.Select(p => new ChainRequest(new InstrumentRequest(p, true), true)).ToList();
				ProcessRequests(tmpList);
			}
		}

		private void fieldChangedHandler(Field sender)
		{
			// Only a valid string value is used, and only for known instruments, so notifications
			// for chains never requested cause no web request.
			if (sender.HasValidValue && sender.IsStringValue)
			{
				string symbol = sender.StringValue;
				if (knownInstruments.Contains(symbol))
				{
					HandleRequest(new InstrumentRequest(sender.StringValue, true), true);
				}
			}
		}

		/// <summary>
		/// Initializes the metadata.
		/// </summary>
		protected override void InitializeMetaData()
		{
			// Each required base field is checked in turn and the first missing one raises
			// KeyNotFoundException before any provider metadata is added.
			if (!FieldCache.MetaData.Any(p => p.Id == Symbol))
			{
				throw new KeyNotFoundException(string.Format("FieldMetaData for Id {0} not found", Symbol));
			}

			if (!FieldCache.MetaData.Any(p => p.Id == ChangeDate))
			{
				throw new KeyNotFoundException(string.Format("FieldMetaData for Id {0} not found", ChangeDate));
			}

            if (!FieldCache.MetaData.Any(p => p.Id == ChangeTime))
			{
				throw new KeyNotFoundException(string.Format("FieldMetaData for Id {0} not found", ChangeTime));
			}

			if (!FieldCache.MetaData.Any(p => p.Id == FieldIdName))
			{
				throw new KeyNotFoundException(string.Format("FieldMetaData for Id {0} not found", FieldIdName));
			}

            if (!FieldCache.MetaData.Any(p => p.Id == FieldIdName2))
			{
				throw new KeyNotFoundException(string.Format("FieldMetaData for Id {0} not found", FieldIdName2));
			}

			// Registers the five provider fields under this provider's Id: chain flag, translated
			// flag text, metadata cache key, member list and chart tick type.
			var list = new List<FieldMetaData>();
			list.Add(new FieldMetaData(FieldIdChainFlag, Id, AppUtils.Translations["FS.SCP.002_Title"], string.Empty, AppUtils.Translations["FS.SCP.002_Desc"], FieldDataType.Int, false, false));
			list.Add(new FieldMetaData(FieldIdChainFlagResolved, Id, AppUtils.Translations["FS.SCP.004_Title"], string.Empty, AppUtils.Translations["FS.SCP.004_Desc"], FieldDataType.String, true, false));
			list.Add(new FieldMetaData(FieldIdMetaDataFieldId, Id, AppUtils.Translations["FS.SCP.003_Title"], string.Empty, AppUtils.Translations["FS.SCP.003_Desc"], FieldDataType.String, false, false));
			list.Add(new FieldMetaData(FieldIdElements, Id, AppUtils.Translations["FS.SCP.005_Title"], string.Empty, AppUtils.Translations["FS.SCP.005_Desc"], FieldDataType.StringList, true, false));
			list.Add(new FieldMetaData(FieldIdChartTickType, Id, AppUtils.Translations["FS.SCP.006_Title"], string.Empty, AppUtils.Translations["FS.SCP.006_Desc"], FieldDataType.Int, false, false));

			FieldCache.MetaData.Add(Id, list);
		}

		/// <summary>
		/// No instrument or field of this provider depends on the MS API.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			return false;
		}

		private void ProcessRequest(ChainRequest request)
		{
			ProcessRequests(new List<ChainRequest>() { request });
		}

		private void ProcessRequests(List<ChainRequest> requests)
		{
			var xmlInterfaceRequest = new XmlInterfaceRequest(XmlInterfaceSucceeded, XmlInterfaceFailed);

			// Numbers parameters within the current batch and restarts at zero for each new batch;
			// with ParametersCountMax 3 and seven eligible instruments, batches of 3 and 3 are
			// sent in the loop and the last 1 after it.
			int id = 0;
			// Duplicates collapse to one parameter, and an instrument counts as a chain change if
			// any of its duplicates carries the flag.
			foreach (var instrument in requests.Select(p => p.InstrumentRequest.Instrument).Distinct())
			{
				lock (requestLock)
				{
					// do only request, if
					//  - it is a new unknown instrument or
					//  - it is a chain change message
					bool isChainChange = requests.Any(p => p.InstrumentRequest.Instrument == instrument && p.IsChainChange);
					bool isNewInstrument = !knownInstruments.Any(p => p == instrument);
					// A known instrument without a chain change is not requested again; its fields
					// are already cached or on their way.
					if (isChainChange || isNewInstrument)
					{
						if (isNewInstrument)
						{
							knownInstruments.Add(instrument);
						}

						// The instrument stays known, so the in-flight answer fills its fields; a
						// second request is not sent.
						if (pendingAnswers.Contains(instrument))
						{
							// skip request, cause there is a pending answer. An answer later will recap the symbolchain field.
							continue;
						}

						// Marked pending before sending so that overlapping calls cannot request
						// the same instrument twice.
						pendingAnswers.Add(instrument);

						xmlInterfaceRequest.Add(new ChainParameters(id.ToString(), instrument, true));
						id++;
						if (id == xmlInterfaceRequest.Config.ParametersCountMax)
						{
							// request limit reached, so request and create a new request
							dataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
							xmlInterfaceRequest = new XmlInterfaceRequest(XmlInterfaceSucceeded, XmlInterfaceFailed);
							id = 0;
						}
					}
				}
			}

		    // Sends the last, partly filled batch; an empty batch is not sent.
		    if (xmlInterfaceRequest.Count > 0)
            {
                // there is still something in the web request, so send it
                dataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
            }
        }



		/// <summary>
		/// Xmls the interface succeeded handling.
		/// </summary>
		/// <param name="xmlInterfaceRequest">The XML interface request.</param>
		private void XmlInterfaceSucceeded(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
		{
			// All changes are collected and added to the field cache in a single call after the
			// loop.
			var changes = new List<FieldCache.FieldCacheChange>();

			foreach (ChainParameters householdParameter in xmlInterfaceRequest)
			{
				// Instruments removed or failed in the meantime are no longer pending and are
				// skipped, so a late answer cannot bring back their fields.
				if (!string.IsNullOrEmpty(householdParameter.Instrument) && pendingAnswers.Contains(householdParameter.Instrument))
				{
					pendingAnswers.Remove(householdParameter.Instrument);

					FieldServer.AddRequestedOnceInstrument(householdParameter.Instrument);

					// An empty answer writes no fields and reports the instrument as not found.
					if (!householdParameter.GotEmptyResponse)
					{
						var chainFlags = ChainChartFieldConfig.Instance.GetTickType(householdParameter.Instrument);

						ChainUtils.ChainType chainType;
						FieldDataType sortFieldDataType;
						// Derives both the chain type and the data type of the members' sort field
						// from the returned chain flag.
						ChainUtils.GetChainType(householdParameter.ChainFlag, out chainType, out sortFieldDataType);

                        UpdateChainTypeCache(householdParameter.Instrument, chainType);

                        List<ChainMetaDataProvider.DataStorageValue> metaDataSortfieldValueList = new List<ChainMetaDataProvider.DataStorageValue>();


						// String sort values are stored as given and Date values are parsed with
						// DateTime.Parse; any other sort type throws NotSupportedException.
						switch (sortFieldDataType)
						{
							case FieldDataType.String:
								metaDataSortfieldValueList = householdParameter.Elements.Select(p => new ChainMetaDataProvider.DataStorageValue(p.Symbol, p.SortField)).ToList();
								break;
							case FieldDataType.Date:
								metaDataSortfieldValueList = householdParameter.Elements.Select(p => new ChainMetaDataProvider.DataStorageValue(p.Symbol, DateTime.Parse(p.SortField))).ToList();
								break;
							default:
								throw new NotSupportedException();
						}

						// process the metadata and get the metadata cache fieldid
						string metaDataCachekeyForMetaData = metaDataProvider.AddMetaData(householdParameter.Instrument, chainType, sortFieldDataType, metaDataSortfieldValueList);

						// Each successful chain yields ten changes, all keyed by the chain
						// instrument itself.
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, Symbol, householdParameter.Instrument));
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, ChangeDate, householdParameter.ChangeDate));
                        changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, ChangeTime, householdParameter.ChangeDate));
                        changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdName, householdParameter.Name));
                        changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdName2, householdParameter.Name));
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdElements, householdParameter.Elements.Select(p => p.Symbol).ToList()));
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdChainFlag, (int)chainType));
						// The resolved flag is translated text, looked up with "ChainType."
						// followed by the enum name, for example "ChainType.Unknown".
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdChainFlagResolved, AppUtils.Translations["ChainType." + chainType.ToString()]));
						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdMetaDataFieldId, metaDataCachekeyForMetaData));

						changes.Add(new FieldCache.FieldCacheChange(householdParameter.Instrument, FieldIdChartTickType, (int)chainFlags));
					}
					else
					{
						FieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(householdParameter.Instrument, null, UnavailabilityReason.NotFound));
						RemovePendingRecap(householdParameter.Instrument);
					}
				}
			}

			FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);

			// Pending recaps end only after the new values are in the cache; instruments with
			// empty answers were already handled above.
			foreach (string instrument in changes.Select(p => p.Instrument).Distinct())
			{
				RemovePendingRecap(instrument);
			}
		}

		/// <summary>
		/// Xmls the interface failed handling.
		/// </summary>
		/// <param name="xmlInterfaceRequest">The XML interface request.</param>
		/// <param name="ex">The exception.</param>
		private void XmlInterfaceFailed(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
		{
			// Every instrument in the failed batch is forgotten entirely, so the next request
			// treats it as new and fetches it again.
			foreach (ChainParameters householdParameter in xmlInterfaceRequest)
			{
				knownInstruments.Remove(householdParameter.Instrument);
				pendingAnswers.Remove(householdParameter.Instrument);

				FieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(householdParameter.Instrument, null, UnavailabilityReason.NotFound));
				RemovePendingRecap(householdParameter.Instrument);
			}
		}

		private void UpdateChainTypeCache(string symbol, ChainUtils.ChainType chainType)
		{
			// Unknown types are not cached, and the first known type stored for a symbol is never
			// overwritten.
			if (chainType != ChainUtils.ChainType.Unknown)
			{
				var cache = FieldServer.ChainTypeCache;
				lock (cache.SyncRoot)
				{
					if (!cache.Contains(symbol))
					{
						cache[symbol] = chainType;
					}
				}
			}
		}

		/// <summary>
		/// Informs the field provider that the given instrument has been requested.
		/// </summary>
		/// <param name="request">The request.</param>
		protected override void OnInstrumentAdded(InstrumentRequest request)
		{
			// Requests from the base class are never chain changes, so an instrument that is
			// already known is not fetched again.
			HandleRequest(request, false);
		}

		private void HandleRequest(InstrumentRequest request, bool isChainChange)
		{
			ChainRequest chainRequest = new ChainRequest(request, isChainChange);
			if (RequestProcessingSuspended)
			{
				// request processing is currently suspended
				// we just add it to a list of unprocessed requests, we will handle in OnRequestProcessingResumed
				unprocessedRequests.Add(chainRequest);
			}
			else
			{
				ProcessRequest(chainRequest);
			}
		}

		protected override void OnInstrumentRemoved(InstrumentRequest request)
		{
			// Removing the instrument from both lists makes a late answer ignored and a later
			// request fetch it anew.
			knownInstruments.Remove(request.Instrument);
			pendingAnswers.Remove(request.Instrument);
			metaDataProvider.RemoveMetaData(request.Instrument);
			RemovePendingRecap(request.Instrument);
			// Clears the name, chain flag, metadata key and elements fields for the instrument.
			RemoveFromCache(request.Instrument, new [] { FieldIdName, FieldIdChainFlag, FieldIdMetaDataFieldId, FieldIdElements });
		}

		protected override void OnRequestProcessingResumed()
		{
			lock (cb)
			{
				// The queue is copied and cleared before processing, and the copy is sent as one
				// batch run so that duplicates collapse in ProcessRequests.
				List<ChainRequest> tmp = new List<ChainRequest>(unprocessedRequests);
				unprocessedRequests.Clear();

				if (tmp.Any())
				{ 
					ProcessRequests(tmp);
				}
			}
		}

		public override void Dispose()
		{
			// Setting the consumer to null makes a repeated Dispose skip it; the connection
			// handler is detached so reconnects no longer trigger requests.
			if(fieldsConsumer != null)
			{
				fieldsConsumer.Dispose();
				fieldsConsumer = null;
			}
			if(dataCore != null && dataCore.DataContext != null)
			{
				dataCore.DataContext.ConnectionStatusChanged -= DataContext_ConnectionStatusChanged;
			}
			base.Dispose();
		}
	}
}
