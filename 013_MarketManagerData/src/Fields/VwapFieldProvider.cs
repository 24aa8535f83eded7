/*
 * Computes VWAP statistics for dynamic VWAP field ids. Requests are grouped by instrument plus
 * parameter set, so all modes sharing those parameters are served by one VwapRequest. That request
 * builds a DataLinker from the parameter string and feeds linked points through a DataSeries into
 * a VwapForward accumulator. After each change it writes VWAP, average volume, standard deviation,
 * volume and transaction count to the field cache, alongside filter bounds and a status field.
 * Added ids are counted per request, and the request is disposed when its last id is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MarketManager.Core;
using GALSATO.MarketServer.ProcessExplorer;
using Raldator.Common.Data;
using MarketManager.Data.DataLinking;
using MarketManager.Core.Xml.Filter;
using Raldator.Analytics.Indicators;

namespace MarketManager.Data.Fields
{
	internal sealed class VwapFieldProvider : FieldProviderByField
	{
		internal const string ProviderId = "VWAP";
		private MarketManager.Data.DataCore dataCore;
		/// <summary>
		/// Keyed by "instrument parameters", the same string that GetRequestId and IsMsApiDependent
		/// build.
		/// </summary>
		Dictionary<string, VwapRequest> requests = new Dictionary<string, VwapRequest>();

		public VwapFieldProvider(MarketManager.Data.DataCore dataCore, FieldServer fieldServer)
			: base(fieldServer)
		{
			this.dataCore = dataCore;
		}

		public override string Id
		{
			get
			{
				return VwapFieldProvider.ProviderId;
			}
		}

		/// <summary>
		/// Non-dynamic ids are ignored. An exception while creating or starting a request is logged
		/// and swallowed, and the call returns normally.
		/// </summary>
		protected override void OnFieldAdded(FieldRequest request)
		{
			string instrument = request.Instrument;
			VwapRequest vwapRequest = null;

			try
			{
				lock (cb)
				{
					if (VwapFieldMetaData.IsDynamicFieldId(request.FieldId))
					{
						string key = GetRequestId(request);
						if (!this.requests.TryGetValue(key, out vwapRequest))
						{
							vwapRequest = new VwapRequest(this.dataCore.DataContext, instrument, this, request.Update, request.FieldId);

							if (vwapRequest != null)
								this.requests.Add(key, vwapRequest);
						}

						if(vwapRequest != null)
							vwapRequest.AddRequestFieldId(request.FieldId);
					}
				}
			}
			catch (Exception e)
			{
				AppUtils.Logger.Info(e);
			}
		}

		/// <summary>
		/// Each removal drops one occurrence of the id; when none remain the request and its linker
		/// are disposed and the key is freed, so a later request for that key builds a new one.
		/// </summary>
		protected override void OnFieldRemoved(FieldRequest request)
		{
			string instrument = request.Instrument;
			AppUtils.Logger.Info("OnFieldRemoved. instrument: " + instrument);
			lock (cb)
			{
				if (VwapFieldMetaData.IsDynamicFieldId(request.FieldId))
				{
					VwapRequest vwapRequest;
					string key = this.GetRequestId(request);
					if (this.requests.TryGetValue(key, out vwapRequest))
					{
						if (vwapRequest.RemoveRequestFieldId(instrument, request.FieldId))
						{
							vwapRequest.Dispose();
							this.requests.Remove(key);
							AppUtils.Logger.Info("this.requests.Remove(" + key + ")");
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives false when no request is live for this instrument and parameter set; otherwise the
		/// field server is asked about the request.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			VwapRequest vwapRequest;
			return this.requests.TryGetValue(instrument + " " + VwapFieldMetaData.GetParameterSet(fieldId), out vwapRequest) && this.FieldServer.IsMsApiDependent(vwapRequest);
		}

		private void ProcessRequests(VwapRequest requests, bool enforceReading = false)
		{
		}

		private string GetRequestId(FieldRequest request)
		{
			return request.Instrument + " " + VwapFieldMetaData.GetParameterSet(request.FieldId);
		}

		/// <summary>
		/// One running calculation per instrument and parameter set. requestFieldIds counts
		/// subscriptions, and an id may appear several times. calculateFieldIds lists the twelve
		/// ids it produces. isRecapReceived makes the first publication raise OnRecapReceived once.
		/// </summary>
		internal class VwapRequest : FieldsConsumer
		{
			private VwapFieldProvider provider;
			private string instrument;
			private string parameters;
			private List<string> requestFieldIds;
			private List<string> calculateFieldIds;
			private DataLinking.DataLinker dataLinker;
			private VwapForward vwapForward;
			private bool isRecapReceived;
			internal VwapRequest(DataContext context, string instrument, VwapFieldProvider provider, bool update, string fieldId)
				: base(context, provider.FieldServer, true)
			{
				this.instrument = instrument;
				this.provider = provider;
				this.parameters = VwapFieldMetaData.GetParameterSet(fieldId);
				this.requestFieldIds = new List<string>();
				this.calculateFieldIds = new List<string>();
				this.vwapForward = new VwapForward();
				
				Initialize();
			}

			public string Parameters
			{
				get { return this.parameters; }
			}

			/// <summary>
			/// Records one id per mode, all built from this request's parameter set, before any
			/// processing starts.
			/// </summary>
			protected void Initialize()
			{
				AddCalculateField(VwapMode.VWAP);
				AddCalculateField(VwapMode.AVG_Volume);
				AddCalculateField(VwapMode.StandardDeviation);
				AddCalculateField(VwapMode.Volume);
				AddCalculateField(VwapMode.Transactions);

				AddCalculateField(VwapMode.TimeFrom);
				AddCalculateField(VwapMode.TimeTo);

				AddCalculateField(VwapMode.VolumeFrom);
				AddCalculateField(VwapMode.VolumeTo);

				AddCalculateField(VwapMode.PriceFrom);
				AddCalculateField(VwapMode.PriceTo);

				AddCalculateField(VwapMode.Status);
			}

			/// <summary>
			/// Publishes filter bounds from the parsed parameters as recap values and clears their
			/// pending recaps. Volume bounds are cast to long, price bounds are written as given,
			/// and time bounds are TimeSpans added to today's date, so a 09:00 bound becomes 09:00
			/// of the current day. Other filter types are skipped.
			/// </summary>
			private void InitParameterFields(DataLinkerInfo info)
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

				//1 VWAP_2005-09-27,09:00_2005-09-27,17:30_1_NA
				//2 VWAP_2005-09-27,09:00_2005-09-27,17:30_C_NA_USVOL_0_10000000
				//3 VWAP_2005-09-27,09:00_2005-09-27,17:30_1_NA_USPRI_2,200_3,200
				//4 VWAP_G_NA_16:51_16:53 (0 = all, G = Global, NO = None)
				foreach (var filter in info.Filters)
				{
					if (filter is VolumeRangeFilter)
					{
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.VolumeFrom, this.parameters), (long)(filter as VolumeRangeFilter).MinValue));
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.VolumeTo, this.parameters), 	  (long)(filter as VolumeRangeFilter).MaxValue));
					}
					else if (filter is ValueRangeFilter)
					{
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.PriceFrom, this.parameters), (filter as ValueRangeFilter).MinValue));
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.PriceTo, this.parameters),   (filter as ValueRangeFilter).MaxValue));
					}
					else if (filter is TimeStampFilter)
					{
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.TimeFrom, this.parameters), DateTime.Today + (filter as TimeStampFilter).MinTimeSpan));
						changes.Add(new FieldCache.FieldCacheChange(this.instrument, VwapFieldMetaData.GetId(VwapMode.TimeTo, this.parameters)  , DateTime.Today + (filter as TimeStampFilter).MaxTimeSpan));
					}
				}

				if (changes.Count > 0)
				{
					this.provider.FieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Recap);
					foreach (FieldCache.FieldCacheChange change in changes)
					{
						this.provider.FieldServer.PendingRecaps.Remove(provider, this.instrument, change.FieldId);
					}
				}
			}

			private void AddCalculateField(VwapMode mode)
			{
				string fieldId = VwapFieldMetaData.GetId(mode, this.parameters);
				this.calculateFieldIds.Add(fieldId);
				Field field = this.provider.FieldCache[this.instrument, fieldId];
			}

			/// <summary>
			/// Only the first id starts processing; later ids reuse what is already running for
			/// this parameter set.
			/// </summary>
			internal void AddRequestFieldId(string fieldId)
			{
				this.requestFieldIds.Add(fieldId);
				if (requestFieldIds.Count == 1)
					this.ProcessRequests(VwapFieldMetaData.GetParameterSet(fieldId));
			}

			/// <summary>
			/// Returns true once no id remains, which tells the provider to dispose this request.
			/// </summary>
			internal bool RemoveRequestFieldId(string instrument, string fieldId)
			{
				if(this.requestFieldIds.Contains(fieldId))
					this.requestFieldIds.Remove(fieldId);

				if (this.requestFieldIds.Count == 0)
				{
					this.provider.RemoveFromCache(this.instrument, this.requestFieldIds.ToArray());
					return true;
				}

				return false;
			}

			/// <summary>
			/// Excluded exchanges get status 1000 and no linker. Otherwise the Changed handler is
			/// attached before the linker receives the series. Status changes are then subscribed,
			/// the primary instrument is requested and the filter bounds are published.
			/// </summary>
			private void ProcessRequests(string parameterSet)
			{
				if (!HasExcludedExchange())
				{
					DataSeries dataSeries = new DataSeries();
					// Whatever the mapping order, the linker's points carry the price at Values[0]
					// and the volume beside the values, as dataSeries_Changed reads them.
					dataSeries.InnerValueMapping.Add(DataValue.Volume);
					dataSeries.InnerValueMapping.Add(DataValue.Last);
					dataSeries.InnerValueMapping.Add(DataValue.Count);

					dataSeries.Changed += new EventHandler<DataChangedEventArgs<DataSeriesAction>>(dataSeries_Changed);
					DataLinking.DataLinkerInfo linkerInfo = DataLinking.DataLinkerInfo.FromString(parameterSet, dataSeries.InnerValueMapping);
					this.dataLinker = new DataLinking.DataLinker(this.provider.dataCore.DataContext, dataSeries, this.instrument, linkerInfo);
					this.dataLinker.StatusChanged += new EventHandler(dataLinker_StatusChanged);
					this.dataLinker.GetPrimaryInstrument();
					InitParameterFields(linkerInfo);
				}
				else
				{
					SetStatus(1000);
				}
			}

			/// <summary>
			/// The setting is a comma-separated list of exchange suffixes compared as written,
			/// without trimming: with "DE,F" the instrument "ABC.F" is excluded, but with "DE, F"
			/// it is not.
			/// </summary>
			private bool HasExcludedExchange()
			{
				if (AppUtils.ApplicationSettings["VWAP_EXCLUDED_EXCHANGES"] != null)
				{
					string[] excludedExchanges = AppUtils.ApplicationSettings["VWAP_EXCLUDED_EXCHANGES"].Split(',');
					foreach (string excludedExchange in excludedExchanges)
					{
						if (instrument.EndsWith("." + excludedExchange))
							return true;
					}
				}
				return false;
			}

			private void dataLinker_StatusChanged(object sender, EventArgs e)
			{
				SetStatus((int)this.dataLinker.Status);
			}

			/// <summary>
			/// Writes the status as a recap and clears its pending recap. For status 0x400 it also
			/// clears every pending recap of the instrument and reports all other calculated fields
			/// as unavailable with reason InstrumentUnavailable.
			/// </summary>
			private void SetStatus(long statusNr)
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
				string statusFieldId = VwapFieldMetaData.GetId(VwapMode.Status, this.parameters);
				changes.Add(new FieldCache.FieldCacheChange(instrument, statusFieldId, statusNr));
				provider.FieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Recap);
				provider.FieldServer.PendingRecaps.Remove(provider, this.instrument, changes[0].FieldId);

				if (statusNr == 0x400)
				{
					provider.FieldServer.PendingRecaps.Remove(provider, this.instrument);
					Dictionary<string, FieldList> fields = new Dictionary<string, FieldList>();
					fields.Add(this.instrument, new FieldList());

					var q = from p in this.calculateFieldIds
							where p != statusFieldId
							select p;

					foreach (string fieldId in q)
						fields[this.instrument].Add(this.FieldServer.FieldCache[this.instrument, fieldId]);

					OnAvailabilityChanged(AvailabilityChangedReason.InstrumentUnavailable, fields);
				}
			}

			/// <summary>
			/// Insert adds the point's price at Values[0] with its volume to the accumulator, and
			/// Remove subtracts it; other action types are ignored. Results are recalculated and
			/// published once per event, not once per action.
			/// </summary>
			void dataSeries_Changed(object sender, DataChangedEventArgs<DataSeriesAction> e)
			{
				if (sender is DataSeries)
				{
					DataSeries dataSeries = (DataSeries)sender;
					
					foreach (DataSeriesAction action in e.Actions)
					{
						switch (action.DataActionType)
						{
							case DataActionType.Insert:
								vwapForward.AddPoint(action.DataPoint.Values[0], action.DataPoint.Volume);
								break;
							case DataActionType.Remove:
								vwapForward.RemovePoint(action.DataPoint.Values[0], action.DataPoint.Volume);
								break;
							default:
								break;
						}
					}

					vwapForward.Calculate();
					SetFieldValues();
				}
			}

			/// <summary>
			/// Publishes the five computed values, with volume and transaction count cast to long;
			/// the From/To and status fields are written elsewhere.
			/// </summary>
			private void SetFieldValues()
			{
				List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
				changes.Add(new FieldCache.FieldCacheChange(instrument, VwapFieldMetaData.GetId(VwapMode.VWAP,				   this.parameters), this.vwapForward.Vwap));
				changes.Add(new FieldCache.FieldCacheChange(instrument, VwapFieldMetaData.GetId(VwapMode.AVG_Volume,		   this.parameters), this.vwapForward.AvgVolume));
				changes.Add(new FieldCache.FieldCacheChange(instrument, VwapFieldMetaData.GetId(VwapMode.StandardDeviation,	   this.parameters), this.vwapForward.StandardDeviation));
				changes.Add(new FieldCache.FieldCacheChange(instrument, VwapFieldMetaData.GetId(VwapMode.Volume,			   this.parameters), (long)this.vwapForward.Volume));
				changes.Add(new FieldCache.FieldCacheChange(instrument, VwapFieldMetaData.GetId(VwapMode.Transactions,		   this.parameters), (long)this.vwapForward.Transactions));
				this.provider.FieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Recap);

				if (!isRecapReceived)
				{
					OnRecapReceived();
					isRecapReceived = true;
				}
			}

			/// <summary>
			/// After the base handling, pending recaps are cleared for all twelve calculated ids.
			/// </summary>
			protected override void OnRecapReceived()
			{
				base.OnRecapReceived();

				foreach (string fieldId in calculateFieldIds)
				{
					provider.FieldServer.PendingRecaps.Remove(provider, this.instrument, fieldId);
				}
			}

			protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
			{
				base.OnFieldCacheChanged(sender, e);
			}

			protected override void OnFieldChanged(Field field)
			{
				base.OnFieldChanged(field);
			}

			protected override void OnAvailabilityChanged(AvailabilityChangedReason reason, Dictionary<string, FieldList> unavailableFields)
			{
				base.OnAvailabilityChanged(reason, unavailableFields);
			}

			/// <summary>
			/// The linker is null when the exchange was excluded; nulling it makes a repeated
			/// Dispose skip it.
			/// </summary>
			public override void Dispose()
			{
				if (this.dataLinker != null)
				{
					this.dataLinker.Dispose();
					this.dataLinker = null;
				}

				base.Dispose();
			}
		}
	}
}
