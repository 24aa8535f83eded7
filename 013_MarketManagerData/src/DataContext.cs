/*
 * Gives one owner a view of the shared DataCore: it tracks a connection status, announces each
 * change through ConnectionStatusChanged, and keeps its registered FieldsConsumer objects so it
 * can suspend, disconnect and reconnect them as a group. An explicit Disconnect sets a flag that
 * blocks later moves to Connecting, whether they come from the internal reconnect path or from a
 * status broadcast, until Reconnect clears it. When the owner raises AfterDispose, the context
 * requires every consumer to be gone, then drops its listeners and its owner link. The remaining
 * public methods pass lookups straight to the DataCore's FieldServer and permission data.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Fields;

namespace MarketManager.Data
{
	public class DataContext
	{
		public event EventHandler<ConnectionStatusChangedEventArgs> ConnectionStatusChanged;
		/// <summary>
		/// The event runs on the calling thread; the CurrentConnectionStatus setter calls this only
		/// after storing a new value.
		/// </summary>
		internal void OnConnectionStatusChanged(ConnectionStatus currentStatus)
		{
			if (ConnectionStatusChanged != null)
			{
				ConnectionStatusChanged(this, new ConnectionStatusChangedEventArgs(currentStatus));
			}
		}

		private IDataContextOwner owner;
		public IDataContextOwner Owner { get { return owner; } }

		private readonly DataCore dataCore;
		public DataCore DataCore
		{
			get { return dataCore; }
		}

		private ConnectionStatus currentConnectionStatus;
		public ConnectionStatus CurrentConnectionStatus
		{
			get
			{
				return currentConnectionStatus;
			}
			// Assigning the current value does nothing and raises no event. While an explicit
			// Disconnect is in force, a move to Connecting is dropped. Example: after Disconnect()
			// the status is Disconnected, the manager broadcasts Connecting, the value stays
			// Disconnected and no event fires.
			internal set
			{
				if (currentConnectionStatus != value)
				{
					if (value == ConnectionStatus.Connecting && isExplicitDisconnected)
						return;
					currentConnectionStatus = value;
					OnConnectionStatusChanged(currentConnectionStatus);
				}
			}
		}

		private bool isExplicitDisconnected = false;

		/// <summary>
		/// A consumer leaves this list through ReleaseFieldsConsumer or when it raises Disposing;
		/// the list must be empty by the time the owner raises AfterDispose.
		/// </summary>
		ICollection<FieldsConsumer> fieldsConsumers = new List<FieldsConsumer>();

		/// <summary>
		/// Directly called by <see cref="DataContextManager" /> (<see cref="DataContextManager.GetContext(IDataContextOwner)" />) and <see cref="DataCore" />.
		/// </summary>
		internal DataContext(IDataContextOwner owner, DataCore dataCore)
		{
			this.owner = owner;
			// This handler stays attached until Owner_AfterDispose detaches it; DataContextManager
			// dropping the context from its map does not unhook it.
			this.owner.AfterDispose += Owner_AfterDispose;
			this.dataCore = dataCore;
		}

		void Owner_AfterDispose(object sender, EventArgs e)
		{
			// The check comes before any clearing, so when it throws, the listeners and the owner
			// link stay as they were.
			if (fieldsConsumers.Any())
			{
				// LeftObjects wraps the live consumer list rather than a copy, so later removals
				// from the list show through it.
				throw new NotCleanlyDisposedException(fieldsConsumers.Cast<IDisposable>());
			}
			// Dropping every listener keeps later status changes from reaching code of the
			// disposed owner.
			ConnectionStatusChanged = null;
			owner.AfterDispose -= Owner_AfterDispose;
			owner = null;
		}

		/// <summary>
		/// A consumer that disposes itself leaves the list here, so it no longer trips the check in
		/// Owner_AfterDispose.
		/// </summary>
		void FieldsConsumer_Disposing(object sender, EventArgs e)
		{
			FieldsConsumer fieldsConsumer = sender as FieldsConsumer;
			fieldsConsumer.Disposing -= FieldsConsumer_Disposing;
			fieldsConsumers.Remove(fieldsConsumer);
		}

		internal void SubscribeFieldsConsumer(FieldsConsumer fieldsConsumer)
		{
			// Each consumer may be registered once; a second subscribe throws rather than adding a
			// duplicate entry and handler.
			if (fieldsConsumers.Contains(fieldsConsumer))
			{
				throw new ArgumentException("FieldsConsumer already subscribed.", "fieldsConsumer");
			}
			fieldsConsumers.Add(fieldsConsumer);
			fieldsConsumer.Disposing += FieldsConsumer_Disposing;
		}

		internal void ReleaseFieldsConsumer(FieldsConsumer fieldsConsumer)
		{
			if (!fieldsConsumers.Contains(fieldsConsumer))
			{
				throw new ArgumentException("FieldsConsumer not subscribed.", "fieldsConsumer");
			}
			// Only the list entry is removed; the Disposing handler stays hooked, and a later
			// Disposing then finds nothing to remove.
			fieldsConsumers.Remove(fieldsConsumer);
		}

		public void Disconnect()
		{
			// The flag is set before the internal call, so it already blocks Connecting when
			// listeners react to the Disconnected event. It is set even when the session is not
			// Accepted, so a later Accepted broadcast will not move this context to Connecting.
			isExplicitDisconnected = true;
			DisconnectInternal();
		}
		internal void DisconnectInternal()
		{
			if (DataCore.SessionStatus == DataCore.LoginSessionStatus.Accepted)
			{
				// Field change events are held back on each still connected consumer before the
				// status event fires. The same filter is evaluated again in the second loop.
				foreach (FieldsConsumer fieldsConsumer in fieldsConsumers.Where(p => !p.IsDisconnected))
				{
					fieldsConsumer.SuspendFieldChangeEvents();
				}
				CurrentConnectionStatus = ConnectionStatus.Disconnected;
				foreach (FieldsConsumer fieldsConsumer in fieldsConsumers.Where(p => !p.IsDisconnected))
				{
					fieldsConsumer.Disconnect();
					// Resuming after Disconnect means field change events are allowed again only
					// once that consumer has disconnected.
					fieldsConsumer.ResumeFieldChangeEvents();
				}
			}
		}

		public void Reconnect()
		{
			isExplicitDisconnected = false;
			ReconnectInternal();
		}
		internal void ReconnectInternal()
		{
			// Called internally, this does nothing after an explicit Disconnect; only Reconnect
			// clears the flag first. The status is set to Connecting before consumers reconnect,
			// and nothing here moves it further.
			if ((!isExplicitDisconnected) && DataCore.SessionStatus == DataCore.LoginSessionStatus.Accepted)
			{
				CurrentConnectionStatus = ConnectionStatus.Connecting;
				foreach (FieldsConsumer fieldsConsumer in fieldsConsumers.Where(p => p.IsDisconnected))
					fieldsConsumer.ReConnect();
			}
		}

		/// <summary>
		/// Connected and Opened have the value 0, like Connecting, so all three compare equal.
		/// OFFICE takes the value after Opened, which is 1, the same as Disconnected.
		/// </summary>
		public enum ConnectionStatus
		{
			Connecting,
			Disconnected,
			// The names the matrix windows (023) wait for a (re)opened connection by.
			Connected = Connecting,
			Opened = Connecting,
			// The info screen (022) asks for it; nothing sets it.
			OFFICE,
		}
		public class ConnectionStatusChangedEventArgs : EventArgs
		{
			public ConnectionStatus Status { get; private set; }
			public ConnectionStatusChangedEventArgs(ConnectionStatus status)
			{
				this.Status = status;
			}
		}

		/// <summary>
		/// This and the lookups below forward their arguments unchanged to the DataCore's
		/// FieldServer or its caches and return the result.
		/// </summary>
		public string GetPrimaryInstrument(string instrument, FieldServer.PrimaryInstrumentReceivedDelegate callback, out bool isSync)
		{
			return dataCore.FieldServer.GetPrimaryInstrument(instrument, callback, out isSync);
		}
		public string GetCrossRateInstrument(string currency1, string currency2)
		{
			return dataCore.FieldServer.GetCrossRateInstrument(currency1, currency2);
		}
		public string GetCrossRateInstrument(Currency currency1, Currency currency2)
		{
			return dataCore.FieldServer.GetCrossRateInstrument(currency1, currency2);
		}
		public string GetCrossRateInstrument(string currency1, string currency2, string exchange)
		{
			return dataCore.FieldServer.GetCrossRateInstrument(currency1, currency2, exchange);
		}
		public string GetCrossRateInstrument(Currency currency1, Currency currency2, CurrencyExchange exchange)
		{
			return dataCore.FieldServer.GetCrossRateInstrument(currency1, currency2, exchange);
		}

		public void GetQuotationFlagCacheInfo(string quotation, out bool isKnown, out bool isSet, params QuotationFlagCache.QuotationFlag[] flags)
		{
			dataCore.FieldServer.QuotationFlagCache.GetInfo(quotation, out isKnown, out isSet, flags);
		}
		public Common.SecType GetSecType(string instrument)
		{
			return dataCore.FieldServer.SecurityTypeCache[instrument];
		}
		public ChainUtils.ChainType GetChainType(string instrument)
		{
			return dataCore.FieldServer.ChainTypeCache[instrument];
		}
		public FieldMetaData GetFieldMetaData(string fieldId)
		{
			return dataCore.FieldServer.FieldCache.MetaData[fieldId];
		}
		public bool TryGetFieldMetaData(string fieldId, out FieldMetaData metaData)
		{
			return dataCore.FieldServer.FieldCache.MetaData.TryGetValue(fieldId, out metaData);
		}
		public bool TryGetFieldMetaData(string fieldId, out FieldMetaData metaData, bool createDynamic)
		{
			// Same as the two-argument form, but createDynamic is passed through to the metadata
			// store.
			return dataCore.FieldServer.FieldCache.MetaData.TryGetValue(fieldId, out metaData, createDynamic);
		}
		public bool IsPermissioned(DataCore.Permissions.PermissionableFunction function)
		{
			return DataCore.AdditionalPermissions.IsPermissioned(function);
		}
	}

	/// <summary>
	/// Thrown by DataContext when its owner is disposed while FieldsConsumer objects are still
	/// registered; LeftObjects holds those consumers.
	/// </summary>
	public class NotCleanlyDisposedException : Exception
	{

		public IEnumerable<IDisposable> LeftObjects { get; }

		public NotCleanlyDisposedException(IEnumerable<IDisposable> leftObjects)
		{
			LeftObjects = leftObjects;
		}
	}

}
