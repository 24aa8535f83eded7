/*
 * Serves volume-info fields for instruments that OctopusUtils can parse into exchange, group and
 * type, with one VolumeInfoRequest per instrument kept in viRequests. Each request subscribes to
 * the call, put and futures fields of a source instrument built from the exchange and group. It
 * derives its target fields from these while the cache is changing: calls, puts, the ratio, the
 * options sum, futures and total volume. For the Total group it also makes one XML interface pull
 * that fills history generations 1 to 5, while live values use generation 0. A pending recap is
 * cleared only after both the push recap and the pull have finished.
 */
using System;
using System.Collections.Generic;
using GALSATO.MarketServer.Core;
using MarketManager.Core;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Fields
{
	internal class OctopusFieldProvider : FieldProviderByInstrument
	{
		/// <summary>
		/// Lifecycle: TryCreate parses the instrument, RequestData starts the subscription and
		/// pull, OnFieldCacheChanging derives the values, and Dispose is called by the provider on
		/// removal.
		/// </summary>
		class VolumeInfoRequest : FieldsConsumer
		{
			const string traceClassId = "VolumeInfoRequest";
			const string fieldIdTotalCallOptions = "1525";
			const string fieldIdTotalPutOptions = "1526";
			const string fieldIdTotalFutures = "1527";
			const string fieldIdBlockTradesCallOptions = "1528";
			const string fieldIdBlockTradesPutOptions = "1529";
			const string fieldIdBlockTradesFutures = "1530";
			const string parametersId = "vi";

			/// <summary>
			/// Total and BlockTrades map to their three own source fields. Usual needs all six,
			/// because it is computed as total minus block trades.
			/// </summary>
			static readonly Dictionary<VolumeInfoType, string[]> fieldIds;

			public readonly OctopusFieldProvider fieldProvider;
			public readonly string Instrument;
			public readonly string Exchange;
			public readonly VolumeInfoGroup Group;
			public readonly VolumeInfoType Type;
			/// <summary>
			/// Cached by the SourceInstrument property on first use, so GetInstrument runs once per
			/// request.
			/// </summary>
			string sourceInstrument;

			Field fieldCallOptions;
			Field fieldPutOptions;
			Field fieldOptionsRatio;
			Field fieldOptions;
			Field fieldFutures;
			Field fieldVolume;

			/// <summary>
			/// pushRecapReceived is set by the subscription recap; pullRecapReceived is set when
			/// the XML pull succeeds or fails.
			/// </summary>
			bool pushRecapReceived;
			bool pullRecapReceived;

			static VolumeInfoRequest()
			{
				fieldIds = new Dictionary<VolumeInfoType, string[]>();
				fieldIds.Add(VolumeInfoType.Total, new[] { fieldIdTotalCallOptions, fieldIdTotalPutOptions, fieldIdTotalFutures });
				fieldIds.Add(VolumeInfoType.BlockTrades, new[] { fieldIdBlockTradesCallOptions, fieldIdBlockTradesPutOptions, fieldIdBlockTradesFutures });
				fieldIds.Add(VolumeInfoType.Usual, new[] { fieldIdTotalCallOptions, fieldIdTotalPutOptions, fieldIdTotalFutures, fieldIdBlockTradesCallOptions, fieldIdBlockTradesPutOptions, fieldIdBlockTradesFutures });
			}

			VolumeInfoRequest(DataContext context, OctopusFieldProvider fieldProvider, string instrument, string exchange, VolumeInfoGroup group, VolumeInfoType type)
				: base(context, fieldProvider.FieldServer, false, true)
			{
				this.fieldProvider = fieldProvider;
				Instrument = instrument;
				Exchange = exchange;
				Group = group;
				Type = type;

				var fieldCache = FieldServer.FieldCache;
				// These are the generation-0 live fields of the target instrument, for example
				// call options "106300"; they are reused on each change rather than looked up
				// again.
				this.fieldCallOptions = fieldCache[Instrument, viFieldIdCallOptions.ToString()];
				this.fieldPutOptions = fieldCache[Instrument, viFieldIdPutOptions.ToString()];
				this.fieldOptionsRatio = fieldCache[Instrument, viFieldIdOptionsRatio.ToString()];
				this.fieldOptions = fieldCache[Instrument, viFieldIdOptions.ToString()];
				this.fieldFutures = fieldCache[Instrument, viFieldIdFutures.ToString()];
				this.fieldVolume = fieldCache[Instrument, viFieldIdVolume.ToString()];

				// Only the Total group issues a pull in RequestData, so the other groups start
				// with the pull already counted as done.
				if(Group != VolumeInfoGroup.Total)
				{
					pullRecapReceived = true;
				}
			}

			string TraceInstanceId
			{
				get { return Instrument; }
			}

			string[] FieldIds
			{
				get { return fieldIds[Type]; }
			}

			string SourceInstrument
			{
				get { return sourceInstrument ?? (sourceInstrument = GetInstrument(Group)); }
			}

			public bool HasCurrentData
			{
				get { return pushRecapReceived && pullRecapReceived; }
			}

			/// <summary>
			/// Returns false and logs when the instrument string cannot be parsed; no request is
			/// created then.
			/// </summary>
			public static bool TryCreate(DataContext context, OctopusFieldProvider fieldProvider, string instrument, out VolumeInfoRequest request)
			{
				request = null;
				string exchange;
				VolumeInfoGroup group;
				VolumeInfoType type;

				if (OctopusUtils.TryParseOctopusVolumeInfo(instrument, out exchange, out group, out type))
				{
					request = new VolumeInfoRequest(context, fieldProvider, instrument, exchange, group, type);
				}
				else
				{
					AppUtils.Logger.Error("Ungültiges Instrument in TryCreate '" + instrument + "'");
				}

				return request != null;
			}

			/// <summary>
			/// Builds the source instrument as exchange + group identifier + ".XEQDV", for example
			/// exchange "EX" with Stock gives "EXSTOCK.XEQDV". An unknown group leaves just
			/// exchange + ".XEQDV".
			/// </summary>
			string GetInstrument(VolumeInfoGroup group)
			{
				string identifier;

				switch (group)
				{
					case VolumeInfoGroup.Total:
						identifier = "TOTAL";
						break;
					case VolumeInfoGroup.Stock:
						identifier = "STOCK";
						break;
					case VolumeInfoGroup.Index:
						identifier = "INDEX";
						break;
					case VolumeInfoGroup.Currency:
						identifier = "CURR";
						break;
					default:
						identifier = string.Empty;
						break;
				}

				return Exchange + identifier + ".XEQDV";
			}

			/// <summary>
			/// The subscription is made before the pull, and both use the source instrument rather
			/// than the target instrument.
			/// </summary>
			public void RequestData()
			{
				var instrument = this.SourceInstrument;
				this.Add(instrument, this.FieldIds);

				if (this.Group == VolumeInfoGroup.Total)
				{
					XmlInterfaceRequest request = new XmlInterfaceRequest(request_SucceededCallback, request_FailedCallback);

					request.Add(new OctopusVolumeInfoParameters(parametersId, instrument));

					fieldProvider.webRequestServer.BeginRequest(request);
				}
			}

			/// <summary>
			/// Prevents duplicates when several source fields in one change update the same target
			/// field, as with Usual, where both total and block-trade fields update one target.
			/// </summary>
			static void AddOnce(FieldList fieldList, Field field)
			{
				if (!fieldList.Contains(field))
					fieldList.Add(field);
			}

			/// <summary>
			/// Invalid fields are skipped as zero, so a sum still appears when only one part is
			/// valid.
			/// </summary>
			static long Sum(Field[] fields)
			{
				long result = 0;

				for (int c = 0; c < fields.Length; c++)
				{
					var field = fields[c];

					if (field.HasValidValue)
						result += field.IntegerValue;
				}

				return result;
			}

			/// <summary>
			/// Gives NaN unless both values are valid; a valid zero divisor follows double
			/// division, giving infinity or NaN for 0/0.
			/// </summary>
			static double Divide(Field dividend, Field divisor)
			{
				if (dividend.HasValidValue && divisor.HasValidValue)
				{
					return (double)dividend.IntegerValue / (double)divisor.IntegerValue;
				}

				return double.NaN;
			}

			/// <summary>
			/// Reads both operands from the cache for the source instrument, not from the changed
			/// field, for example a total of 500 and block trades of 120 give 380. It returns
			/// false, leaving the target unchanged, unless both are valid.
			/// </summary>
			bool SetDelta(string fieldId1, string fieldId2, Field target)
			{
				var fieldCache = FieldServer.FieldCache;

				var field1 = fieldCache[SourceInstrument, fieldId1];
				var field2 = fieldCache[SourceInstrument, fieldId2];

				if (field1.HasValidValue && field2.HasValidValue)
				{
					target.IntegerValue = field1.IntegerValue - field2.IntegerValue;
					return true;
				}

				return false;
			}

			/// <summary>
			/// Usual always recomputes the difference, whichever of the two fields changed. Other
			/// types copy the source value only when the source field id belongs to this type's
			/// list.
			/// </summary>
			bool UpdateField(Field source, string fieldId1, string fieldId2, Field target, FieldList targetFieldList)
			{
				bool resultFieldUpdated = false;

				if (this.Type == VolumeInfoType.Usual)
				{
					resultFieldUpdated = SetDelta(fieldId1, fieldId2, target);
				}
				else if (Array.IndexOf(this.FieldIds, source.MetaData.Id) >= 0)
				{
					// A matching source field is copied into the target field unchanged.
					target.IntegerValue = source.IntegerValue;
					resultFieldUpdated = true;
				}

				if(resultFieldUpdated)
				{
					AddOnce(targetFieldList, target);
				}

				return resultFieldUpdated;
			}

			/// <summary>
			/// Runs before the cache applies a change: the derived target fields are added to the
			/// same event args, so they are published in the same change as their source fields.
			/// </summary>
			protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
			{
				FieldList sourceFieldList;

				if (e.Fields.TryGetValue(this.SourceInstrument, out sourceFieldList))
				{
					FieldList targetFieldList;

					// Reuses an existing list for the target instrument if present, after logging
					// a warning, so the derived fields are merged into it.
					if (!e.Fields.TryGetValue(this.Instrument, out targetFieldList))
					{
						targetFieldList = new FieldList();
						e.Fields.Add(this.Instrument, targetFieldList);
					}
					else
					{
						AppUtils.Logger.Warn("FieldList für Zielinstrument bereits vorhanden in OnFieldCacheChanging.");
					}

					var fieldCache = FieldServer.FieldCache;
					bool optionsChanged = false;
					bool volumeChanged = false;

					foreach (Field sourceField in sourceFieldList)
					{	
						switch (sourceField.MetaData.Id)
						{
							case VolumeInfoRequest.fieldIdTotalCallOptions:
							case VolumeInfoRequest.fieldIdBlockTradesCallOptions:
								optionsChanged |= UpdateField(sourceField, VolumeInfoRequest.fieldIdTotalCallOptions, VolumeInfoRequest.fieldIdBlockTradesCallOptions, this.fieldCallOptions, targetFieldList);
								break;
							case VolumeInfoRequest.fieldIdTotalPutOptions:
							case VolumeInfoRequest.fieldIdBlockTradesPutOptions:
								optionsChanged |= UpdateField(sourceField, VolumeInfoRequest.fieldIdTotalPutOptions, VolumeInfoRequest.fieldIdBlockTradesPutOptions, this.fieldPutOptions, targetFieldList);
								break;
							case VolumeInfoRequest.fieldIdTotalFutures:
							case VolumeInfoRequest.fieldIdBlockTradesFutures:
								volumeChanged |= UpdateField(sourceField, VolumeInfoRequest.fieldIdTotalFutures, VolumeInfoRequest.fieldIdBlockTradesFutures, this.fieldFutures, targetFieldList);
								break;
						}
					}

					// Any options change also changes the total volume. For example, calls 300 and
					// puts 200 give options 500 and ratio 1.5, and with futures 100 the volume is
					// 600.
					if (optionsChanged)
					{
						volumeChanged = true;

						this.fieldOptions.IntegerValue = Sum(new[] { this.fieldCallOptions, this.fieldPutOptions });
						AddOnce(targetFieldList, this.fieldOptions);

						this.fieldOptionsRatio.DoubleValue = Divide(this.fieldCallOptions, this.fieldPutOptions);
						AddOnce(targetFieldList, this.fieldOptionsRatio);
					}

					if(volumeChanged)
					{
						this.fieldVolume.IntegerValue = Sum(new[] { this.fieldOptions, this.fieldFutures });
						AddOnce(targetFieldList, this.fieldVolume);
					}
				}
			}

			/// <summary>
			/// The provider's pending recap for the target instrument is removed only once both
			/// push and pull have completed.
			/// </summary>
			private void UpdateRecapReceived()
			{
				if (this.HasCurrentData)
				{
					this.FieldServer.PendingRecaps.Remove(this.fieldProvider, this.Instrument);
				}
			}

			protected override void OnRecapReceived()
			{
				pushRecapReceived = true;
				UpdateRecapReceived();

				base.OnRecapReceived();
			}

			/// <summary>
			/// Pulled values are stamped EndOfDay quality and Pull mode, unlike the live
			/// generation-0 values.
			/// </summary>
			FieldCache.FieldCacheChange GetChange(Field field, object value)
			{
				return new FieldCache.FieldCacheChange(field.Instrument, field.MetaData.Id, value, Field.DataQuality.EndOfDay, Field.DataMode.Pull);
			}

			void request_SucceededCallback(XmlInterfaceRequestBase<object> request)
			{
				// Nothing happens when FieldServer is null: no cache write, and the pull flag
				// stays unset.
				if (FieldServer != null)
				{
					OctopusVolumeInfoParameters parameters = (OctopusVolumeInfoParameters)request[parametersId];

					if (parameters.Records != null)
					{
						List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

						// At most five records are used; record c goes to generation c + 1, for
						// example record 0 writes call options to "106310" and record 4 to
						// "106350".
						for (int c = 0; c < 5 && c < parameters.Records.Length; c++)
						{
							var record = parameters.Records[c];
							var fieldCallOptions = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdCallOptions, c + 1)];
							var fieldPutOptions = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdPutOptions, c + 1)];
							var fieldOptionsRatio = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdOptionsRatio, c + 1)];
							var fieldOptions = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdOptions, c + 1)];
							var fieldFutures = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdFutures, c + 1)];
							var fieldVolume = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdVolume, c + 1)];
							var fieldDate = FieldServer.FieldCache[Instrument, OctopusFieldProvider.GetVolumeInfoFieldId(viFieldIdDate, c + 1)];

							long callOptions = 0, putOptions = 0, futures = 0;

							// Usual subtracts block trades from totals per record, for example
							// total calls 900 minus block calls 100 gives 800.
							switch (Type)
							{
								case VolumeInfoType.Total:
									callOptions = record.TotalCallOptions;
									putOptions = record.TotalPutOptions;
									futures = record.TotalFutures;
									break;
								case VolumeInfoType.BlockTrades:
									callOptions = record.BlockTradesCallOptions;
									putOptions = record.BlockTradesPutOptions;
									futures = record.BlockTradesFutures;
									break;
								case VolumeInfoType.Usual:
									callOptions = record.TotalCallOptions - record.BlockTradesCallOptions;
									putOptions = record.TotalPutOptions - record.BlockTradesPutOptions;
									futures = record.TotalFutures - record.BlockTradesFutures;
									break;
							}

							changes.Add(GetChange(fieldCallOptions, callOptions));
							changes.Add(GetChange(fieldPutOptions, putOptions));
							// Here the ratio is NaN whenever either count is zero, for example 0
							// calls and 50 puts give NaN.
							changes.Add(GetChange(fieldOptionsRatio, (callOptions == 0 || putOptions == 0) ? double.NaN : (double)callOptions/putOptions));
							changes.Add(GetChange(fieldOptions, callOptions + putOptions));
							changes.Add(GetChange(fieldFutures, futures));
							changes.Add(GetChange(fieldVolume, callOptions + putOptions + futures));
							changes.Add(GetChange(fieldDate, record.Date));
						}

						FieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
					}
					else
					{
						AppUtils.Logger.Error("parameters.Records ist null in request_SucceededCallback");
					}

					// Set even when records are null, so the pending recap is not held by a pull
					// that has already answered.
					pullRecapReceived = true;
					UpdateRecapReceived();
				}
			}

			void request_FailedCallback(XmlInterfaceRequestBase<object> request, Exception ex)
			{
				AppUtils.Logger.Error(string.Format("Pulldaten-Anfrage fehlgeschlagen. Exception: {0}", ex));

				if (FieldServer != null)
				{
					// A failed pull still counts as received, so the push recap alone can then
					// clear the pending recap.
					pullRecapReceived = true;
					UpdateRecapReceived();
				}
			}
		}

		const string traceClassId = "OctopusFieldProvider";
		public const string ProviderId = "OctopusFieldProvider";

		/// <summary>
		/// The seven base ids are consecutive and generations step by 10, so the ranges do not
		/// overlap: generation 5 of the date field is 106356.
		/// </summary>
		const int viFieldIdCallOptions = 106300;
		const int viFieldIdPutOptions = 106301;
		const int viFieldIdOptionsRatio = 106302;
		const int viFieldIdOptions = 106303;
		const int viFieldIdFutures = 106304;
		const int viFieldIdVolume = 106305;
		const int viFieldIdDate = 106306;

		const int viGenerationOffset = 10;
		/// <summary>
		/// Six generations: 0 holds live values and 1 to 5 hold the pulled history records.
		/// </summary>
		const int viGenerationCount = 6;


		WebRequestServer webRequestServer;
		DataContext context;
		/// <summary>
		/// Keyed by target instrument; each instrument has at most one request.
		/// </summary>
		Dictionary<string, VolumeInfoRequest> viRequests = new Dictionary<string, VolumeInfoRequest>();

		public OctopusFieldProvider(DataContext context, FieldServer fieldServer, WebRequestServer webRequestServer)
			: base(fieldServer)
		{
			if (webRequestServer == null)
				throw new ArgumentNullException("webRequestServer");

			this.context = context;
			this.webRequestServer = webRequestServer;
		}

		public override string Id
		{
			get { return ProviderId; }
		}

		/// <summary>
		/// Example: base 106300 with generation 2 gives "106320".
		/// </summary>
		static string GetVolumeInfoFieldId(int baseFieldId, int generation)
		{
			return ((baseFieldId + (generation * viGenerationOffset))).ToString();
		}

		/// <summary>
		/// Without a translation table, the raw keys ending in "_Title" and "_Desc" are used as
		/// name and description.
		/// </summary>
		static void GetTranslations(string key, out string name, out string description)
		{
			name = key + "_Title";
			description = key + "_Desc";

			Translations translations = AppUtils.Translations;

			if (translations != null)
			{
				name = translations[name];
				description = translations[description];
			}
		}

		static void AddGenerations(List<FieldMetaData> metadata, int id, string key, FieldDataType dataType)
		{
			string name, description;
			GetTranslations(key, out name, out description);

			for (int c = 0; c < viGenerationCount; c++)
			{
				var fieldId = GetVolumeInfoFieldId(id, c);
				var title = name;
				var desc = description;


				// Generation 0 keeps the plain title; later ones get a suffix, for example " (2)"
				// for generation 2.
				if (c > 0)
				{
					var i = " (" + c.ToString() + ")";
					title += i;
					desc += i;
				}

				metadata.Add(new FieldMetaData(fieldId, ProviderId, title, string.Empty, desc, dataType, true, false));
			}
		}

		/// <summary>
		/// Registers 7 × 6 = 42 field ids under this provider.
		/// </summary>
		protected override void InitializeMetaData()
		{
			var metadata = new List<FieldMetaData>();

			AddGenerations(metadata, viFieldIdCallOptions, "FS.OFP.VIOC", FieldDataType.Int);
			AddGenerations(metadata, viFieldIdPutOptions, "FS.OFP.VIOP", FieldDataType.Int);
			AddGenerations(metadata, viFieldIdOptionsRatio, "FS.OFP.VIOR", FieldDataType.Double);
			AddGenerations(metadata, viFieldIdOptions, "FS.OFP.VIO", FieldDataType.Int);
			AddGenerations(metadata, viFieldIdFutures, "FS.OFP.VIF", FieldDataType.Int);
			AddGenerations(metadata, viFieldIdVolume, "FS.OFP.VIV", FieldDataType.Int);
			AddGenerations(metadata, viFieldIdDate, "FS.OFP.VID", FieldDataType.Date);

			FieldServer.FieldCache.MetaData.Add(metadata);
		}

		/// <summary>
		/// Only instruments with an active request can be dependent, so every field asks about the
		/// whole request.
		/// </summary>
		protected internal override bool IsMsApiDependent(string instrument, string fieldId)
		{
			VolumeInfoRequest request;
			return viRequests.TryGetValue(instrument, out request)
				&& FieldServer.IsMsApiDependent(request);
		}

		/// <summary>
		/// False for instruments that cannot be parsed or have no request, even if cache values
		/// exist.
		/// </summary>
		protected override bool HasCurrentData(string instrument)
		{
			string exchange;
			VolumeInfoGroup group;
			VolumeInfoType type;
			VolumeInfoRequest request;
			return
				OctopusUtils.TryParseOctopusVolumeInfo(instrument, out exchange, out group, out type)
				&& viRequests.TryGetValue(instrument, out request)
				&& request.HasCurrentData;
		}

		protected override void OnInstrumentAdded(InstrumentRequest request)
		{
			VolumeInfoRequest viRequest;

			// Adding an instrument again while its request exists does nothing, so no second
			// subscription or pull is made.
			if (!viRequests.TryGetValue(request.Instrument, out viRequest))
			{
				if (VolumeInfoRequest.TryCreate(context, this, request.Instrument, out viRequest))
				{
					viRequests.Add(viRequest.Instrument, viRequest);

					viRequest.RequestData();
				}
				else
				{
					AppUtils.Logger.Error("VolumeInforRequest konnte nicht erstellt werden für '" + request.Instrument + "' in OnInstrumentAdded.");
					// The pending recap is removed so subscribers do not wait on an instrument
					// that will never get data.
					RemovePendingRecap(request.Instrument);
				}
			}
		}

		protected override void OnInstrumentRemoved(InstrumentRequest request)
		{
			VolumeInfoRequest viRequest;

			if (viRequests.TryGetValue(request.Instrument, out viRequest))
			{
				viRequest.Dispose();
				viRequests.Remove(viRequest.Instrument);
			}

			// The cache and pending recap are cleared even when no request existed for the
			// instrument.
			RemoveFromCache(request.Instrument);
			RemovePendingRecap(request.Instrument);
		}

		/// <summary>
		/// Parsing is checked first, so unparsable instruments are unavailable without consulting
		/// the base class.
		/// </summary>
		protected override InstrumentAvailability IsAvailable(string instrument, bool update)
		{
			string exchange;
			VolumeInfoGroup group;
			VolumeInfoType type;

			if (!OctopusUtils.TryParseOctopusVolumeInfo(instrument, out exchange, out group, out type))
				return InstrumentAvailability.Unavailable;

			return base.IsAvailable(instrument, update);
		}
	}
}
