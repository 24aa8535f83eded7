/*
 * Bridges DDE clients to the field server. The inner gateway reports advise starts and stops, and
 * this class reference-counts them per field: it subscribes to the field and requests it from the
 * field server on the first advise, and releases both on the last. Each field change is then
 * posted back to the inner gateway under the field id, the DDE acronym or both, depending on how
 * clients asked for it. Instruments are uppercased for lookup, with a table that maps each
 * uppercase form back to the spelling clients first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MarketManager.Data.Fields;
using MarketManager.Core;

namespace MarketManager.Data.DataExchange.Dde
{
	public class DdeGateway : IDisposable
	{
		/// <summary>
		/// Counts the active advises on one field, split by whether the client named the item by
		/// field id or by DDE acronym, so changes are posted under each name still in use.
		/// </summary>
		private class FieldInfo
		{
			private int fieldIdCount;
			private int ddeAcronymCount;
	
			public int FieldIdCount
			{
				get { return fieldIdCount; }

				set { fieldIdCount = value; }
			}

			public int DdeAcronymCount
			{
				get { return ddeAcronymCount; }

				set { ddeAcronymCount = value; }
			}

			public int Count
			{
				get { return fieldIdCount + ddeAcronymCount; }
			}

			public void IncrementFieldIdCount()
			{
				fieldIdCount++;
			}

			public void DecrementFieldIdCount()
			{
				fieldIdCount--;
			}

			public void IncrementDdeAcronymCount()
			{
				ddeAcronymCount++;
			}

			public void DecrementDdeAcronymCount()
			{
				ddeAcronymCount--;
			}
		}

		private FieldServer fieldServer;
		private string serviceName;
		private MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway ddeGateway;
		/// <summary>
		/// One entry per advised field; an entry exists only while its Count is above zero.
		/// </summary>
		private Dictionary<Field, FieldInfo> fieldInfos = new Dictionary<Field,FieldInfo>();
		private object fieldInfosLock = new Object();
		/// <summary>
		/// Maps an uppercased instrument to the first original spelling that produced it.
		/// </summary>
		private Dictionary<string, string> correctedInstruments = new Dictionary<string, string>();

		internal DdeGateway(FieldServer fieldServer, string serviceName, ISynchronizeInvoke synchronizeInvoke)
		{
			if(fieldServer == null)
			{
				throw new ArgumentNullException("fieldServer");
			}

			// The inner gateway registers itself under a fixed service name in its constructor,
			// before the handlers below are attached.
			ddeGateway = new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway("ARENA", synchronizeInvoke);
			this.fieldServer = fieldServer;
			this.serviceName = serviceName;

			ddeGateway.OnDdeAdviseStart += new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeAdviseHandler(ddeGateway_OnDdeAdviseStart);
			ddeGateway.OnDdeAdviseStop += new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeAdviseHandler(ddeGateway_OnDdeAdviseStop);
			ddeGateway.OnDdeRequest += new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeRequestHandler(ddeGateway_OnDdeRequest);
			ddeGateway.OnDdeError += new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeErrorHandler(ddeGateway_OnDdeError);
			ddeGateway.OnLogMsg += new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnLogMsgHandler(ddeGateway_OnLogMsg);
		}

		#region Properties

		public string ServiceName
		{
			get { return serviceName; }
		}

		#endregion

		/// <summary>
		/// Failures are only logged, so a gateway that cannot start leaves the rest of the
		/// application running.
		/// </summary>
		internal void Start()
		{
			try
			{
				if(ddeGateway.Start())
				{
					AppUtils.Logger.Info("DdeGateway: DDE-Gateway erfolgreich gestartet.");
				}
				else
				{
					AppUtils.Logger.Info("DdeGateway: DDE-Gateway wurde nicht gestartet.");
				}
			}
			catch(Exception ex)
			{
				AppUtils.Logger.Info("DdeGateway: Fehler beim Starten des DDE-Gateways: '" + ex.Message + "'.");
			}
		}

		internal void Stop()
		{
			try
			{
				ddeGateway.Stop();
			}
			catch(Exception ex)
			{
				AppUtils.Logger.Info("DdeGateway: Fehler beim Anhalten des DDE-Gateways: '" + ex.Message + "'.");
			}
		}

		/// <summary>
		/// Names starting with $ pass unchanged; others are uppercased. If uppercasing changes the
		/// name, the first spelling is remembered: "abc" maps ABC to "abc", and a later "Abc" still
		/// gets ABC but only logs the clash.
		/// </summary>
		private string GetCorrectedInstrument(string instrument)
		{
			if(!instrument.StartsWith("$"))
			{
				string correctedInstrument = instrument.ToUpper();

				if(correctedInstrument != instrument)
				{
					string tempInstrument;

					if(correctedInstruments.TryGetValue(correctedInstrument, out tempInstrument))
					{
						if(instrument != tempInstrument)
						{
							AppUtils.Logger.Info("DdeGateway: '" + instrument + "' kann nicht als '" + correctedInstrument + "' verarbeitet werden, da bereits '" + tempInstrument + "' verarbeitet wird.");
						}
					}
					else
					{
						correctedInstruments.Add(correctedInstrument, instrument);
						AppUtils.Logger.Info("DdeGateway: '" + instrument + "' wird verarbeitet als '" + correctedInstrument + "'.");
					}
				}

				return correctedInstrument;
			}

			return instrument;
		}

		/// <summary>
		/// Removes the alias only when it still belongs to this original spelling, so releasing
		/// "Abc" leaves the ABC-to-"abc" entry in place.
		/// </summary>
		private void ReleaseCorrectedInstrument(string originalInstrument, string correctedInstrument)
		{
			if(originalInstrument != correctedInstrument)
			{
				string tempInstrument;

				if(correctedInstruments.TryGetValue(correctedInstrument, out tempInstrument))
				{
					if(originalInstrument == tempInstrument)
					{
						correctedInstruments.Remove(correctedInstrument);
						AppUtils.Logger.Info("DdeGateway: '" + correctedInstrument + "' für '" + originalInstrument + "' wird entfernt.");
					}
					else
					{
						AppUtils.Logger.Info("DdeGateway: '" + correctedInstrument + "' für '" + originalInstrument + "' kann nicht entfernt werden, da momentan '" + tempInstrument + "' verarbeitet wird.");
					}
				}
				else
				{
					AppUtils.Logger.Info("DdeGateway: '" + correctedInstrument + "' für '" + originalInstrument + "' kann nicht entfernt werden, da momentan kein Alias bekannt ist.");
				}
			}
		}

		/// <summary>
		/// Inverse of GetCorrectedInstrument, used when posting, so clients receive updates under
		/// the spelling they advised with; unknown names come back unchanged.
		/// </summary>
		private string GetOriginalInstrument(string instrument)
		{
			if(!instrument.StartsWith("$"))
			{
				string tempInstrument;

				if(correctedInstruments.TryGetValue(instrument, out tempInstrument))
				{
					return tempInstrument;
				}
			}

			return instrument;
		}

		/// <summary>
		/// Looks the item up first as a field id and then through GetMetaData with true; a hit only
		/// in the second lookup marks it as a DDE acronym. Returns null when neither matches, which
		/// makes the advise handlers ignore the item.
		/// </summary>
		private Field GetField(string instrument, string fieldId, out bool isDdeAcronym)
		{
			isDdeAcronym = false;

			FieldCache fieldCache = fieldServer.FieldCache;
			FieldMetaDataDict fieldMetaDataDict = fieldCache.MetaData;

			FieldMetaData fieldMetaData = fieldMetaDataDict[fieldId];

			if(fieldMetaData == null)
			{
				fieldMetaData = fieldMetaDataDict.GetMetaData(fieldId, true);

				isDdeAcronym = (fieldMetaData != null);
			}

			if(fieldMetaData != null)
            {
				return fieldCache[instrument, fieldMetaData];
			}

			return null;
		}

		/// <summary>
		/// The topic is turned into an instrument and uppercased before the field lookup, so
		/// differently cased topics share one field.
		/// </summary>
		private void ddeGateway_OnDdeAdviseStart(string ddeService, string ddeTopic, string ddeItem)
		{
			AppUtils.Logger.Info("DdeGateway: AdviseStart für Topic '" + ddeTopic + "' und Item '" + ddeItem + "'.");

			bool isDdeAcronym;
			string originalInstrument = MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.TransformOldTopicToInstrument(ddeTopic);
			string instrument = GetCorrectedInstrument(originalInstrument);
			Field field = GetField(instrument, ddeItem, out isDdeAcronym);

			if(field != null)
			{
				lock(fieldInfosLock)
				{
					FieldInfo fieldInfo;

					if(!fieldInfos.TryGetValue(field, out fieldInfo))
					{
						fieldInfo = new FieldInfo();

						fieldInfos.Add(field, fieldInfo);
					}

					if(isDdeAcronym)
					{
						fieldInfo.IncrementDdeAcronymCount();
					}
					else
					{
						fieldInfo.IncrementFieldIdCount();
					}

					// Only the first advise of either kind subscribes and requests; later ones
					// only raise the count.
					if(fieldInfo.Count == 1)
					{
						field.SubscribeAndSimulateChanged(field_Changed, true);

						fieldServer.Request(this, instrument, field.MetaData.Id, true); 
					}
				}
			}
		}

		/// <summary>
		/// Mirrors AdviseStart: the matching count is lowered, and at zero the change handler, the
		/// server request and the entry are dropped together.
		/// </summary>
		private void ddeGateway_OnDdeAdviseStop(string ddeService, string ddeTopic, string ddeItem)
		{
			AppUtils.Logger.Info("DdeGateway: AdviseStop für Topic '" + ddeTopic + "' und Item '" + ddeItem + "'.");

			bool isDdeAcronym;
			string originalInstrument = MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.TransformOldTopicToInstrument(ddeTopic);
			string instrument = GetCorrectedInstrument(originalInstrument);
			Field field = GetField(instrument, ddeItem, out isDdeAcronym);

			if(field != null)
			{
				lock(fieldInfosLock)
				{
					FieldInfo fieldInfo;

					if(fieldInfos.TryGetValue(field, out fieldInfo))
					{
						if(isDdeAcronym)
						{
							fieldInfo.DecrementDdeAcronymCount();
						}
						else
						{
							fieldInfo.DecrementFieldIdCount();
						}

						if(fieldInfo.Count == 0)
						{
							field.Changed -= field_Changed;
							fieldServer.Release(this, instrument, field.MetaData.Id);
							fieldInfos.Remove(field);
						}
					}
				}
			}
			// Runs even when the field is not found, so an alias added just above is still
			// dropped, unless another item of the instrument is still advised.
			if(!IsInstrumentAdvised(instrument))
			{
				ReleaseCorrectedInstrument(originalInstrument, instrument);
			}
		}

		/// <summary>
		/// Linear scan over the advised fields, comparing each field's instrument with the
		/// corrected name.
		/// </summary>
		private bool IsInstrumentAdvised(string instrument)
		{
			lock(fieldInfosLock)
			{
				foreach(Field advisedField in fieldInfos.Keys)
				{
					if(advisedField.Instrument == instrument)
					{
						return true;
					}
				}
			}

			return false;
		}

		private void ddeGateway_OnDdeRequest(string ddeService, string ddeTopic, string ddeItem, ref bool handled)
		{
			AppUtils.Logger.Info("DdeGateway: Request für Topic '" + ddeTopic + "' und Item '" + ddeItem + "'.");

			// Only this topic is answered here; setting handled makes the inner gateway return an
			// empty reply instead of a stored value.
			if(ddeTopic == "RefreshSnapshot.MMF")
			{
				fieldServer.RefreshSnapshotInstruments();
				handled = true;
			}
        }

		private void ddeGateway_OnDdeError(string message, int errorCode)
		{
			AppUtils.Logger.Info("DdeGateway: DDE-Fehler: " + errorCode.ToString() + ": " + message);
		}

		private void ddeGateway_OnLogMsg(string message)
		{
			AppUtils.Logger.Info("DdeGateway: DDE-Log: " + message);
		}

		/// <summary>
		/// Runs for every change of a subscribed field; fields no longer in fieldInfos are ignored,
		/// which covers a change that arrives after the last advise stop. An invalid value is
		/// posted as an empty string.
		/// </summary>
		private void field_Changed(Field field)
		{
			if(field != null)
			{
				lock(fieldInfosLock)
				{
					FieldInfo fieldInfo;

					if(fieldInfos.TryGetValue(field, out fieldInfo))
					{
						string valueStr = field.HasValidValue ? field.ToString(true) : "";
						string instrument = GetOriginalInstrument(field.Instrument);

						// Posts once per naming in use: a field advised both by id and by acronym
						// sends two updates.
						if(fieldInfo.FieldIdCount > 0)
						{
							ddeGateway.DdePost(serviceName, GetOriginalInstrument(instrument), field.MetaData.Id, valueStr);
						}

						if(fieldInfo.DdeAcronymCount > 0)
						{
							ddeGateway.DdePost(serviceName, GetOriginalInstrument(instrument), field.MetaData.DdeAcronym, valueStr);
						}
					}
				}
			}
		}

        /// <summary>
        /// Stops the server first, then releases every field still advised regardless of its
        /// counts, and finally detaches the handlers; the alias table is left as it is.
        /// </summary>
        public void Dispose()
        {
			Stop();

			lock(fieldInfosLock)
			{
				foreach(Field field in fieldInfos.Keys)
				{
					field.Changed -= field_Changed;
					fieldServer.Release(this, field.Instrument, field.MetaData.Id);
				}

				fieldInfos.Clear();
			}

			if(ddeGateway != null)
			{
				// Removing a newly created delegate works because delegates compare by target and
				// method, so these lines undo the subscriptions made in the constructor.
				ddeGateway.OnDdeAdviseStart -= new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeAdviseHandler(ddeGateway_OnDdeAdviseStart);
				ddeGateway.OnDdeAdviseStop -= new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeAdviseHandler(ddeGateway_OnDdeAdviseStop);
				ddeGateway.OnDdeRequest -= new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeRequestHandler(ddeGateway_OnDdeRequest);
				ddeGateway.OnDdeError -= new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnDdeErrorHandler(ddeGateway_OnDdeError);
				ddeGateway.OnLogMsg -= new MarketManager.Data.DataExchange.Dde.Galsato.DdeGateway.OnLogMsgHandler(ddeGateway_OnLogMsg);
				ddeGateway = null;
			}
        }
	}
}
