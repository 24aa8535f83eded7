/*
 * A single shared instance keeps one UnderlyingInfo per underlying instrument and counts the
 * consumers that asked for it. The first request for an instrument creates the info and subscribes
 * to its fields. Field updates are applied through UnderlyingInfo.Update, and once an info reports
 * all values its field subscription is dropped, but the info stays in the dictionary for its
 * consumers. The entry itself is removed only when its last consumer releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Core;

namespace MarketManager.Data.DataLinking.BlockTrades
{
	internal class UnderlyingDictionary : FieldsConsumer
	{
		private const string traceClassId = "UnderlyingDictionary";

		/// <summary>
		/// Created by the first Initialize call; before that, TryGetInfo returns false and
		/// ReleaseInfo does nothing.
		/// </summary>
		private static UnderlyingDictionary instance;

		private DataContext dataContext;

		/// <summary>
		/// Consumers works as a reference count: the entry lives while the list is non-empty, and
		/// each consumer object appears in it only once.
		/// </summary>
		private class UnderlyingInfoRequest
		{
			public readonly UnderlyingInfo Info;
			public readonly List<object> Consumers = new List<object>();

			public UnderlyingInfoRequest(UnderlyingInfo info, object consumer)
			{
				if (info == null) throw new ArgumentNullException("info");
				if (consumer == null) throw new ArgumentNullException("consumer");

				this.Info = info;
				this.Consumers.Add(consumer);
			}
		}
		/// <summary>
		/// Keyed by instrument, which is the same as the Info.Instrument of each value.
		/// </summary>
		private Dictionary<string, UnderlyingInfoRequest> dictionary = new Dictionary<string,UnderlyingInfoRequest>();

		private UnderlyingDictionary(DataContext dataContext)
			: base(dataContext, false)
		{
			this.dataContext = dataContext;
		}

		public static void Initialize(DataContext dataContext)
		{
			// Later calls keep the first instance, and the DataContext passed to them is ignored.
			if (instance == null)
			{
				instance = new UnderlyingDictionary(dataContext);
				AppUtils.Logger.Info("Instanz erstellt");
			}
		}
		/// <summary>
		/// The returned info can still be incomplete; callers get later values through its Changed
		/// event. Each successful call must be matched by a ReleaseInfo call with the same
		/// consumer.
		/// </summary>
		public static bool TryGetInfo(string instrument, object consumer, out UnderlyingInfo underlyingInfo)
		{
			underlyingInfo = null;
			if (instance != null)
			{
				underlyingInfo = instance.GetInfoInternal(instrument, consumer);
			}
			else
			{
				AppUtils.Logger.Warn("Keine Instanz vorhanden in Aufruf von TryGetInfo");
			}
			return (underlyingInfo != null);
		}
		public static void ReleaseInfo(string instrument, object consumer)
		{
			if (instance != null)
			{
				instance.ReleaseInfoInternal(instrument, consumer);
			}
		}

		private void RequestData(UnderlyingInfo info)
		{
			this.Add(info.Instrument, UnderlyingInfo.FieldIds);
		}

		/// <summary>
		/// Only instruments in the dictionary are updated, using the security type the DataContext
		/// reports for them. Those whose info is now complete are unsubscribed between
		/// SuspendAddRemove and ResumeAddRemove, and the finally block resumes even if a removal
		/// throws.
		/// </summary>
		private void UpdateInfos(Dictionary<string, FieldList> fields)
		{
			List<string> updatedInstruments = new List<string>();

			foreach (KeyValuePair<string, FieldList> pair in fields)
			{
				string instrument = pair.Key;
				UnderlyingInfoRequest request;
				if (dictionary.TryGetValue(instrument, out request))
				{
					if (request.Info.Update(dataContext.GetSecType(instrument), pair.Value))
						updatedInstruments.Add(instrument);
				}
			}

			SuspendAddRemove();
			try
			{
				foreach (string instrument in updatedInstruments)
				{
					Remove(instrument);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Error(string.Format("Fehler beim Release bekannter Instrumente. Exception: {0}", ex));
			}
			finally
			{
				ResumeAddRemove();
			}
		}
		protected override void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
		{
			UpdateInfos(e.Fields);
		}

		private UnderlyingInfo GetInfoInternal(string instrument, object consumer)
		{
			UnderlyingInfoRequest request;
			// The first request creates the info and starts its field subscription. Later requests
			// reuse it, even if it is already complete and no longer subscribed.
			if (!dictionary.TryGetValue(instrument, out request))
			{
				request = new UnderlyingInfoRequest(new UnderlyingInfo(instrument), consumer);
				dictionary.Add(request.Info.Instrument, request);
				RequestData(request.Info);
			}
			else
			{
				// A consumer that asks twice is counted once, so a single release removes it.
				if (request.Consumers.Contains(consumer))
				{
					AppUtils.Logger.Warn("Bereits bekannter Consumer in GetInfoInternal.");
				}
				else
				{
					request.Consumers.Add(consumer);
				}
			}
			return request.Info;
		}
		private void ReleaseInfoInternal(string instrument, object consumer)
		{
			UnderlyingInfoRequest request;
			if (dictionary.TryGetValue(instrument, out request))
			{
				if (request.Consumers.Remove(consumer))
				{
					// When the last consumer leaves, the field subscription and the dictionary
					// entry both go; a later request starts with a new, empty info.
					if (request.Consumers.Count == 0)
					{
						Remove(instrument);
						dictionary.Remove(instrument);
					}
				}
				else
				{
					AppUtils.Logger.Warn("Unbekannter Consumer in ReleaseInfoInternal");
				}
			}
			else
			{
				AppUtils.Logger.Warn("Unbekanntes Instrument in ReleaseInfoInternal");
			}
		}
	}
}
