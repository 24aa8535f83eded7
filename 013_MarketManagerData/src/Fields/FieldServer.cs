/*
 * Routes field subscriptions for market instruments to one of many field providers and relays
 * provider and cache notifications back to subscribers. The constructor builds the shared caches,
 * registers a fixed set of providers keyed by their Id (some only when a permission or setting is
 * on) and hooks their availability events. Request, Release and IsSnapshotField all go through
 * GetFieldProvider, which picks a provider from the instrument's form first and from the field
 * metadata's provider id second. Notifications from provider threads are posted to the interface
 * thread when a UiThreadHelper exists. PrimaryInstrumentHelper objects request one field per
 * instrument and call back once a recap, an unavailability or a provider outage arrives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;
using MSASubscriber = GALSATO.MarketServer.MSASubscriber;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Data;
using MarketManager.Data.Xml.Schemes;
using static MarketManager.Data.Fields.FieldCache;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataContext;
using MarketManager.Data.Web;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// Central dispatcher owned by a DataCore. It keeps the provider table, the list of providers
	/// currently reported unavailable and the list of instruments already requested once.
	/// </summary>
	public class FieldServer : ServerBase, IDisposable
	{
		#region Members

		#region Events Declarations

		/// <summary>
		/// Carries the instrument and field id a provider could not serve, plus the reason.
		/// PrimaryInstrumentHelper matches on Instrument only.
		/// </summary>
		public class InstrumentUnavailableEventArgs : EventArgs
		{
			private readonly string	instrument;
			private readonly string	fieldId;
			private readonly UnavailabilityReason reason;

			public InstrumentUnavailableEventArgs(string instrument, string fieldId, UnavailabilityReason reason)
			{
				this.instrument	= instrument;
				this.fieldId	= fieldId;
				this.reason		= reason;
			}

			public string Instrument
			{
				get
				{
					return instrument;
				}
			}

			public string FieldId
			{
				get
				{
					return fieldId;
				}
			}

			public UnavailabilityReason Reason
			{
				get
				{
					return reason;
				}
			}
		}

		/// <summary>
		/// Raised when an alias is added. OldInstrument is the alias and NewInstrument the name it
		/// maps to, as built in instrumentAliases_AliasAdded.
		/// </summary>
		public class NameChangedEventArgs : EventArgs
		{
			private readonly string oldInstrument;
			private readonly string newInstrument;

			public NameChangedEventArgs(string oldInstrument, string newInstrument)
			{
				this.oldInstrument	= oldInstrument;
				this.newInstrument	= newInstrument;
			}

			public string OldInstrument
			{
				get
				{
					return oldInstrument;
				}
			}

			public string NewInstrument
			{
				get
				{
					return newInstrument;
				}
			}
		}

		/// <summary>
		/// Passes the server itself so handlers can ask, through GetUnavailableFields, which of
		/// their own fields are still served by providers that are down.
		/// </summary>
		public class ProviderAvailableEventArgs : EventArgs
		{
			private FieldServer fieldServer;

			public ProviderAvailableEventArgs(FieldServer fieldServer)
			{
				#region Sanity Checks

				if (fieldServer == null)
				{
					throw new ArgumentNullException("fieldServer");
				}

				#endregion Sanity Checks

				this.fieldServer = fieldServer;
			}

			/// <summary>
			/// Delegates to the server's private GetUnavailableFields. The result holds only fields
			/// whose resolved provider is in the unavailable list.
			/// </summary>
			public Dictionary<string, FieldList> GetUnavailableFields(Dictionary<string, FieldList> fields)
			{
				return fieldServer.GetUnavailableFields(fields);
			}
		}

		/// <summary>
		/// Adds the consumer the outage concerns. A null consumer means the outage is announced to
		/// every listener.
		/// </summary>
		public class ProviderUnavailableEventArgs : ProviderAvailableEventArgs
		{
			private object consumer; // Null-konform

			public ProviderUnavailableEventArgs(FieldServer fieldServer, object consumer)
				: base(fieldServer)
			{
				this.consumer = consumer;
			}
			
			public object Consumer
			{
				get
				{
					return consumer;
				}
			}

			/// <summary>
			/// Returns true for a broadcast (stored consumer null) or when the given object is the
			/// stored consumer by reference. Example: an event built with consumer null applies to
			/// every helper, while one built for helper H applies to H only.
			/// </summary>
			public bool AppliesTo(object consumer)
			{
				return ((this.consumer == null) || (consumer == this.consumer));
			}
		}

		/// <summary>
		/// Names the consumer whose pending recaps are complete. The constructor rejects null.
		/// </summary>
		public class RecapsReceivedEventArgs : EventArgs
		{
			private object consumer;

			public RecapsReceivedEventArgs(object consumer)
			{
				#region Sanity Checks

				if (consumer == null)
				{
					throw new ArgumentNullException("consumer");
				}

				#endregion Sanity Checks

				this.consumer = consumer;
			}

			public object Consumer
			{
				get
				{
					return consumer;
				}
			}
		}

		#endregion Events

		/// <summary>
		/// Callback, der nach Ermittlung des PrimaryInstrument aufgerufen wird.
		/// </summary>
		/// <param name="requestedInstrument">Der angefragte Schlüssel.</param>
		/// <param name="primaryInstrument">Der PrimaryInstrument an dem Schlüssel. Falscher Status (Unavailable) führt ebenfalls zu diesem Callback.</param>
		public delegate void PrimaryInstrumentReceivedDelegate(string requestedInstrument, string primaryInstrument);

        /// <summary>
        /// Parameterless and single-argument delegates handed to UiThreadHelper.BeginInvoke
        /// together with an argument array.
        /// </summary>
        private delegate void HasSnapshotInstrumentsChangedDelegate();
		private delegate void OnInstrumentUnavailableInternalDelegate(InstrumentUnavailableEventArgs e);
		private delegate void OnNameChangedInternalDelegate(NameChangedEventArgs e);
		private delegate void ProviderAvailableDelegate();
		private delegate void ProviderUnavailableDelegate(object consumer);

		private DataCore dataCore;
		private FieldCache fieldCache;
		private SecurityTypeCache securityTypeCache;
		private QuotationFlagCache quotationFlagCache;
		private ChainTypeCache chainTypeCache;

		private FieldProvider defaultFieldProvider;
		/// <summary>
		/// Providers that raised Unavailable and have not raised Available since. The Available and
		/// Unavailable handlers change it only under unavailableProvidersLock.
		/// </summary>
		private List<FieldProvider> unavailableProviders = new List<FieldProvider>();
		private object unavailableProvidersLock = new object();
		/// <summary>
		/// Provider table keyed by FieldProvider.Id. GetFieldProvider looks providers up by literal
		/// ids, so any change to a provider's Id must be matched there.
		/// </summary>
		private Dictionary<string, FieldProvider> fieldProviders = new Dictionary<string, FieldProvider>();
		private object releaseLock = new object(); //Damit auch das Freigeben nicht zweimal parallel läuft.

		/// <summary>
		/// Instruments for which GetPrimaryInstrument can answer synchronously. Entries are only
		/// added in this class, never removed.
		/// </summary>
		private List<string> requestedOnceInstruments = new List<string>();
		private object requestedOnceInstrumentsLockRequestRunning = new object();
		private object requestedOnceInstrumentsLockDictHandling	= new object();
		private NameAliases instrumentAliases = new NameAliases();
		/// <summary>
		/// Tracks recaps still outstanding per consumer and calls OnRecapsReceived, its
		/// AllProvidersRemoved callback, when a consumer has none left.
		/// </summary>
		private PendingRecaps pendingRecaps;

		/// <summary>
		/// Cached delegates for posting to the interface thread. The provider and snapshot
		/// delegates are created only when a UiThreadHelper exists at construction.
		/// </summary>
		private ProviderAvailableDelegate onProviderAvailableDelegate = null;
		private ProviderUnavailableDelegate onProviderUnavailableDelegate = null;
        private HasSnapshotInstrumentsChangedDelegate onHasSnapshotInstrumentsChanged = null;
		private OnInstrumentUnavailableInternalDelegate onInstrumentUnavailableInternalDelegate = null;
        private OnNameChangedInternalDelegate onNameChangedInternalDelegate = null;

		private const string delayedPrefix = "/D";
		private const string endOfDayPrefix = "/E";
		private const string emptyDateString = "00.00.0000";

		private SecTypeInfoDict securityTypeInfos;
		private MarketDepthDict marketDepth;

        private bool hasSnapshotInstruments = false;

		/// <summary>
		/// Open helpers. Each helper adds itself here in its constructor and removes itself in
		/// Dispose, which is how ReleasePrimaryInstrumentHelper finds helpers that nothing else
		/// references.
		/// </summary>
		private List<PrimaryInstrumentHelper> primaryInstrumentHelpers = new List<PrimaryInstrumentHelper>();

		#endregion Members

		#region Construction

		/// <summary>
		/// Requires a non-null dataCore. The service is registered with the server base and handed
		/// to the default provider. Dictionary.Add throws on a duplicate key, so every provider
		/// created here must report a distinct Id.
		/// </summary>
		internal FieldServer(DataCore dataCore, MSAMarketService_Price service)
		{
			#region sanity checks

			if (dataCore == null)
			{
				throw new ArgumentNullException("dataCore");
			}

			#endregion

			this.dataCore = dataCore;
			dataCore.DataContext.ConnectionStatusChanged += DataContext_ConnectionStatusChanged;

			#region fieldCache instanziieren
			// The cache receives both the user's and the system number and date formats from the
			// settings.
			fieldCache = new ExtendedFieldCache(
				AppUtils.Settings.NumberFormatInfo,
				AppUtils.Settings.DateTimeFormatInfo,
				AppUtils.Settings.SystemNumberFormatInfo,
				AppUtils.Settings.SystemDateTimeFormatInfo
			);
			#endregion

			#region securityTypeCache instanziieren
			securityTypeCache = new SecurityTypeCache();
			#endregion
			
			#region chainTypeCache instanziieren
			chainTypeCache = new ChainTypeCache();
			#endregion

			#region pendingRecaps instanziieren
			// PendingRecaps gets OnRecapsReceived as its completion callback, so RecapsReceived
			// fires once a consumer has no outstanding recaps.
			pendingRecaps = new PendingRecaps(this, new PendingRecaps.AllProvidersRemoved(OnRecapsReceived));
			#endregion

			#region Service hinzufügen
			RegisterService(service);
			#endregion

			#region Provider instanziieren und hinzufügen

			#region Default Provider
			// The default provider must be registered first. The Service property and service
			// unregistration in Dispose depend on it being a GalsatoFieldProvider.
			defaultFieldProvider = new GalsatoFieldProvider(service, this);
			fieldProviders.Add(defaultFieldProvider.Id, defaultFieldProvider);

			FieldProvider fieldProvider;
			#endregion

			#region LastPrice Provider
			fieldProvider = new LastPriceFieldProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region FutureLastPrice Provider
			fieldProvider = new FutureLastPriceFieldProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Yield Provider
			fieldProvider = new AnyYieldFieldProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region DefYield Provider
			fieldProvider = new DefYieldFieldProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region ISMAYield Provider
			fieldProvider = new ISMAYieldFieldProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Historic Provider
			fieldProvider = new HistFieldProvider(this, this.dataCore);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Performance Provider
			fieldProvider = new PerfFieldProvider(this, this.dataCore.WebRequestServer);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region CrossRate FieldProvider
			fieldProvider = new CrossRateFieldProvider(dataCore.DataContext, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Outright FieldProvider
			fieldProvider = new OutrightFieldProvider(dataCore.DataContext, this, this.dataCore.AdditionalPermissions);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region SimpleInterpolation
			fieldProvider = new SimpleInterpolationFieldProvider(dataCore.DataContext, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Correlation
			fieldProvider = new CorrelationFieldProvider(dataCore.DataContext, this, this.dataCore.WebRequestServer);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Correlation

			#region Dictionary
			fieldProvider = new DictionaryProvider(this, this.dataCore);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Dictionary

			#region Reuters
			// The two Reuters providers are added only when the permission is granted and
			// ReutersFieldProvider.Create succeeds. Otherwise the attempt is logged, and
			// GetFieldProvider finds no entry under those ids.
			bool permissionedReuters = this.dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.Reuters);
			if (permissionedReuters)
			{
				ReutersFieldProvider reutersFieldProvider;
				if (ReutersFieldProvider.Create(dataCore, this, out reutersFieldProvider))
				{
					fieldProvider = reutersFieldProvider;
					fieldProviders.Add(fieldProvider.Id, fieldProvider);

					fieldProvider = new ReutersPageFragmentFieldProvider(this.dataCore, this);
					fieldProviders.Add(fieldProvider.Id, fieldProvider);
				}
				else
				{
					AppUtils.Logger.Info("FieldServer: Instanziierung des ReutersFieldProviders fehlgeschlagen, obwohl Reuters permissioniert.");
				}
			}
			#endregion Reuters

			#region FieldChain
			fieldProvider = new FieldChainProvider(dataCore.DataContext, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion FieldChain

			#region EdgImage
			fieldProvider = new EdgImageFieldProvider(this.dataCore, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Edg Image

			#region CurrencyOption
			fieldProvider = new CurrencyOptionFieldProvider(dataCore.DataContext, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Currency Option

			#region Misc Provider
			fieldProvider = new MiscFieldProvider(this.dataCore, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Misc Provider

			#region Spread
			fieldProvider = new SpreadFieldProvider(dataCore.DataContext, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion  Spread

			#region SymbolChains
			fieldProvider = new ChainMetaDataProvider(this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
            
            // SymbolChainProvider is handed the ChainMetaDataProvider registered just above, so
            // these two registrations must stay in this order.
            fieldProvider = new SymbolChainProvider(this.dataCore, this, (ChainMetaDataProvider)fieldProvider);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion

			#region Watchlist
			fieldProvider = new WatchlistProvider(this.dataCore, this);
			fieldProviders.Add(fieldProvider.Id, fieldProvider);
			#endregion Watchlist

			#region VWAP
			// Registered only with the VwapCalculator permission.
			if (this.dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.VwapCalculator))
			{
				fieldProvider = new VwapFieldProvider(this.dataCore, this);
				fieldProviders.Add(fieldProvider.Id, fieldProvider);
			}
			#endregion VWAP

			#region Octopus
			bool permissionedOctopus = this.dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.Octopus);
			if (permissionedOctopus)
			{
				fieldProvider = new OctopusFieldProvider(dataCore.DataContext, this, this.dataCore.WebRequestServer);
				fieldProviders.Add(fieldProvider.Id, fieldProvider);
			}
			#endregion Octopus

			#region TestDataFieldProvider
			// Registered only when the ACTIVATE_TEST_DATA setting is true. A missing setting
			// counts as false.
			if (AppUtils.Settings.GetBool("ACTIVATE_TEST_DATA", false))
			{
				fieldProvider = new TestDataFieldProvider(this);
				fieldProviders.Add(fieldProvider.Id, fieldProvider);
			}
			#endregion TestDataFieldProvider

			#region ... zu Ereignissen anmelden
			// Only providers implementing IAvailableProvider feed unavailableProviders. The others
			// are never listed as unavailable.
			foreach (FieldProvider p in fieldProviders.Values)
			{
				if (p is IAvailableProvider)
				{
					IAvailableProvider ip = (IAvailableProvider)p;

					ip.Available += provider_Available;
					ip.Unavailable += provider_Unavailable;
				}
			}
			#endregion Available/Unavailable

			#endregion Instanzieren und hinzufügen

			#region Alias Handling
			// Every new alias is turned into a NameChanged event.
			instrumentAliases.AliasAdded += instrumentAliases_AliasAdded;
			#endregion Alias Handling

			#region Eventhandler für Snapshot und ProvidersUnavailable
			if (UiThreadHelper.HasInstance)
			{
				onProviderAvailableDelegate = new ProviderAvailableDelegate(OnProviderAvailableInternal);
				onProviderUnavailableDelegate = new ProviderUnavailableDelegate(OnProviderUnavailableInternal);
                onHasSnapshotInstrumentsChanged = new HasSnapshotInstrumentsChangedDelegate(OnHasSnapshotInstrumentsChangedInternal);
			}
			// These two delegates are always created because OnInstrumentUnavailable and
			// OnNameChanged check HasInstance themselves before posting.
			onInstrumentUnavailableInternalDelegate = new OnInstrumentUnavailableInternalDelegate(OnInstrumentUnavailableInternal);
			onNameChangedInternalDelegate = new OnNameChangedInternalDelegate(OnNameChangedInternal);
			#endregion

			#region securityTypeInfos anlegen
			securityTypeInfos = new SecTypeInfoDict();
			#endregion

			#region marketDepth anlegen
			marketDepth = new MarketDepthDict();
			#endregion

			#region QuotationFlagCache anlegen
			quotationFlagCache = new QuotationFlagCache(fieldCache);
			#endregion

			// The override flag is static on DoubleField and so applies process-wide. It is read
			// now and then kept current through settings_Changed.
			AppUtils.Settings.Changed += settings_Changed;

			DoubleField.UseDoubleFormatOverride = AppUtils.Settings.GetBool("FIELD_DOUBLEFORMAT_OVERRIDE", false);

			// BlockTrades is initialized under the same Octopus permission that registered the
			// Octopus provider.
			if (permissionedOctopus)
			{
				MarketManager.Data.DataLinking.BlockTrades.BlockTrades.Initialize(dataCore.WebRequestServer);
			}
		}

		/// <summary>
		/// On a disconnect, every provider is told to add a pending recap for all its
		/// subscriptions. Other status values are ignored.
		/// </summary>
		private void DataContext_ConnectionStatusChanged(object sender, ConnectionStatusChangedEventArgs e)
		{
			if (e.Status == ConnectionStatus.Disconnected)
			{
				foreach (FieldProvider fieldProvider in fieldProviders.Values)
				{
					fieldProvider.AddPendingRecapForAll();
				}
			}
		}

		#endregion Construction

		#region Events

		public event EventHandler<InstrumentUnavailableEventArgs> InstrumentUnavailable;

		internal void OnInstrumentUnavailable(InstrumentUnavailableEventArgs e)
		{
			// The handler is checked on the calling thread. It may be removed before the posted
			// call runs, so OnInstrumentUnavailableInternal checks it again on the interface
			// thread.
			if (InstrumentUnavailable != null)
			{
				// Unlike OnNameChanged, this posts whenever a UiThreadHelper exists, even when
				// already on the interface thread. Handlers then run after the current call
				// returns.
				if (UiThreadHelper.HasInstance)
				{
					UiThreadHelper.Instance.BeginInvoke(onInstrumentUnavailableInternalDelegate, new object[] { e });
				}
				else
				{
					OnInstrumentUnavailableInternal(e);
				}
			}
		}

		/// <summary>
		/// Copies the event to a local so that a handler removed between the check and the call
		/// cannot lead to a null invocation.
		/// </summary>
		private void OnInstrumentUnavailableInternal(InstrumentUnavailableEventArgs e)
		{
			EventHandler<InstrumentUnavailableEventArgs> handler = InstrumentUnavailable;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public event EventHandler<NameChangedEventArgs> NameChanged;

		internal void OnNameChanged(NameChangedEventArgs e)
		{
			if (NameChanged != null)
			{
				// Posts only when called off the interface thread. On that thread, or without a
				// helper, handlers run synchronously.
				if (UiThreadHelper.HasInstance && UiThreadHelper.Instance.InvokeRequired)
				{
					UiThreadHelper.Instance.BeginInvoke(onNameChangedInternalDelegate, new object[] { e });
				}
				else
				{
					OnNameChangedInternal(e);
				}
			}
		}

		private void OnNameChangedInternal(NameChangedEventArgs e)
		{
			EventHandler<NameChangedEventArgs> handler = NameChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public event EventHandler<ProviderAvailableEventArgs> ProviderAvailable;

		/// <summary>
		/// Handler exceptions are caught and logged so the posted call does not fail. Handlers
		/// later in the multicast chain than the throwing one do not run.
		/// </summary>
		private void OnProviderAvailableInternal()
		{
			if (ProviderAvailable != null)
			{
				try
				{
					ProviderAvailable(this, new ProviderAvailableEventArgs(this));
				}
				catch (Exception ex)
                {
                    AppUtils.Logger.Info("FieldServer: Fehler in einem Eventhandler des ProviderAvailable-Events: " + ex.Message + ".");
				}
			}
		}

		/// <summary>
		/// Posts whenever a UiThreadHelper exists, so ProviderAvailable handlers run on the
		/// interface thread after the provider's own call has returned.
		/// </summary>
		private void OnProviderAvailable()
		{
			if (UiThreadHelper.HasInstance)
			{
				UiThreadHelper.Instance.BeginInvoke(onProviderAvailableDelegate, new object[] { });
			}
			else
			{
				OnProviderAvailableInternal();
			}
		}

		public event EventHandler<ProviderUnavailableEventArgs> ProviderUnavailable;

		private void OnProviderUnavailableInternal(object consumer)
		{
			if (ProviderUnavailable != null)
			{
				try
				{
					ProviderUnavailable(this, new ProviderUnavailableEventArgs(this, consumer));
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Info("FieldServer: Fehler in einem Eventhandler des ProviderUnavailable-Events: " + ex.Message + ".");
				}
			}
		}

		/// <summary>
		/// The consumer is passed through so ProviderUnavailableEventArgs.AppliesTo can limit the
		/// event to that consumer. Null reaches all listeners.
		/// </summary>
		private void OnProviderUnavailable(object consumer)
		{
			if (UiThreadHelper.HasInstance)
			{
				UiThreadHelper.Instance.BeginInvoke(onProviderUnavailableDelegate, new object[] { consumer });
			}
			else
			{
				OnProviderUnavailableInternal(consumer);
			}
		}

		public event EventHandler<RecapsReceivedEventArgs> RecapsReceived;

		/// <summary>
		/// Raised on whichever thread PendingRecaps calls back on, without interface-thread posting
		/// or exception handling. A null consumer makes the args constructor throw.
		/// </summary>
		private void OnRecapsReceived(object consumer)
		{
			if (RecapsReceived != null)
			{
				RecapsReceived(this, new RecapsReceivedEventArgs(consumer));
			}
		}

		public event EventHandler HasSnapshotInstrumentsChanged;

		private void OnHasSnapshotInstrumentsChangedInternal()
		{
			if (HasSnapshotInstrumentsChanged != null)
			{
				try
				{
					HasSnapshotInstrumentsChanged(this, EventArgs.Empty);
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Info("FieldServer: Fehler in einem Eventhandler des HasSnapshotInstrumentsChanged-Events: " + ex.Message + ".");
				}
			}
		}

        /// <summary>
        /// Called only from the HasSnapshotInstruments setter, after the value has actually
        /// changed.
        /// </summary>
        private void OnHasSnapshotInstrumentsChanged()
        {
            if (UiThreadHelper.HasInstance)
            {
                UiThreadHelper.Instance.BeginInvoke(onHasSnapshotInstrumentsChanged, new object[] { });
            }
            else
            {
                OnHasSnapshotInstrumentsChangedInternal();
            }
        }

		#endregion Events

		#region Properties

		protected override string ServerId
		{
            get { return "FieldServer"; }
		}

		/// <summary>
		/// Returns the default provider's service, or null if the default provider is not a
		/// GalsatoFieldProvider. Dispose uses this property to unregister the service.
		/// </summary>
		protected override MSAMarketService Service
		{
			get 
			{
				//default if available	
				if (this.defaultFieldProvider is GalsatoFieldProvider)
					return ((GalsatoFieldProvider)this.defaultFieldProvider).Service;
				else
					return null;
			}
		}

		public FieldCache FieldCache
		{
			get
			{
				return fieldCache;
			}
		}

		public SecurityTypeCache SecurityTypeCache
		{
			get
			{
				return securityTypeCache;
			}
		}

		public QuotationFlagCache QuotationFlagCache
		{
			get
			{
				return quotationFlagCache;
			}
		}

		internal ChainTypeCache ChainTypeCache
		{
			get
			{
				return chainTypeCache;
			}
		}

		public SecTypeInfoDict SecTypeInfos
		{
			get
			{
				return securityTypeInfos;
			}
		}

		public MarketDepthDict MarketDepth
		{
			get
			{
				return marketDepth;
			}
		}

		public NameAliases InstrumentAliases
		{
			get
			{
				return instrumentAliases;
			}
		}

		internal PendingRecaps PendingRecaps
		{
			get
			{
				return pendingRecaps;
			}
		}

		/// <summary>
		/// Copies the Ids of currently unavailable providers into a new array, in the order the
		/// providers became unavailable.
		/// </summary>
		public string[] UnavailableProviders
		{
			get
			{
				string[] result = new string[this.unavailableProviders.Count];
				int i = 0;
				foreach (FieldProvider p in this.unavailableProviders)
				{
					result[i++] = p.Id;
				}
				return result;
			}
		}

		#region Constants

		/// <summary>
		/// Assembly-internal accessors for the prefix and empty-date constants declared with the
		/// fields.
		/// </summary>
		internal static string DelayedPrefix
		{
			get
			{
				return delayedPrefix;
			}
		}

		internal static string EndOfDayPrefix
		{
			get
			{
				return endOfDayPrefix;
			}
		}

		internal static string EmptyDateString
		{
			get
			{
				return emptyDateString;
			}
		}

		#endregion

        /// <summary>
        /// true, wenn mindestens ein angefordertes Feld gerade aus dem Snapshot
        /// versorgt werden würde
        /// </summary>
        public bool HasSnapshotInstruments
        {
            get { return hasSnapshotInstruments; }
            // Raises HasSnapshotInstrumentsChanged only on an actual change. Setting the same
            // value twice raises nothing.
            internal set
            {
                if (value != hasSnapshotInstruments)
                {
                    hasSnapshotInstruments = value;
                    OnHasSnapshotInstrumentsChanged();
                }
            }
        }

		#endregion

		#region Event Handling

		/// <summary>
		/// Raises ProviderAvailable only if the provider was listed, so an Available from a
		/// provider that never went down raises nothing. The event is raised while the lock is
		/// held; with a UiThreadHelper this only posts it.
		/// </summary>
		private void provider_Available(FieldProvider provider, EventArgs e)
		{
			AppUtils.Logger.Debug("FieldServer.provider_Available -> Start lock 'unavailableProvidersLock'.");
            lock (unavailableProvidersLock)
            {
                if (this.unavailableProviders.Remove(provider))
                {
                    AppUtils.Logger.Info("FieldServer: Provider available '" + provider.Id + "'");
                    OnProviderAvailable();
                }
            }
			AppUtils.Logger.Debug("FieldServer.provider_Available -> End lock 'unavailableProvidersLock'.");
		}

		/// <summary>
		/// Lists each provider once, so a repeated Unavailable without an Available in between is
		/// ignored. Example: Unavailable, Unavailable, Available yields one ProviderUnavailable and
		/// one ProviderAvailable.
		/// </summary>
		private void provider_Unavailable(FieldProvider provider, EventArgs e)
		{
			AppUtils.Logger.Debug("FieldServer.provider_Unavailable -> Start lock 'unavailableProvidersLock'.");
			lock (unavailableProvidersLock)
			{
				if (!this.unavailableProviders.Contains(provider))
				{
					this.unavailableProviders.Add(provider);
					AppUtils.Logger.Info("FieldServer: Provider unavailable '" + provider.Id + "'");

					// consumer hier null, da nur die FieldServer-Events ausgelöst werden sollen
					OnProviderUnavailable(null);
				}
			}
			AppUtils.Logger.Debug("FieldServer.provider_Unavailable -> End lock 'unavailableProvidersLock'.");
		}

		private void instrumentAliases_AliasAdded(object sender, NameAliases.AliasAddedEventArgs e)
		{
			OnNameChanged(new NameChangedEventArgs(e.Alias, e.Name));
		}

		#endregion Event Handling

		#region Basic Functions

		#region Instrument Aliases

		/// <summary>
		/// Adds the instrument at most once; duplicates are ignored.
		/// </summary>
		internal void AddRequestedOnceInstrument(string instrument)
		{
			AppUtils.Logger.Debug("FieldServer.AddRequestedOnceInstrument(string instrument) -> Start lock 'requestedOnceInstrumentsLockDictHandling'.");
			lock (requestedOnceInstrumentsLockDictHandling)
			{
				if (!requestedOnceInstruments.Contains(instrument))
				{
					requestedOnceInstruments.Add(instrument);
				}
			}
			AppUtils.Logger.Debug("FieldServer.AddRequestedOnceInstrument(string instrument) -> End lock 'requestedOnceInstrumentsLockDictHandling'.");
		}

		/// <summary>
		/// Adds an instrument to requestedOnceInstruments if conditionalInstrument
		/// is in requestedOnceInstruments.
		/// </summary>
		/// <param name="instrument"></param>
		/// <param name="conditionalInstrument"></param>
		internal void AddRequestedOnceInstrument(string instrument, string conditionalInstrument)
		{
			// Example: with X listed, Add(Y, X) adds Y, while with W not listed, Add(Z, W) does
			// nothing. The check and the add happen under one lock.
			AppUtils.Logger.Debug("FieldServer.AddRequestedOnceInstrument(string instrument, string conditionalInstrument) -> Start lock 'requestedOnceInstrumentsLockDictHandling'.");
			lock (requestedOnceInstrumentsLockDictHandling)
			{
				if (!requestedOnceInstruments.Contains(instrument) && requestedOnceInstruments.Contains(conditionalInstrument))
				{
					requestedOnceInstruments.Add(instrument);
				}
			}
			AppUtils.Logger.Debug("FieldServer.AddRequestedOnceInstrument(string instrument, string conditionalInstrument) -> End lock 'requestedOnceInstrumentsLockDictHandling'.");
		}

		/// <summary>
		/// Used by the PrimaryInstrumentHelper constructor to refuse instruments that
		/// GetPrimaryInstrument can already answer directly.
		/// </summary>
		public bool IsRequestedOnce(string instrument)
		{
			AppUtils.Logger.Debug("FieldServer.IsRequestedOnce -> Start lock 'requestedOnceInstrumentsLockDictHandling'.");
			lock (requestedOnceInstrumentsLockDictHandling)
			{
				bool result = requestedOnceInstruments.Contains(instrument);
				AppUtils.Logger.Debug("FieldServer.IsRequestedOnce -> End lock 'requestedOnceInstrumentsLockDictHandling'.");
				return result;
			}
		}

		/// <summary>
		/// There are three outcomes. An invalid (null, empty or blank) instrument is returned
		/// unchanged with isSync true. An instrument already requested once is returned resolved
		/// through instrumentAliases, or unchanged without an alias, also with isSync true.
		/// Anything else returns null with isSync false and, if a callback is given, starts a
		/// PrimaryInstrumentHelper that answers later. Example: the first call for ABC returns null
		/// and later invokes the callback; once ABC is listed, a second call returns its name at
		/// once.
		/// </summary>
		public string GetPrimaryInstrument(string instrument, PrimaryInstrumentReceivedDelegate callback, out bool isSync)
		{
			if (!PrimaryInstrumentHelper.IsValidInstrument(instrument))
			{
				isSync = true;
				return instrument;
			}

			isSync = false;
			AppUtils.Logger.Debug("FieldServer.GetPrimaryInstrument -> Start lock 'requestedOnceInstrumentsLockRequestRunning'.");
			lock (requestedOnceInstrumentsLockRequestRunning)
			{
				if (requestedOnceInstruments.Contains(instrument))
				{
					string result = instrumentAliases.GetNameUndelayed(instrument);
					if (result != null)
					{
						instrument = result;
					}

					isSync = true;
					AppUtils.Logger.Debug("FieldServer.GetPrimaryInstrument -> End lock 'requestedOnceInstrumentsLockRequestRunning'.");
					return instrument;
				}

				if (callback != null)
				{
					// The helper is not stored here. Its constructor adds it to
					// primaryInstrumentHelpers and sends the field request synchronously, still
					// inside this lock.
					new PrimaryInstrumentHelper(this, instrument, callback);
				}

				AppUtils.Logger.Debug("FieldServer.GetPrimaryInstrument -> End lock 'requestedOnceInstrumentsLockRequestRunning', return null.");
				return null;
			}
		}

		/// <summary>
		/// Cancels every open helper for the instrument. Each Cancel calls back with the unchanged
		/// instrument and disposes the helper. ToList copies the matches first because Dispose
		/// removes helpers from the list being filtered.
		/// </summary>
		internal void ReleasePrimaryInstrumentHelper(string instrument)
		{
			foreach (PrimaryInstrumentHelper helper in primaryInstrumentHelpers.Where(p => p.instrument == instrument).ToList())
			{
				helper.Cancel();
			}
		}

		#endregion Instrument Aliases

        #region Request / Release / IsSnapshotField

        /// <summary>
		/// Gets the FieldProvider for the FieldMetaData and the instrument
		/// </summary>
		/// <param name="fieldMetaData"></param>
		/// <param name="instrument"></param>
		/// <param name="fieldProvider"></param>
		/// <returns>Returns false if the FieldProvider could not be resolved</returns>
		private bool GetFieldProvider(FieldMetaData fieldMetaData, string instrument, out FieldProvider fieldProvider)
		{
			// Returns true with a null provider for inactive fields and false for an empty
			// instrument. Otherwise the instrument's form is tested in a fixed order and the first
			// match wins; the metadata's ProviderId is used only when none matches. Example: a
			// cross-rate instrument goes to CrossRate even if its field names another provider.
			fieldProvider = null;

			#region InactiveProvider
			if (fieldMetaData.ProviderId == FieldProvider.InactiveProviderId)
			{
				return true;
			}
			#endregion InactiveProvider

			#region Instrument abhängige Provider
			if (!String.IsNullOrEmpty(instrument))
			{
				#region CrossRates
				if (CrossRateUtils.IsCrossRateInstrument(instrument))
				{
					// Providers registered unconditionally by the constructor are fetched with the
					// indexer. Conditionally registered ones below use TryGetValue and give false
					// when absent.
					fieldProvider = fieldProviders["CrossRate"];
					return true;
				}
				#endregion CrossRates

				#region Outright
				if (OutrightUtils.IsOutrightInstrument(instrument))
				{
					fieldProvider = fieldProviders["Outright"];
					return true;
				}
				#endregion Outright

				#region Currency Option
				if (CurrencyOptionUtils.IsCurrencyOptionInstrument(instrument))
				{
					fieldProvider = fieldProviders["CurrencyOption"];
					return true;
				}
				#endregion Currency Option

				#region Dynamic Field Ids
				// Checked on the field id, not the instrument: a dynamic historic field goes to
				// the historic provider for any instrument not caught above.
				if (HistFieldProvider.HistoricFieldMetaData.IsDynamicFieldId(fieldMetaData.Id))
				{
					fieldProvider = fieldProviders["historicProvider"];
					return true;
				}
				#endregion Historic Field ID

				#region SimpleInterpolation
				if (SimpleInterpolationUtils.IsSimpleInterpolationInstrument(instrument))
				{
					fieldProvider = fieldProviders["SimpleInterpolationProvider"];
					return true;
				}
				#endregion SimpleInterpolation

				#region Correlation
				if (CorrelationFieldUtils.IsCorrelationInstrument(instrument))
				{
					fieldProvider = fieldProviders["CorrelationProvider"];
					return true;
				}
				#endregion Correlation

				#region Reuters
				// For these instruments no later check runs. The result is true only if the field
				// itself names one of the two Reuters provider ids and that provider was
				// registered.
				if (ReutersFieldProvider.IsReutersInstrument(instrument))
				{
					// Reuters can only handle Reuters-ine requests...
					if (fieldMetaData.ProviderId == "Reuters" || fieldMetaData.ProviderId == "ReutersPageFragment")
					{
						if (fieldProviders.TryGetValue(fieldMetaData.ProviderId, out fieldProvider))
						{
							return true;
						}
					}

					// ...so quit here if the fieldMetaData.ProviderId is no Reuters field
					return false;
				}
				#endregion Reuters

				#region Octopus
				if (OctopusUtils.IsOctopusInstrument(instrument))
				{
					return fieldProviders.TryGetValue("OctopusFieldProvider", out fieldProvider);
				}
				#endregion Octopus

				#region Spread
				if (SpreadUtils.IsSpreadInstrument(instrument))
				{
					return fieldProviders.TryGetValue("Spread", out fieldProvider);
				}
				#endregion Spread

				#region TestData
				if (TestDataFieldProvider.IsTestDataInstrument(instrument))
				{
					if (fieldProviders.TryGetValue("TestData", out fieldProvider))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				#endregion TestData

				#region Market Chains
				if (ChainUtils.IsChainInstrument(instrument))
				{
					return fieldProviders.TryGetValue("symbolChainProvider", out fieldProvider);
				}
				#endregion Market Chains

				#region Watchlist
				if (WatchlistUtils.IsWatchlistInstrument(instrument))
				{
					return fieldProviders.TryGetValue("watchlistProvider", out fieldProvider);
				}
				#endregion Watchlist

				#region Standard Provider
				// These ids are excluded because their providers are reachable only through the
				// instrument checks above. Example: a field with ProviderId Outright on an
				// instrument that is not an outright resolves to false.
				if (fieldMetaData.ProviderId != "Reuters" &&
					fieldMetaData.ProviderId != "ReutersPageFragment" &&
					fieldMetaData.ProviderId != "Outright" &&
					fieldMetaData.ProviderId != "SimpleInterpolationProvider" &&
					fieldMetaData.ProviderId != "symbolChainProvider" && // two provider names for the symbolchain, because of name problem with this provider
					fieldProviders.TryGetValue(fieldMetaData.ProviderId, out fieldProvider))
				{
					return true;
				}
				#endregion
			}
			#endregion Instrument abhängige Provider

			// Reached for an empty instrument or when no provider matches.
			return false;
		}

		/// <summary>
		/// Drops empty instruments with a log entry. If the chosen provider is currently listed as
		/// unavailable, the request is still forwarded. This consumer alone then gets a
		/// ProviderUnavailable, so it learns of an outage that began before it subscribed.
		/// </summary>
		public void Request(object consumer, string instrument, FieldMetaData fieldMetaData, bool update)
		{
			if (String.IsNullOrEmpty(instrument))
			{
                AppUtils.Logger.Info("FieldServer: Request für leeres Instrument und Feld: '" + fieldMetaData.Id + "'.");
				return;
			}

			FieldProvider fieldProvider;
			if (this.GetFieldProvider(fieldMetaData, instrument, out fieldProvider))
			{
				if (fieldProvider != null)
				{
					fieldProvider.Request(consumer, instrument, fieldMetaData.Id, update);
					if (unavailableProviders.Contains(fieldProvider))
					{
						OnProviderUnavailable(consumer);
					}
				}
				// kein else, da der InactiveProvider ein null-Objekt als Ergebnis hat und dennoch ein gültiges Ergebnis liefert
			}
			else
			{
                AppUtils.Logger.Info("FieldServer: Provider für Request konnte nicht aufgelöst werden für Instrument '" + instrument + "', Feld: '" + fieldMetaData.Id + "'.");
			}
		}

		public void Request(object consumer, Field field, bool update)
		{
			Request(consumer, field.Instrument, field.MetaData, update);
		}

		/// <summary>
		/// A field id missing from the metadata is tried as a static field already cached for this
		/// instrument. The request then uses that field's metadata.
		/// </summary>
		public void Request(object consumer, string instrument, string fieldId, bool update)
		{
			FieldMetaData fieldMetaData;
			if (this.FieldCache.MetaData.TryGetValue(fieldId, out fieldMetaData))
			{
				this.Request(consumer, instrument, fieldMetaData, update);
			}
			else
			{
				// statisches Feld ?
				Field field = fieldCache[instrument, fieldId];

				if (field != null)
				{
					this.Request(consumer, field, update);
				}
				else
				{
                    AppUtils.Logger.Info("FieldServer: Unbekanntes Feld für Request: '" + fieldId + "'.");
				}
			}
		}

		/// <summary>
		/// releaseLock keeps two releases from running in parallel. Requests do not take this lock.
		/// </summary>
		public void Release(object consumer, string instrument, FieldMetaData fieldMetaData)
		{
			FieldProvider fieldProvider;
			if (this.GetFieldProvider(fieldMetaData, instrument, out fieldProvider))
			{
				if (fieldProvider != null)
				{
					AppUtils.Logger.Debug("FieldServer.Release(object consumer, string instrument, FieldMetaData fieldMetaData) -> Start lock 'releaseLock'.");
					lock (releaseLock)
					{
						fieldProvider.Release(consumer, instrument, fieldMetaData.Id);
					}
					AppUtils.Logger.Debug("FieldServer.Release(object consumer, string instrument, FieldMetaData fieldMetaData) -> End lock 'releaseLock'.");
				}
				// kein else, da der InactiveProvider ein null-Objekt als Ergebnis hat und dennoch ein gültiges Ergebnis liefert
			}
			else
			{
                AppUtils.Logger.Info("FieldServer: Provider für Release konnte nicht aufgelöst werden für Feld: " + fieldMetaData.Id + "'.");
			}
		}

		public void Release(object consumer, Field field)
		{
			Release(consumer, field.Instrument, field.MetaData);
		}

		/// <summary>
		/// Unlike the Request overload, an unknown id is only logged; no static field lookup is
		/// tried.
		/// </summary>
		public void Release(object consumer, string instrument, string fieldId)
		{
			FieldMetaData fieldMetaData;
			if (this.FieldCache.MetaData.TryGetValue(fieldId, out fieldMetaData))
			{
				this.Release(consumer, instrument, fieldMetaData);
			}
			else
			{
                AppUtils.Logger.Info("FieldServer: Unbekanntes Feld für Release: " + fieldId + "'.");
			}
		}

		/// <summary>
		/// Offers the release to every provider, since the consumer's fields for the instrument may
		/// be spread over several of them.
		/// </summary>
		public void Release(object consumer, string instrument)
		{
			AppUtils.Logger.Debug("FieldServer.Release(object consumer, string instrument) -> Start lock 'releaseLock'.");
			lock (releaseLock)
			{
				foreach (FieldProvider fieldProvider in this.fieldProviders.Values)
				{
					fieldProvider.Release(consumer, instrument);
				}
			}
			AppUtils.Logger.Debug("FieldServer.Release(object consumer, string instrument) -> End lock 'releaseLock'.");
		}

		/// <summary>
		/// Removes all subscriptions of the consumer from every provider, under the same lock as
		/// the other releases.
		/// </summary>
		public void Release(object consumer)
		{
			AppUtils.Logger.Debug("FieldServer.Release(object consumer) -> Start lock 'releaseLock'.");
			lock (releaseLock)
			{
				foreach (FieldProvider fieldProvider in this.fieldProviders.Values)
				{
					fieldProvider.Release(consumer);
				}
			}
			AppUtils.Logger.Debug("FieldServer.Release(object consumer) -> End lock 'releaseLock'.");
		}

        /// <summary>
        /// Brackets the provider refresh between AlertServer.SuspendForSnapshot and
        /// AlertServer.SnapshotRefresh. Every provider is refreshed, whether or not it has snapshot
        /// instruments.
        /// </summary>
        public void RefreshSnapshotInstruments()
        {
            this.dataCore.AlertServer.SuspendForSnapshot();

            foreach (FieldProvider fieldProvider in fieldProviders.Values)
            {
                fieldProvider.RefreshSnapshotInstruments();
            }

            this.dataCore.AlertServer.SnapshotRefresh();
        }

		public bool IsSnapshotField(FieldMetaData fieldMetaData, string instrument)
		{
			FieldProvider fieldProvider;
			// The && short-circuit stops IsSnapshotField from being called on a failed lookup. An
			// inactive field, however, returns true with a null provider, which is excluded
			// before the call.
			return this.GetFieldProvider(fieldMetaData, instrument, out fieldProvider) && fieldProvider != null && fieldProvider.IsSnapshotField(fieldMetaData, instrument);
		}

		public bool IsSnapshotField(Field field)
		{
			return IsSnapshotField(field.MetaData, field.Instrument);
		}

        /// <summary>
        /// gibt ob der Kurs eines Instruments verzögert ist (hat gibt es im Cache Felder anprechbar mit Id, für die IsDelayed == true)
        /// </summary>
        /// <param name="instrument">Instrumebtenschlüssel</param>
        /// <returns>
        /// true falls IsDelayed bestimmt werden konnte
        /// </returns>
        public bool IsDelayed(string instrument, out bool isDelayed)
        {
            // Answers from the first cached field of the instrument. Returns false, leaving
            // isDelayed false, when the cache holds none, so callers can tell not delayed from
            // unknown.
            isDelayed = false;
            FieldList fields = fieldCache.GetExistingFields(instrument, true);
            if (fields.Count > 0)
            {
                isDelayed = fields[0].IsDelayed;
                return true;
            }
            return false;
        }

        #endregion Request / Release / IsSnapshotField

		#region Availability

		/// <summary>
		/// Returns an empty dictionary, without resolving anything, when no provider is down.
		/// Otherwise each field is resolved again and kept, grouped by instrument and without
		/// duplicates, if its provider is listed. Example: {A: [f1, f2]} with only f1's provider
		/// down yields {A: [f1]}. Instruments with no affected field get no entry.
		/// </summary>
		private Dictionary<string, FieldList> GetUnavailableFields(Dictionary<string, FieldList> fields)
		{
			Dictionary<string, FieldList> result = new Dictionary<string, FieldList>();
			if (this.unavailableProviders.Count > 0)
			{
				foreach (KeyValuePair<string, FieldList> instrumentPair in fields)
				{
					foreach (Field field in instrumentPair.Value)
					{
						FieldProvider fieldProvider;
						if (this.GetFieldProvider(field.MetaData, field.Instrument, out fieldProvider) && fieldProvider != null && this.unavailableProviders.Contains(fieldProvider))
						{
							FieldList resultFieldList;
							if (!result.TryGetValue(field.Instrument, out resultFieldList))
							{
								resultFieldList = new FieldList();
								result.Add(field.Instrument, resultFieldList);
							}
							if (!resultFieldList.Contains(field))
							{
								resultFieldList.Add(field);
							}
						}
					}
				}
			}

			return result;
		}

		#endregion Availability

		#region Settings

		/// <summary>
		/// Only the FIELD_DOUBLEFORMAT_OVERRIDE key is handled; other setting changes are ignored.
		/// </summary>
		void settings_Changed(object sender, Settings.ChangedEventArgs e)
		{
			if (e.Key == "FIELD_DOUBLEFORMAT_OVERRIDE")
			{
				DoubleField.UseDoubleFormatOverride = AppUtils.Settings.GetBool(e.Key, false);
			}
		}

		#endregion Settings

        #region HasSnapshotInstruments

        /// <summary>
        /// ORs the flag over every provider and stores it through the setter, which raises the
        /// change event only if the result differs. Example: providers reporting false, true, false
        /// give true; if the flag was already true, nothing is raised.
        /// </summary>
        internal void UpdateHasSnapshotInstruments()
        {
            bool hasSnapshotInstruments = false;
            foreach (FieldProvider fieldProvider in fieldProviders.Values)
            {
                hasSnapshotInstruments |= fieldProvider.HasSnapshotInstruments;
            }
            HasSnapshotInstruments = hasSnapshotInstruments;
        }

        #endregion HasSnapshotInstruments

        #endregion Basic Functions

        #region Helper Functions

        /// <summary>
        /// Returns the first field, in the given order, whose valid value is a non-zero integer or
        /// double, or a date whose year is not 1, the year of a default DateTime. Example: for ids
        /// [a, b] where a holds integer 0 and b holds 1.5, b is returned. Fields of other value
        /// types are never chosen, and null means none qualified.
        /// </summary>
        public Field GetBestField(string instrument, string[] fieldIds)
        {
            foreach (string fieldId in fieldIds)
            {
                Field field = this.FieldCache[instrument, fieldId];
                if (field != null && field.HasValidValue)
                {
                    if ((field.IsIntegerValue && field.IntegerValue != 0) || (field.IsDoubleValue && field.DoubleValue != 0))
                    {
                        return field;
                    }
                    else if (field.IsDateTimeValue)
                    {
                        DateTime dateTime = field.DateTimeValue;
                        dateTime = dateTime.Date;
                        if (dateTime.Year != 1)
                        {
                            return field;
                        }
                    }
                }
            }
            return null;
        }

		#region Dynamic Field Id

		/// <summary>
		/// Unknown ids give false with an empty prefix. Known ids report their metadata's IsDynamic
		/// and IdPrefix.
		/// </summary>
		public bool IsDynamicField(string fieldId, out string idPrefix)
		{
			FieldMetaData fieldMetaData;
			if (this.fieldCache.MetaData.TryGetValue(fieldId, out fieldMetaData))
			{
				idPrefix = fieldMetaData.IdPrefix;
				return fieldMetaData.IsDynamic;
			}

			idPrefix = string.Empty;
			return false;
		}

		#endregion Dynamic Field Id

		#region CrossRates

		/// <summary>
		/// These overloads only build instrument names through CrossRateUtils. The Currency
		/// versions pass the Name properties.
		/// </summary>
		public string GetCrossRateInstrument(string currency1, string currency2)
		{
			return CrossRateUtils.GetCrossRateInstrument(currency1, currency2);
		}
		
		public string GetCrossRateInstrument(Core.Currency currency1, Core.Currency currency2)
		{
			return this.GetCrossRateInstrument(currency1.Name, currency2.Name);
		}

		public string GetCrossRateInstrument(string currency1, string currency2, string exchange)
		{
			return CrossRateUtils.GetCrossRateInstrument(currency1, currency2, exchange);
		}

		public string GetCrossRateInstrument(Core.Currency currency1, Core.Currency currency2, Core.CurrencyExchange exchange)
		{
			return this.GetCrossRateInstrument(currency1.Name, currency2.Name, exchange.Name);
		}

		#endregion CrossRates

		#region Field Chains

		/// <summary>
		/// Delegates to FieldChainProvider.GetFieldMetaData with this server's metadata table.
		/// </summary>
		public FieldMetaData GetFieldChain(string[] fieldIds)
		{
			return FieldChainProvider.GetFieldMetaData(fieldIds, this.FieldCache.MetaData);
		}

		#endregion Field Chains

		#region Reuters

		public static string GetRicFromInstrument(string instrument)
		{
			return ReutersFieldProvider.GetRic(instrument);
		}

		public static string GetInstrumentFromRic(string ric)
		{
			return ReutersFieldProvider.GetInstrument(ric);
		}

        /// <summary>
        /// Requires that the constructor registered a provider under the Reuters id, which happens
        /// only with the permission and a successful Create.
        /// </summary>
        public RicType GetRicType(string instrument)
        {
            ReutersFieldProvider reutersFieldProvider = (ReutersFieldProvider)this.fieldProviders["Reuters"];
            return reutersFieldProvider.GetRicType(instrument);
        }

		public static string ReutersChainFieldId
		{
			get
			{
				return ReutersFieldProvider.FieldIdChain;
			}
		}

		public static string ReutersPageFieldId
		{
			get
			{
				return ReutersFieldProvider.FieldIdPage;
			}
		}

		#endregion Reuters

		#region Reuters Page Fragments


		/// <summary>
		/// Passes the fragment coordinates and modification along with this server's metadata
		/// table. The performance and currency option helpers below follow the same pattern.
		/// </summary>
		public FieldMetaData GetReutersPageFragment(int lineIndex, int startIndex, int endIndex, ReutersPageFragmentModification modification)
		{
			return ReutersPageFragmentFieldProvider.ReutersPageFragmentFieldMetaData.GetFieldMetaData(this.fieldCache.MetaData, lineIndex, startIndex, endIndex, modification);
		}

		#endregion Reuters Page Fragments

		#region Performance

		public FieldMetaData GetPerformanceField(PerformanceParameter perfParameter)
		{
			return PerfFieldMetaData.GetFieldMetaData(this.FieldCache.MetaData, perfParameter);
		}

		#endregion Performance Field

		#region Currency Option

		public FieldMetaData GetCurrencyOptionField(int mode, string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium)
		{
			return CurrencyOptionMetaData.GetFieldMetaData(this.FieldCache.MetaData, mode, depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium);
		}

		#endregion Currency Option

		#region Dictionary

		/// <summary>
		/// Holt sämtliche verfügbaren Exchanges aus dem DictionaryProvider.
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, string> GetExchangeNames()
		{
			FieldProvider fieldProvider;
			// Returns null when no provider is registered under dictionaryProvider.
			if (this.fieldProviders.TryGetValue("dictionaryProvider", out fieldProvider))
			{
				return (fieldProvider as DictionaryProvider).GetExchangeNames();
			}

			return null;
		}

		#endregion Dictionary

		#region Octopus

		public static string GetOctopusVolumeInfoInstrument(string marketId, string group, string type)
		{
			return OctopusUtils.GetOctopusVolumeInfoInstrument(marketId, group, type);
		}

		#endregion Octopus

		#endregion Helper Functions

		#region Suspend / Resume Recaps

		/// <summary>
		/// Suspend and resume are forwarded to PendingRecaps, which controls when OnRecapsReceived
		/// runs.
		/// </summary>
		public void SuspendRecapNotification()
		{
			this.pendingRecaps.SuspendCallbacks();
		}

		public void ResumeRecapNotification()
		{
			this.pendingRecaps.ResumeCallbacks();
		}

		#endregion Suspend / Resume Recaps

		#region Suspend / Resume RequestProcessing

		public void SuspendRequestProcessing()
		{
			// Um vor dem Suspend der Provider die Callbacks zu sammeln
			SuspendRecapNotification();

			// Only providers that report SuspendedRequestProcessingSupported are suspended; the
			// others keep processing.
			foreach (FieldProvider provider in this.fieldProviders.Values)
			{
				if (provider.SuspendedRequestProcessingSupported)
				{
					provider.SuspendRequestProcessing();
				}
			}
		}

		public void ResumeRequestProcessing()
		{
			// Um nach dem Resume der Provider erst auf die neuen Daten zu warten
			ResumeRecapNotification();

			// Resumes the same subset of providers that SuspendRequestProcessing suspended.
			foreach (FieldProvider provider in this.fieldProviders.Values)
			{
				if (provider.SuspendedRequestProcessingSupported)
				{
					provider.ResumeRequestProcessing();
				}
			}
		}

		#endregion Suspend / Resume RequestProcessing
		
		#region MarketDepthDict

		/// <summary>
		/// Maps exchange names to the bid, bid volume, ask and ask volume field ids of their market
		/// depth. The map is read once from MarketDepth.xml in the configuration directory.
		/// </summary>
		public class MarketDepthDict : IEnumerable<MarketDepthDict.MarketDepthFields>
		{
            private static string marketDepthFile = "MarketDepth.xml";

			/// <summary>
			/// Holds four field id arrays, each empty unless the field set has a matching row. Only
			/// the first row of each kind is read.
			/// </summary>
			public class MarketDepthFields
			{
				private int count;

				private string[] bidFields = new string[] { };
				private string[] bidVolumeFields = new string[] { };
				private string[] askFields = new string[] { };
				private string[] askVolumeFields = new string[] { };

				internal MarketDepthFields(MarketDepth.FieldSetRow fieldSetRow)
				{
					MarketDepth.BidRow[] bidRows = fieldSetRow.GetBidRows();
					if (bidRows.Length > 0)
					{
						List<string> fields = new List<string>();
						foreach (MarketDepth.BidFieldRow bidFieldRow in bidRows[0].GetBidFieldRows())
						{
							fields.Add(bidFieldRow.id);
						}
						bidFields = fields.ToArray();
					}

					MarketDepth.BidVolumeRow[] bidVolumeRows = fieldSetRow.GetBidVolumeRows();
					if (bidVolumeRows.Length > 0)
					{
						List<string> fields = new List<string>();
						foreach (MarketDepth.BidVolumeFieldRow bidVolumeFieldRow in bidVolumeRows[0].GetBidVolumeFieldRows())
						{
							fields.Add(bidVolumeFieldRow.id);
						}
						bidVolumeFields = fields.ToArray();
					}

					MarketDepth.AskRow[] askRows = fieldSetRow.GetAskRows();
					if (askRows.Length > 0)
					{
						List<string> fields = new List<string>();
						foreach (MarketDepth.AskFieldRow askFieldRow in askRows[0].GetAskFieldRows())
						{
							fields.Add(askFieldRow.id);
						}
						askFields = fields.ToArray();
					}

					MarketDepth.AskVolumeRow[] askVolumeRows = fieldSetRow.GetAskVolumeRows();
					if (askVolumeRows.Length > 0)
					{
						List<string> fields = new List<string>();
						foreach (MarketDepth.AskVolumeFieldRow askVolumeFieldRow in askVolumeRows[0].GetAskVolumeFieldRows())
						{
							fields.Add(askVolumeFieldRow.id);
						}
						askVolumeFields = fields.ToArray();
					}

					// Count is the number of complete depth levels, the shortest of the four
					// arrays. Example: 5 bid, 5 bid volume, 4 ask and 5 ask volume ids give 4, and
					// a missing ask row gives 0.
					count = Math.Min(Math.Min(bidFields.Length, bidVolumeFields.Length), Math.Min(askFields.Length, askVolumeFields.Length));
				}

				public string[] BidFields
				{
					get
					{
						return bidFields;
					}
				}

				public string[] BidVolumeFields
				{
					get
					{
						return bidVolumeFields;
					}
				}

				public string[] AskFields
				{
					get
					{
						return askFields;
					}
				}

				public string[] AskVolumeFields
				{
					get
					{
						return askVolumeFields;
					}
				}

				public int Count
				{
					get
					{
						return count;
					}
				}
			}

			private Dictionary<string, MarketDepthFields> dictionary = new Dictionary<string, MarketDepthFields>();

			/// <summary>
			/// If LoadXmlFile returns false, the dictionary stays empty. The added relation links
			/// each exchange's fieldSetId to a field set's id, and exchanges without a parent field
			/// set are skipped.
			/// </summary>
			internal MarketDepthDict()
			{
				MarketDepth xsd = new MarketDepth();

				string location = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), marketDepthFile);

				if (XmlSerializationHelper.LoadXmlFile(location, xsd, true))
				{
					try
					{
						DataRelation dataRelation = xsd.Relations.Add(xsd.FieldSet.idColumn, xsd.Exchange.fieldSetIdColumn);

						foreach (MarketDepth.ExchangeRow exchange in xsd.Exchange.Rows)
						{
							DataRow fieldSetRow = exchange.GetParentRow(dataRelation);

							if (fieldSetRow != null)
							{
								this.dictionary.Add(exchange.name, new MarketDepthFields((MarketDepth.FieldSetRow)fieldSetRow));
							}
						}
					}
					catch (Exception ex)
					{
                        // Any failure while building the relation or the entries, including a
                        // duplicate exchange name rejected by Dictionary.Add, is rethrown as
                        // CorruptedConfigFileException with the file location.
                        throw new CorruptedConfigFileException(location, "Failed to interpret market depth file.", ex);
					}
				}
			}

			public MarketDepthFields this[string exchange]
			{
				get
				{
					// Throws KeyNotFoundException for an exchange not in the file, as Dictionary
					// does.
					return this.dictionary[exchange];
				}
			}

			public int Count
			{
				get
				{
					return this.dictionary.Count;
				}
			}

			public IEnumerator<MarketDepthFields> GetEnumerator()
			{
				return this.dictionary.Values.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		#endregion MarketDepthDict

		#region PrimaryInstrumentHelper

		/// <summary>
		/// Resolves one instrument through a single field request, then calls back and disposes
		/// itself.
		/// </summary>
		private class PrimaryInstrumentHelper : IDisposable
		{
			private FieldServer fieldServer;
			public readonly string instrument;
			private PrimaryInstrumentReceivedDelegate callback;


			/// <summary>
			/// Rejects blank instruments and instruments already requested once, since
			/// GetPrimaryInstrument answers those directly. It registers itself and subscribes to
			/// the three events before issuing the request, so an answer raised during Request
			/// reaches it. The field id 18 is looked up in the metadata and requested with the
			/// helper as consumer.
			/// </summary>
			public PrimaryInstrumentHelper(FieldServer fieldServer, string instrument, PrimaryInstrumentReceivedDelegate callback)
			{
				if (!IsValidInstrument(instrument))
				{
					throw new ArgumentException("Invalid instrument in PrimaryInstrumentHelper.", "instrument");
				}

				this.fieldServer = fieldServer;
				if (this.fieldServer.IsRequestedOnce(instrument))
				{
					throw new ArgumentException("Instrument already requested.");
				}
				this.fieldServer.primaryInstrumentHelpers.Add(this);

				this.instrument = instrument;
				this.callback = callback;

				this.fieldServer.InstrumentUnavailable += this.fieldServer_Unavailable;
				this.fieldServer.FieldCache.Recap += this.fieldCache_Recap;
				this.fieldServer.ProviderUnavailable += this.fieldServer_ProviderUnavailable;
				string primaryInstrumentFieldId = "18";
				this.fieldServer.Request(this, this.instrument, this.fieldServer.fieldCache.MetaData[primaryInstrumentFieldId], false);
			}

			/// <summary>
			/// Can run more than once: removing an event handler that is not attached has no
			/// effect.
			/// </summary>
			private void UnSubscribeEventHandler()
			{
				if (fieldServer != null)
				{
					fieldServer.InstrumentUnavailable -= this.fieldServer_Unavailable;
					fieldServer.FieldCache.Recap -= this.fieldCache_Recap;
					fieldServer.ProviderUnavailable -= this.fieldServer_ProviderUnavailable;
				}
			}

			/// <summary>
			/// Eigentlicher Aufruf des externen Callbacks. Das ist möglich, wenn
			/// - fieldCache_Recap (Antwort von galsato) oder
			/// - fieldServer_Unavailable (Antwort von galsato - abgelehnt) oder
			/// - fieldServer_ProviderUnavailable (Provider down); ausgelöst wird oder
			/// - GetPrimaryInstrument ausgelöst wird, die True zurückliefert (also der angefragte Wert bereits in requestedOnceInstruments steht).
			/// </summary>
			/// <param name="canceled">True wenn cancel / Abbruch.</param>
			private void DoCallback(bool canceled = false)
			{
				// Handlers are removed first so that later events cannot start a second callback
				// for this helper.
				UnSubscribeEventHandler();

				bool isSync = false;
				if (canceled)
				{
					AppUtils.Logger.Info("PrimaryInstrumentHelper: DoCallback wegen cancel für " + instrument);
					callback(instrument, instrument);
				}
				else
				{
					// Asks again with a null callback, so no new helper is created. If the
					// instrument has meanwhile been added to the requested-once list, the
					// alias-resolved name comes back synchronously. Otherwise the callback
					// receives the requested instrument unchanged.
					string result = this.fieldServer.GetPrimaryInstrument(instrument, null, out isSync);
					if (isSync)
					{
						callback(instrument, result);
					}
					else
					{
						AppUtils.Logger.Info("PrimaryInstrumentHelper: DoCallback ohne synchrone Antwort auf GetPrimaryInstrument für " + instrument);
						callback(instrument, instrument);
					}
				}

				// Dispose removes the helper from the server's list and releases its subscription.
				this.Dispose();
			}

			#region Event Handling

			/// <summary>
			/// Wird aufgerufen, wenn der angefragte instrument keinen PrimaryInstrument dazu hat. Erwartetes Event.
			/// </summary>
			private void fieldServer_Unavailable(object sender, InstrumentUnavailableEventArgs e)
			{
				// Ignores events for other instruments; the field id and reason are not checked.
				if (e.Instrument == this.instrument)
				{
					this.DoCallback();
				}
			}

			/// <summary>
			/// Wird aufgerufen, wenn der angefragte Wert gefunden wurde.
			/// Das ist der erwartete Anwendungsfall des PrimaryInstrumentHelper.
			/// </summary>
			private void fieldCache_Recap(object sender, FieldCache.FieldCacheChangedEventArgs e)
			{
				// Reacts to any recap that includes this instrument, whatever fields it contains.
				if (e.Fields.ContainsKey(this.instrument))
				{
					this.DoCallback();
				}
			}

			/// <summary>
			/// Wird aufgerufen, wenn der Provider down ist.
			/// </summary>
			private void fieldServer_ProviderUnavailable(object sender, ProviderUnavailableEventArgs e)
			{
				if (e.AppliesTo(this))
				{
					// The subscription is released before calling back so the helper no longer
					// holds its request on the unavailable provider.
					this.fieldServer.Release(this);
					this.DoCallback();
				}
			}

			#endregion

			public static bool IsValidInstrument(string instrument)
			{
				// True only for strings with at least one non-whitespace character.
				return !String.IsNullOrEmpty(instrument) && instrument.Trim().Length > 0;
			}

			#region IDisposable Members

			public void Cancel()
			{
				// Calls back with the unchanged instrument as the answer, then disposes.
				this.DoCallback(true);
			}

			public void Dispose()
			{
				if (fieldServer != null)
				{
					UnSubscribeEventHandler();
					fieldServer.primaryInstrumentHelpers.Remove(this);
					fieldServer.Release(this);
					// fieldServer is set to null so that a second Dispose skips the list removal
					// and the release.
					fieldServer = null;
				}
				callback = null;
			}

			#endregion
		}

		#endregion PrimaryInstrumentHelper

		#region Dispose

		public void Dispose()
		{
			// Detaches from the connection event, disposes the field cache and unregisters the
			// default provider's service. Then, for each provider, it detaches availability
			// handlers before disposing it, and finally empties the table. After this, FieldCache
			// returns null.
			if (dataCore != null && dataCore.DataContext != null)
			{
				dataCore.DataContext.ConnectionStatusChanged -= DataContext_ConnectionStatusChanged;
			}

			if (fieldCache != null)
			{
				fieldCache.Dispose();
				fieldCache = null;
			}

			if (securityTypeCache != null)
			{
				securityTypeCache = null;
			}

			if (chainTypeCache != null)
			{
				chainTypeCache = null;
			}

			if (this.Service != null)
			{
				UnregisterService(this.Service);
			}

			foreach (FieldProvider provider in fieldProviders.Values)
			{
				// Availability handlers are removed before the provider is disposed, so an
				// Unavailable raised during its shutdown does not reach this server.
				if (provider is IAvailableProvider)
				{
					IAvailableProvider ip = (IAvailableProvider)provider;
					ip.Available -= provider_Available;
					ip.Unavailable -= provider_Unavailable;
				}

				provider.Dispose();
			}

			fieldProviders.Clear();
		}
		#endregion Dispose

        #region MsApi Dependency

        /// <summary>
        /// überbrückt den Unterschied zwischen dem galsato.MarketServer und einem
        /// ISubscriber Zugriff im internen price.Tests Kontext
        /// gibt true wenn ein Feld aus dem Consumer vom galsato.MarketServer.PriceServer.MSAMarketservice_Price abhängt,
        /// also wenn ein Feld aus dem Provider "galsato" ist
        /// Ausnahme: Static_Hist*/Static_Perf*
        /// </summary>
        /// <param name="consumer"></param>
        /// <returns></returns>
        internal bool IsMsApiDependent(FieldsConsumer consumer)
        {
            // True if any field of any instrument the consumer holds is dependent. Example: a
            // consumer with {A: [f1], B: [f2, f3]} is dependent as soon as one of f1, f2 or f3 is,
            // and the search stops at the first hit.
            return consumer.GetFields().Any(p => p.Value.Any(q => IsMsApiDependent(p.Key, q.MetaData)));
        }

        /// <summary>
        /// überbrückt den Unterschied zwischen dem galsato.MarketServer und einem
        /// ISubscriber Zugriff im internen price.Tests Kontext
        /// gibt true wenn ein Feld aus dem Provider des galsato.MarketServer.PriceServer.MSAMarketservice_Price abhängt (siehe auch IsMsApiDependent(FieldsConsumer)
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        internal bool IsMsApiDependent(string instrument, string fieldId)
        {
            // Takes the metadata from the cached field for this instrument and id, then resolves
            // its provider.
            FieldMetaData fieldMetaData = this.fieldCache[instrument, fieldId].MetaData;
            return IsMsApiDependent(instrument, fieldMetaData);
        }

        /// <summary>
        /// überbrückt den Unterschied zwischen dem galsato.MarketServer und einem
        /// ISubscriber Zugriff im internen price.Tests Kontext
        /// gibt true wenn ein Feld aus dem Provider des galsato.MarketServer.PriceServer.MSAMarketservice_Price abhängt (siehe auch IsMsApiDependent(FieldsConsumer)
        /// </summary>
        internal bool IsMsApiDependent(string instrument, FieldMetaData fieldMetaData)
        {
            FieldProvider fieldProvider;
            this.GetFieldProvider(fieldMetaData, instrument, out fieldProvider);

            // Calls the provider without checking the resolution result, so fieldProvider can be
            // null for inactive or unresolvable fields; such fields are not dependent.
            return fieldProvider != null && fieldProvider.IsMsApiDependent(instrument, fieldMetaData.Id);
        }

        #endregion MsApi Dependency
	}
}
