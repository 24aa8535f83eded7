/*
 * Puts quote fields, records, chains and pages into caches that the contribution service helper
 * serves, behind one COM-visible store. It also relays the helper's events and starts, stops and
 * queries that helper. Start only creates and watches the settings object. The caches, helper,
 * transaction queue, permissions and scope dictionary are built later, when the settings raise
 * ConfigLoaded or UseDefaultSettings, and ApplySettings then pushes the active settings row into
 * every cache and the helper. Callers either put data directly or collect quote and page changes
 * in named scopes that CommitTransaction replays in order. The quote, chain, page and scope locks
 * are static and shared by every instance, and a commit takes the scope, quote and page locks in
 * that order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xceed.Grid;
using Galsato.DataAnalyticsXL.Logging;

using MarketManager.Data.Contribution.Chains;
using MarketManager.Data.Contribution.Permissions;
using MarketManager.Data.Contribution.Pages;
using MarketManager.Data.Contribution.Quotes;
using MarketManager.Data.Contribution.Settings;
using MarketManager.Data.Contribution.Transactions;
using MarketManager.Data.Contribution.Core;
using static MarketManager.Data.Fields.FieldCache;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;


namespace MarketManager.Data.Contribution
{
    /// <summary>
    /// Because the class interface is None, COM clients reach the store only through the listed
    /// interfaces. The StandardOleMarshalObject base makes calls from other apartments go through
    /// the standard OLE marshaler instead of the free-threaded one.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("4A80717E-E3BA-40a5-A762-76258A32CBE4")]
    public class ContributionStore : StandardOleMarshalObject, Interfaces.IContributionStore, Interfaces.INVContributionStore, Interfaces.IContributionPermission, IDataCoreConsumer
    {
        /// <summary>
        /// GetContributionConfigDir joins this name under the user data path, so a path of D:\Data
        /// becomes D:\Data\Contribution. It is a public static field, so changing it affects later
        /// settings and helper creation in every instance.
        /// </summary>
        public static string ContributionSubDir = "Contribution";

        [ComVisible(false)]
        ContributionDataMode m_contributionDataMode;
        /// <summary>
        /// This is the store-wide fallback that GetActualDataMode substitutes whenever a caller
        /// passes ContributionDataMode.StoreDefault.
        /// </summary>
        public ContributionDataMode ContributionDataMode { get => m_contributionDataMode; set => m_contributionDataMode = value; }

        ContributionDataDeleteMode m_contributionDataDeleteMode = ContributionDataDeleteMode.OnlyExplicit;
        public ContributionDataDeleteMode ContributionDataDeleteMode { get => m_contributionDataDeleteMode; set => m_contributionDataDeleteMode = value; }

        
        /// <summary>
        /// Returns if the contribution store is configured to contribute.
        /// If false, the Store functions "PutField" etc. will NOT contribute and return always false.
        /// </summary>
        public bool CanContribute
        {
            get
            {
                // A missing data core, or a market server that has not started, blocks
                // contribution before the helper is even looked at.
                if (m_dataCore == null || (m_dataCore != null && m_dataCore.IsMarketServerStarted == false))
                {
                    return false;
                }
                else if (m_contributionServiceHelper == null || (m_contributionServiceHelper != null && m_contributionServiceHelper.CanContribute == false))
                {
                    // This branch is reached while the helper has not yet been created by
                    // InitializeContributionStore, or when the helper reports that it cannot
                    // contribute.
                    return false;
                }
                else
                {
                    return true;
                }

            }
        }

        /// <summary>
        /// This flag gates StartContribution. A configuration change clears it, and an accepted
        /// change sets it again. Load failure, default settings, save errors and a configured
        /// initial load also set it.
        /// </summary>
        bool m_canManuallyStartContribtion = false;

        /// <summary>
        /// This event is raised by PutField and PutFieldWithMode. It is raised again, with this
        /// store as sender, whenever the quote cache raises its own quote event.
        /// </summary>
        public event EventHandler<ContributionQuoteCacheEventArgs> ContributionQuoteEvent;
        public event EventHandler<ContributionStoreMessageEventArgs> ContributionStoreMessageEvent;
        public event EventHandler<ContributionStoreStatusChangedEventArgs> ContributionStoreStatusChangedEvent;
        public event EventHandler<ContributionStoreConfigurationChangedEventArgs> ConfigurationChangedEvent;

        /// <summary>
        /// These four events relay the service helper's events unchanged, except that the sender
        /// becomes this store.
        /// </summary>
        public event EventHandler<CoreContributionStateChangedEventArgs> CoreContributionStateChangedEvent;
        public event EventHandler<CoreConfigurationEventArgs> CoreConfigurationEvent;
        public event EventHandler<CoreContributionProcessingEventArgs> CoreContributionProcessingEvent;
        public event EventHandler<CoreContributionThrottleEventArgs> CoreContributionThrottleEvent;

        private string m_userAppDataPath;

        private ContributionQuoteCache m_quoteCache;
        private ContributionChainCache m_chainCache;
        private ContributionPageCache m_pageCache;
        private ContributionTransactionQueue m_transactionQueue;

        ContributionPermission m_permission;
        ContributionSettings m_settings;
        public ContributionSettings Settings { get => m_settings; }
        /// <summary>
        /// Holds the open scopes keyed by identifier. Only InitializeContributionStore creates it,
        /// and every read or change afterwards happens under the static transactionScopeLock.
        /// </summary>
        Dictionary<string, NamedTransactionScope> m_transactionScopes;

        private ContributionServiceHelper m_contributionServiceHelper;

        /// <summary>
        /// The constructor only keeps the arguments. Nothing is loaded or created until Start runs
        /// and the settings report a loaded or default configuration.
        /// </summary>
        public ContributionStore(DataCore dataCore, string userAppDataPath)
        {
            m_userAppDataPath = userAppDataPath;
            m_dataCore = dataCore;
        }

        /// <summary>
        /// Starts the contribution store
        /// </summary>
        public void Start()
        {
            // Creating the settings starts the watch. The rest of the store is built from
            // settings_SettingsEvent, so caches, permissions and scopes stay null until that event
            // arrives.
            CreateSettings();
        }

        /// <summary>
        /// Returns contribution directory
        /// </summary>
        /// <returns></returns>
        private string GetContributionConfigDir()
        {
            // For example, a user data path of D:\Data gives D:\Data\Contribution. The settings
            // and the service helper both use this directory.
            return Path.Combine(m_userAppDataPath, ContributionSubDir);
        }

        /// <summary>
        /// Creates the configuration settings
        /// </summary>
        private void CreateSettings()
        {
            m_settings = new ContributionSettings(GetContributionConfigDir());
            // The handler is attached before ConfigureAndWatch runs, so any event that call raises
            // reaches settings_SettingsEvent.
            m_settings.SettingsEvent += settings_SettingsEvent;
            m_settings.ConfigureAndWatch();
        }

        /// <summary>
        /// Startet kontribution store nachdem configloader check greift.
        /// </summary>
        private void InitializeContributionStore()
        {
            Logger.Instance.Info("Create service helper");

            // The helper must exist first, because the quote, chain and page caches each receive
            // it in their constructors.
            CreateContributionServiceHelper();

            Logger.Instance.Info("Initialize transaction scopes");
            m_transactionScopes = new Dictionary<string, NamedTransactionScope>();

            Logger.Instance.Info("Initialize quote cache");
            m_quoteCache = new ContributionQuoteCache(m_contributionServiceHelper);
            // Removing the handler before adding it leaves exactly one subscription on the new
            // quote cache.
            m_quoteCache.ContributionQuoteEvent -= m_quoteCache_ContributionQuoteEvent;
            m_quoteCache.ContributionQuoteEvent += m_quoteCache_ContributionQuoteEvent;

            Logger.Instance.Info("Initialize chain cache");
            m_chainCache = new ContributionChainCache(m_contributionServiceHelper);

            Logger.Instance.Info("Initialize page cache");
            m_pageCache = new ContributionPageCache(m_contributionServiceHelper);

            Logger.Instance.Info("Initialize transaction queue");
            // The queue is built on the user data path itself, not on the Contribution
            // subdirectory. Dispose releases it later.
            m_transactionQueue = new ContributionTransactionQueue(m_userAppDataPath);
            m_transactionQueue.Initialize();


            Logger.Instance.Info("Initialize permissions");
            m_permission = new ContributionPermission(m_dataCore);


            // Only a configured settings object enables manual start here. Otherwise the flag
            // keeps whatever value the settings handler gave it.
            if (m_settings.Configured)
            {
                
                Logger.Instance.Info("Set operating mode to: " + ContributionOperatingMode.Running);
                m_canManuallyStartContribtion = true;
                Logger.Instance.Info("Created");
                // The relay handler is called directly, so subscribers receive the helper's
                // current state once even though the helper raised no change.
                m_contributionServiceHelper_CoreContributionStateChangedEvent(this, new CoreContributionStateChangedEventArgs(m_contributionServiceHelper.State, string.Empty));
            }            
        }

        /// <summary>
        /// Event handler for quote cache
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_quoteCache_ContributionQuoteEvent(object sender, ContributionQuoteCacheEventArgs e)
        {
            if (this.ContributionQuoteEvent != null)
            {
                ContributionQuoteEvent(this, e);
            }
        }

        /// <summary>
        /// Creates the contribution serive helper and subscribes to its events.
        /// </summary>
        private void CreateContributionServiceHelper()
        {
            // The helper reads the same Contribution directory as the settings object.
            m_contributionServiceHelper = new ContributionServiceHelper(m_dataCore, GetContributionConfigDir());
            m_contributionServiceHelper.CoreContributionStateChangedEvent += m_contributionServiceHelper_CoreContributionStateChangedEvent;
            m_contributionServiceHelper.CoreConfigurationEvent += m_contributionServiceHelper_CoreConfigurationEvent;
            m_contributionServiceHelper.CoreContributionProcessingEvent += m_contributionServiceHelper_CoreContributionProcessingEvent;
            m_contributionServiceHelper.CoreContributionThrottleEvent += m_contributionServiceHelper_CoreContributionThrottleEvent;
        }

        /// <summary>
        /// Event handler for contribution helper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_contributionServiceHelper_CoreContributionThrottleEvent(object sender, CoreContributionThrottleEventArgs e)
        {
            if (CoreContributionThrottleEvent != null)
            {
                CoreContributionThrottleEvent(this, e);
            }
        }

        /// <summary>
        /// Event handler for contribution helper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_contributionServiceHelper_CoreContributionStateChangedEvent(object sender, CoreContributionStateChangedEventArgs e)
        {
            if (CoreContributionStateChangedEvent != null)
            {
                CoreContributionStateChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Event handler for contribution helper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_contributionServiceHelper_CoreContributionProcessingEvent(object sender, CoreContributionProcessingEventArgs e)
        {
            // This is logged on every processing event, even when no subscriber is attached.
            Logger.Instance.Info("Contribution processing event. FailType: " + e.Fail + " Core state: " + e.State + " Message: " + e.Message);
            if (CoreContributionProcessingEvent != null)
            {
                CoreContributionProcessingEvent(this, e);
            }
        }

        /// <summary>
        /// Event handler for contribution helper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_contributionServiceHelper_CoreConfigurationEvent(object sender, CoreConfigurationEventArgs e)
        {
            // Each configuration event is logged with its name, field and message before it is
            // relayed, whether or not anyone listens.
            Logger.Instance.Info("Contribution configuration event. ConfigName: " + e.ConfigName + " ConfigField: " + e.Field + " Message: " + e.Message);
            if (CoreConfigurationEvent != null)
            {
                CoreConfigurationEvent(this, e);
            }
        }

        /// <summary>
        /// Event handler for contribution settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void settings_SettingsEvent(object sender, SetttingsEventArgs e)
        {
            // Every settings event is logged first and then dispatched by type. A type not matched
            // below is only logged.
            Logger.Instance.Info("Contribution settings: " + e.Type + " - " + e.Message);

            if (e.Type == SetttingsEventArgs.EventType.ConfigLoaded)
            {
                // Initialization must come before ApplySettings, which calls into the quote, page
                // and chain caches and the helper that InitializeContributionStore creates.
                // Reversed, those fields would still be null.
                InitializeContributionStore();
                ApplySettings(); // apply initial settings
            }
            else if (e.Type == SetttingsEventArgs.EventType.ConfigChanged)
            {
                // Manual start stays blocked while the changed settings are applied. It remains
                // blocked if ApplySettings finds no active configuration.
                m_canManuallyStartContribtion = false;
                
                FireContributionStoreMessage("Contribution paused due a configuration change.", ContributionStoreMessageType.Information);
                if (ContributionStoreStatusChangedEvent != null)
                {
                    ContributionStoreStatusChangedEvent(this, new ContributionStoreStatusChangedEventArgs(ContributionStoreStatusChangedEventArgs.StoreState.Paused));
                }

                // If the settings are accepted, the store reports Running again. If they are
                // rejected, it stays Paused, and ApplySettings has already sent an error message.
                if (ApplySettings()) // If settings are accepted, reactivate paused contribution store
                {
                    m_canManuallyStartContribtion = true;
                    FireContributionStoreMessage("Contribution resumed after a configuration change.", ContributionStoreMessageType.Information);
                    if (ContributionStoreStatusChangedEvent != null)
                    {
                        ContributionStoreStatusChangedEvent(this, new ContributionStoreStatusChangedEventArgs(ContributionStoreStatusChangedEventArgs.StoreState.Running));
                    }
                }

                // Subscribers receive the changed settings object whether or not the new settings
                // were accepted.
                if (ConfigurationChangedEvent != null)
                {
                    ConfigurationChangedEvent(this, new ContributionStoreConfigurationChangedEventArgs(m_settings));
                }   
            }
            else if (e.Type == SetttingsEventArgs.EventType.ConfigLoadFailed)
            {
                // Start is allowed here, but this branch does not call
                // InitializeContributionStore. The helper may therefore still be null, in which
                // case StartContribution does nothing.
                m_canManuallyStartContribtion = true;

                FireContributionStoreMessage("Contribution stopped after configuration load. See logfile for further informations.", ContributionStoreMessageType.Error);                
            }
            else if (e.Type == SetttingsEventArgs.EventType.UseDefaultSettings)
            {
                // Default settings follow the same initialize-then-apply order as ConfigLoaded,
                // after a warning that no settings were found.
                m_canManuallyStartContribtion = true;
                FireContributionStoreMessage("Contribution stopped. No settings found. Use default settings.", ContributionStoreMessageType.Warning);
                InitializeContributionStore();
                ApplySettings(); // apply initial settings
            }
            else if (e.Type == SetttingsEventArgs.EventType.ConfigSaveError)
            {
                m_canManuallyStartContribtion = true;

                FireContributionStoreMessage("Could not save contribution settings. See logfile for further information.", ContributionStoreMessageType.Warning);
                
            }
        }

        /// <summary>
        /// Applies the settings
        /// </summary>
        private bool ApplySettings()
        {
            // A null row means no active configuration. The caches and helper are then not called
            // and keep their previous settings.
            ContributionSettings.SettingsRow activeSettings = m_settings.GetActiveSettings();

            bool configurationOk = false;
            if (activeSettings == null)
            {
                FireContributionStoreMessage("Contribution stopped due a configuration error." + Environment.NewLine + "No active configuration could be found.", ContributionStoreMessageType.Error);
                configurationOk = false;
            }
            else
            {
                Logger.Instance.Info("Contribution: Active configuration is now: " + activeSettings.Name);
                configurationOk = true;
                FireContributionStoreMessage("Active contribution configuration is set to: " + activeSettings.Name, ContributionStoreMessageType.Information);
            }

            if (configurationOk)
            {
                // Every consumer receives the same row name, row and fail reaction: the quote,
                // page and chain caches first, then the helper.
                m_quoteCache.ApplySettings(activeSettings.Name, activeSettings, m_settings.GetFailReaction());
                m_pageCache.ApplySettings(activeSettings.Name, activeSettings, m_settings.GetFailReaction());
                m_chainCache.ApplySettings(activeSettings.Name, activeSettings, m_settings.GetFailReaction());

                m_contributionServiceHelper.ApplySettings(activeSettings.Name, activeSettings, m_settings.GetFailReaction());
            }

            return configurationOk;
        }

        
        /// <summary>
        /// broadcasts status message
        /// </summary>
        /// <param name="message"></param>
        private void FireContributionStoreMessage(string message, ContributionStoreMessageType type)
        { 
            if (ContributionStoreMessageEvent != null)
            {
                ContributionStoreMessageEvent(this, new ContributionStoreMessageEventArgs(message, type));
            }
        }

        /// <summary>
        /// Returns actual dataMode depending on DataMode parameter and the overall settings
        /// </summary>
        /// <param name="dataMode"></param>
        /// <returns></returns>
        private ContributionDataMode GetActualDataMode(ContributionDataMode dataMode)
        {
            // For example, with the store mode set to OnlyChanges, StoreDefault resolves to
            // OnlyChanges, while an explicit All is returned as All.
            if (dataMode == ContributionDataMode.StoreDefault)
            {
                return m_contributionDataMode;
            }
            else
            {
                return dataMode;
            }
        }

        #region TRANSACTION SCOPES

        // IContributionStore
        #region IContributionStore
        /// <summary>
        /// Begins a transaction. All changes to the contribution cache until "commit transaction" called take not affect.
        /// </summary>
        /// <param name="identifier">Unique descriptive transaction identifier</param>
        /// <returns></returns>
        public NamedTransactionScope BeginTransaction(string identifier)
        {
            // Null is returned when the identifier is already in use, so a duplicate Begin neither
            // replaces nor returns the open scope; GetTransactionScope fetches it instead.
            NamedTransactionScope transactionScope = null;
            lock (transactionScopeLock)
            {
                // The dictionary exists only after InitializeContributionStore. A null identifier
                // makes ContainsKey throw ArgumentNullException.
                if (m_transactionScopes.ContainsKey(identifier) == false)
                {
                    transactionScope = new NamedTransactionScope(identifier);
                    m_transactionScopes.Add(identifier, transactionScope);
                }
            }
            return transactionScope;
        }
        #endregion

        // INVContributionStore
        #region INVContributionStore
        /// <summary>
        /// Returns true if transation scope with manager transaction key exists otherwise fale
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public bool ContainsTransactionScope(string identifier)
        {
            bool contains = false;
            lock (transactionScopeLock)
            {
                if (m_transactionScopes.ContainsKey(identifier))
                {
                    contains = true;
                }
            }
            return contains;
        }

        /// <summary>
        /// Returns the transaction scope with the given identifier, otherwise null
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public NamedTransactionScope GetTransactionScope(string identifer)
        {
            NamedTransactionScope transactionScope = null;
            lock (transactionScopeLock)
            {
                // TryGetValue leaves transactionScope null when the identifier is unknown, so
                // unknown names return null.
                m_transactionScopes.TryGetValue(identifer, out transactionScope);
            }
            return transactionScope;
        }
        #endregion 


        #region Transactions

        /// <summary>
        /// Commits all transactions to the quote cache
        /// </summary>
        /// <param name="identifier">Transaction identifier used to begin transaction</param>
        /// <returns></returns>
        public TransactionResult CommitTransaction(string identifier)
        {
            NamedTransactionScope transactionScope = null;
            TransactionResult result = new TransactionResult();
            bool scopeExists = false;
            // The lookup and the failure message are handled under the scope lock. The lock is
            // released before the overload takes it again together with the quote lock.
            lock (transactionScopeLock)
            {
                if (m_transactionScopes.TryGetValue(identifier, out transactionScope))
                {
                    scopeExists = true;                    
                }
                else
                {
                    // An unknown identifier yields a failed result with this message. The warning
                    // is logged only when LogEnabled is set.
                    result.SetSuccess(false);
                    result.SetErrorMessage("No transaction with identifier: " + identifier);
                    if (LogEnabled)
                    {
                        Logger.Instance.Warn("CommitTransaction failed: " + result.ErrorMessage, "CommitTransaction");
                    }
                }
            }
            if (scopeExists && transactionScope != null)
            {
                return CommitTransaction(transactionScope);
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Commits all transactions to the quote cache
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public TransactionResult CommitTransaction(NamedTransactionScope transactionScope)
        {
            TransactionResult result = new TransactionResult();
            // The result starts as a failure, so a null scope returns false without taking any
            // lock.
            result.SetSuccess(false);

            if (transactionScope != null)
            {
                // The locks are taken in the order scope, quote, then page for each page
                // transaction. PutPage and the direct put methods each take only one of these
                // locks.
                lock (transactionScopeLock)
                {                
                    lock (quoteLockObject)
                    {
                        if (LogEnabled)
                        {
                            Logger.Instance.Info("Begin commit transaction: '" + transactionScope.Identifier + "'");
                        }

                        // Success is preset, so an empty scope commits successfully and is
                        // removed. Each quote or page transaction then overwrites the flag. A
                        // transaction of any other type leaves the previous value in place.
                        result.SetSuccess(true);
                        foreach (ContributionTransaction transaction in transactionScope.Transactions)
                        {
                            if (transaction is ContributionQuoteTransaction)
                            {
                                ContributionQuoteTransaction quoteTransaction = transaction as ContributionQuoteTransaction;

                                // This goes straight to the quote cache, so PutFieldInternal's
                                // empty-input checks and ContributionQuoteEvent do not apply. The
                                // transaction's mode is resolved against the store default.
                                result.SetSuccess(m_quoteCache.PutField(quoteTransaction.Instrument, quoteTransaction.Exchange, quoteTransaction.SecType, quoteTransaction.FieldId, quoteTransaction.Value, quoteTransaction.Destination, quoteTransaction.Precision, GetActualDataMode(transaction.DataMode)));

                                // The details are logged after the put, so a failed transaction is
                                // logged here and again as a warning below.
                                if (LogEnabled)
                                {
                                    Logger.Instance.Info("Process Transaction: " + Environment.NewLine +
                                    "Instrument: " + quoteTransaction.Instrument + Environment.NewLine +
                                    "Exchange: " + quoteTransaction.Exchange + Environment.NewLine +
                                    "SecType: " + quoteTransaction.SecType.ToString() + Environment.NewLine +
                                    "FieldID: " + quoteTransaction.FieldId + Environment.NewLine +
                                    "Value: " + quoteTransaction.Value.ToString() + Environment.NewLine +
                                    "Destination: " + quoteTransaction.Destination + Environment.NewLine +
                                    "Precision: " + quoteTransaction.Precision + Environment.NewLine);
                                }

                                if (result.Success == false)
                                {
                                    result.SetErrorMessage("QuoteTransaction failed. Instrument: " + quoteTransaction.Instrument + Environment.NewLine +
                                    "Exchange: " + quoteTransaction.Exchange + Environment.NewLine +
                                    "SecType: " + quoteTransaction.SecType.ToString() + Environment.NewLine +
                                    "FieldID: " + quoteTransaction.FieldId + Environment.NewLine +
                                    "Value: " + quoteTransaction.Value.ToString() + Environment.NewLine +
                                    "Destination: " + quoteTransaction.Destination + Environment.NewLine +
                                    "Precision: " + quoteTransaction.Precision + Environment.NewLine);
                                    if (LogEnabled)
                                    {
                                        Logger.Instance.Warn(result.ErrorMessage, "CommitTransaction");
                                    }
                                }
                            }
                            else if (transaction is ContributionPageTransaction)
                            {
                                ContributionPageTransaction pageTransaction = transaction as ContributionPageTransaction;

                                // The page lock is taken here, inside the scope lock and the
                                // quote lock held above.
                                lock (pageLockObject)
                                {
                                    // PutPageInternal resolves the transaction's raw DataMode
                                    // itself. It returns false when CanContribute is false, which
                                    // ends the commit at this page.
                                    result.SetSuccess(PutPageInternal(pageTransaction.Page, pageTransaction.PageType, pageTransaction.DataMode));
                                }

                                if (result.Success == false)
                                {
                                    result.SetErrorMessage("PageTransaction failed. Identifier: " + pageTransaction.Page.GetId() + Environment.NewLine +
                                    "Exchange: " + pageTransaction.Exchange + Environment.NewLine +
                                    "Destination: " + pageTransaction.Destination + Environment.NewLine);
                                    if (LogEnabled)
                                    {
                                        Logger.Instance.Warn(result.ErrorMessage, "CommitTransaction");
                                    }
                                }
                            }

                            // For example, with three quote transactions where the second fails:
                            // the first is already in the cache, the third is never tried, and the
                            // scope stays registered with all three transactions.
                            if (result.Success == false)
                            {
                                // stop here
                                break;
                            }
                        }

                        // Only a full success empties the scope and removes it from the
                        // dictionary, which frees the identifier for a new BeginTransaction.
                        if (result.Success)
                        {
                            transactionScope.Transactions.Clear(); // Clear transactions
                            m_transactionScopes.Remove(transactionScope.Identifier); // remove from scope cache
                        }

                        if (LogEnabled)
                        {
                            Logger.Instance.Info("End commit transaction: '" + transactionScope.Identifier + "' with result: " + result.Success);
                        }

                        return result;
                    }
                }
            }
            else
            {
                return result;
            }
        }

        #endregion
        #endregion

        #region Quote methods

        #region PUT methods

        /// <summary>
        /// This lock is static, so every ContributionStore in the process serializes quote cache
        /// access on the same object.
        /// </summary>
        [ComVisible(false)]
        static object quoteLockObject = new object();

        /// <summary>
        /// Puts a field value into the quote cache
        /// </summary>
        public bool PutField(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision)
        {
            QuoteContributionResult result;
            lock (quoteLockObject)
            {
                // StoreDefault makes this put follow the store-wide ContributionDataMode.
                result = PutFieldInternal(instrument, exchange, secType, fieldId, value, destination, precision, ContributionDataMode.StoreDefault);
            }
            // The event is raised after the lock is released, so handlers never run inside it. It
            // fires for every call, including rejected input, with the result describing the
            // outcome.
            if (ContributionQuoteEvent != null)
            {
                ContributionQuoteEvent(this, new ContributionQuoteCacheEventArgs(instrument, fieldId, value, result));
            }

            return result.Success;
        }

        /// <summary>
        /// Puts a field value into the quote cache with a certain update mode.
        /// </summary>      
        public bool PutFieldWithMode(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision, ContributionDataMode dataMode)
        {
            QuoteContributionResult result;
            lock (quoteLockObject)
            {
                // An explicit dataMode is used as given, unless it is StoreDefault.
                result = PutFieldInternal(instrument, exchange, secType, fieldId, value, destination, precision, dataMode);
            }
            if (ContributionQuoteEvent != null)
            {
                ContributionQuoteEvent(this, new ContributionQuoteCacheEventArgs(instrument, fieldId, value, result));
            }

            return result.Success;
        }

        /// <summary>
        /// Puts a field value into the quote cache with a certain update mode.
        /// </summary>
        private QuoteContributionResult PutFieldInternal(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision, ContributionDataMode dataMode)
        {
            QuoteContributionResult result = new QuoteContributionResult();

            // An empty instrument or field id, or a null value, returns the new result unchanged
            // without calling the cache. Exchange and destination are not checked here.
            if (string.IsNullOrEmpty(instrument) == false && string.IsNullOrEmpty(fieldId) == false && value != null)
            {
                result.ActionType = ContributionActionType.TryPut;
                result.Success = m_quoteCache.PutField(instrument, exchange, secType, fieldId, value, destination, precision, GetActualDataMode(dataMode));                
            }

            return result;
        }

        /// <summary>
        /// Puts multiple field values. The lengths of the fields and values arrays have to match
        /// </summary>
        private QuoteContributionResult PutRecordInternal(string instrument, string exchange, int secType, string[] fieldIds, object[] values, string destination, int precision, ContributionDataMode dataMode)
        {
            QuoteContributionResult result = new QuoteContributionResult();
            result.ActionType = ContributionActionType.TryPut;
            // Records require a non-empty instrument, exchange and destination. The field and
            // value arrays go to the cache as given, so the caller must keep their lengths equal.
            if (string.IsNullOrEmpty(instrument) == false && string.IsNullOrEmpty(exchange) == false && string.IsNullOrEmpty(destination) == false)
            {                
                result.Success = m_quoteCache.PutFields(instrument, exchange, secType, fieldIds, values, destination, precision, GetActualDataMode(dataMode));                
            }

            return result;
        }


        /// <summary>
        /// This private overload is selected by the public QuoteRecord PutRecord and only forwards
        /// to PutRecordWithMode.
        /// </summary>
        private bool PutRecord(string instrument, string exchange, int secType, string[] fieldIdList, object[] values, string destination, int Precision, ContributionDataMode dataMode)
        {
            return PutRecordWithMode(instrument, exchange, secType, fieldIdList, values, destination, Precision, dataMode);
        }

        private bool PutRecordWithMode(string instrument, string exchange, int secType, string[] fieldIdList, object[] values, string destination, int Precision, ContributionDataMode dataMode)
        {
            // Record puts are refused up front when CanContribute is false, before any lock is
            // taken. No ContributionQuoteEvent is raised for records on either path.
            if (CanContribute == false)
            {
                return false;
            }
            bool success = false;
            lock (quoteLockObject)
            {
                success = PutRecordInternal(instrument, exchange, secType, fieldIdList, values, destination, Precision, dataMode).Success;
            }
            return success;
            
        }
        #endregion

        #region DELETE methods

        /// <summary>
        /// Deletes instrument
        /// </summary>
        /// <param name="instrument"></param>
        /// <returns></returns>
        public bool DeleteInstrument(string instrument, string exchange, int secType, string destination)
        {
            bool success = false;
            lock (quoteLockObject)
            {
                // Success only reflects that the instrument was non-empty. The cache call returns
                // nothing, so its outcome is not reported.
                if (string.IsNullOrEmpty(instrument) == false)
                {
                    m_quoteCache.DeleteInstrument(instrument, exchange, secType, destination);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Deletes the field for a given instrument.
        /// Other fields are unaffected.
        /// </summary>
        public bool DeleteFieldForInstrument(string instrument, string exchange, int secType, string destination, string fieldId)
        {
            bool success = false;
            lock (quoteLockObject)
            {
                // Both the instrument and the field id must be non-empty. Other fields of the
                // instrument are left to the cache call.
                if (string.IsNullOrEmpty(instrument) == false && string.IsNullOrEmpty(fieldId) == false)
                {
                    m_quoteCache.DeleteFieldForInstrument(instrument, exchange, secType, destination, fieldId);
                    success = true;
                }
            }
            
            return success;
        }
        #endregion

        #region GET methods

        #endregion

        /// <summary>
        /// Returns all instruments of a chain
        /// </summary>
        /// <returns></returns>
        public string[] GetChainInstruments(string chainIdentifier)
        {
            string[] instruments = null;
            lock (chainLockObject)
            {
                // An empty identifier returns null rather than an empty array. Otherwise the chain
                // cache's answer is returned as is.
                if (string.IsNullOrEmpty(chainIdentifier) == false)
                {
                    instruments = m_chainCache.InstrumentsFromChain(chainIdentifier);
                }
            }
            return instruments;
        }

        /// <summary>
        /// Deletes chain
        /// </summary>
        /// <param name="chainIdentifier"></param>
        /// <param name="exchange"></param>
        /// <param name="secType"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public bool DeleteChain(string chainIdentifier, string exchange, int secType, string destination)
        {
            bool success = false;
            lock (chainLockObject)
            {
                // Only the identifier reaches the chain cache. Exchange, secType and destination
                // have no effect on the result.
                success = m_chainCache.DeleteChain(chainIdentifier);
            }
            return success;
        }

        /// <summary>
        /// Get field
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="exchange"></param>
        /// <param name="secType"></param>
        /// <param name="destination"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public object GetField(string instrument, string exchange, int secType, string destination, string fieldId)
        {
            object fieldValue = null;
            lock (quoteLockObject)
            {
                // Reading takes the same quote lock as puts, deletes and commits, so it waits for
                // any of those running through this class.
                fieldValue = m_quoteCache.GetField(instrument, exchange, secType, destination, fieldId);
            }
            return fieldValue;
        }

        #endregion


        /// <summary>
        /// This property is static and off by default. It switches transaction logging for all
        /// stores at once.
        /// </summary>
        public static bool LogEnabled { get; set; } = false;


        /// <summary>
        /// Clean up
        /// </summary>
        private bool disposed;
        public void Dispose()
        {
            if (!disposed)
            {
                // Only the transaction queue is released, and it exists only after
                // InitializeContributionStore. The disposed flag turns repeat calls into no-ops.
                m_transactionQueue.Dispose();
                disposed = true;
            }
        }


        #region IDynamicRequestAllowed    
        public bool GetUserAllowed(string user)
        {
            // Every permission query goes to the ContributionPermission built in
            // InitializeContributionStore, which is null until then.
            return m_permission.GetUserAllowed(user);
        }
        public bool GetExchangeAllowed(string exchange)
        {
            return m_permission.GetExchangeAllowed(exchange);
        }
        public bool GetInstrumentAllowed(string instrument)
        {
            return m_permission.GetInstrumentAllowed(instrument);
        }
        public bool GetDestinationAllowed(string destination)
        {
            return m_permission.GetDestinationAllowed(destination);
        }

        public ContributionInstrument[] GetPermissionedInstruments()
        {
            return m_permission.GetPermissionedInstruments();
        }

        public ContributionExchange[] GetPermissionedExchanges()
        {
            return m_permission.GetPermissionedExchanges();
        }

        public ContributionDestination[] GetPermissionedDestinations()
        {
            return m_permission.GetPermissionedDestinations();
        }

        public bool GetContributionEnabled()
        {
            return m_permission.GetContributionEnabled();
        }
        #endregion






        #region ARRAY PUT WRAPPER METHODS - Syntactic sugar - nothing new here
        /// <summary>
        /// Puts a complete record into the quotecache
        /// </summary>
        public bool PutRecord(string instrument, string exchange, int secType, QuoteRecord record, string destination, int precision, ContributionDataMode dataMode)
        {
            bool success = false;
            if (record != null)
            {
                // A null record returns false without a put. Otherwise the record's field list and
                // value list become the parallel arrays checked by PutRecordInternal.
                success = PutRecord(instrument, exchange, secType, record.GetFieldList(), record.GetValueList(), destination, precision, dataMode);
            }
            return success;
        }

        public bool PutRecordWithMode(string instrument, string exchange, int secType, QuoteRecord record, string destination, int precision, ContributionDataMode dataMode)
        {
            bool success = false;
            if (record != null)
            {
                // This behaves the same as PutRecord above. Both end in PutRecordWithMode, so
                // CanContribute is checked either way.
                success = PutRecordWithMode(instrument, exchange, secType, record.GetFieldList(), record.GetValueList(), destination, precision, dataMode);
            }
            return success;
        }

        #endregion

        #region RECORD METHODS

        public QuoteRecord CreateQuoteRecord()
        {
            return new QuoteRecord();
        }

        #endregion



        #region Chains

        /// <summary>
        /// The dataMode, exchange and destination are not used. The chain is rebuilt from the array
        /// and stored in the cache under its identifier.
        /// </summary>
        public bool PutChain(string chainIdentifier, string chainDescription, string[] chainInstruments, string exchange, string destination, ContributionDataMode dataMode)
        {
            bool success = false;
            lock (chainLockObject)
            {
                if (string.IsNullOrEmpty(chainIdentifier) == false)
                {
                    ContributionChainList chain = new ContributionChainList(chainIdentifier, chainDescription);
                    // Positions count only non-empty entries. For example, instruments A, empty, B
                    // store A at 0 and B at 1 with no gap.
                    uint chainPosCounter = 0;
                    // Once a non-empty identifier is accepted, chainInstruments must be non-null,
                    // because its Length is read here.
                    for (int i = 0; i < chainInstruments.Length; i++)
                    {
                        if (string.IsNullOrEmpty(chainInstruments[i]) == false)
                        {
                            chain.PutInstrument(chainPosCounter, chainInstruments[i]);

                            chainPosCounter++;
                        }
                    }
                    m_chainCache.PutChain(chainIdentifier, chain);
                    success = true;
                }
            }
            return success;
        }

        #endregion


        /// <summary>
        /// The chain, page and scope locks are static like the quote lock, so they are shared
        /// across all instances.
        /// </summary>
        [ComVisible(false)]
        static object chainLockObject = new object();

        [ComVisible(false)]
        static object pageLockObject = new object();

        [ComVisible(false)]
        static object transactionScopeLock = new object();


        #region IContributionStore methods

        #region Data Core        

        DataCore m_dataCore;
        /// <summary>
        /// This is settable. CanContribute reads the current value, while ContributionPermission
        /// and the helper keep the instance they were given at initialization.
        /// </summary>
        public DataCore DataCore { get => m_dataCore; set => m_dataCore = value; }

        #endregion

        #region IContributionStore


        #region Pages
        /// <summary>
        /// PageAdded fires from PutPageInternal for ids the cache does not know yet. PageRegistered
        /// fires only from RegisterPage.
        /// </summary>
        public event EventHandler<PageUpdateEventArgs> PageUpdate;
        public event EventHandler<PageCheckEventArgs> PageCheck;
        public event EventHandler<PageRemovedEventArgs> PageRemoved;
        public event EventHandler<PageAddEventArgs> PageAdded;
        public event EventHandler<PageAddEventArgs> PageRegistered;
        public IContributionPage GetPage(string identifier)
        {
            IContributionPage ipage = null; 
            lock (pageLockObject)
            {
                // GetOrCreate returns the cached page, and creates one for an unknown identifier,
                // while holding the page lock.
                ipage = m_pageCache.GetOrCreate(identifier);
            }
            return ipage;
        }

        public IContributionPage CreateNonCachedPage(string identifier)
        {
            // This runs without the page lock, unlike GetPage.
            IContributionPage ipage = m_pageCache.CreateNonCachedPage(identifier);
            return ipage;
        }

        /// <summary>
        /// Fires page registered event and returns the cached page
        /// </summary>
        /// <param name="identifier"></param>
        public IContributionPage RegisterPage(string identifier)
        {
            // The event is raised before the page is fetched or created, and that cache call runs
            // outside the page lock.
            if (PageRegistered != null)
            {
                PageRegistered(this, new PageAddEventArgs(identifier, DateTime.Now));
            }
            return m_pageCache.GetOrCreate(identifier);
        }

        /// <summary>
        /// Puts a page into the page cache
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public bool PutPage(IContributionPage page, MarketManager.Data.Contribution.Pages.PageType pageType, ContributionDataMode dataMode)
        {

            bool success = false;
            lock (pageLockObject)
            {
                // PutPageInternal takes no lock of its own. Both this method and CommitTransaction
                // hold the page lock around it.
                success = PutPageInternal(page, pageType, dataMode);
            }
            return success;
        }

        private bool PutPageInternal(IContributionPage page, MarketManager.Data.Contribution.Pages.PageType pageType, ContributionDataMode dataMode)
        {
           
            bool success = false;
            // PageAdded is raised for an id the cache does not know yet, even when contribution is
            // off and nothing gets stored.
            if (m_pageCache.PageExists(page.GetId()) == false)
            {
                if (PageAdded != null)
                {
                    PageAdded(this, new PageAddEventArgs(page.GetId(), DateTime.Now));
                }
            }


            // When CanContribute is false, the method returns false and neither PageCheck nor
            // PageUpdate fires.
            if (CanContribute)
            {
                bool updated = false;
                ContributionDataMode fixedDataMode = GetActualDataMode(dataMode);
                // All replaces the whole page and always counts as an update. OnlyChanges stores
                // only the differing cells and succeeds even with none. Any other resolved mode
                // stores nothing and returns false, but still records the check time and raises
                // PageCheck.
                if (fixedDataMode == ContributionDataMode.All)
                {
                    success = m_pageCache.PutCompletePage(page.GetId(), page, pageType);
                    updated = true;
                }
                else if (fixedDataMode == ContributionDataMode.OnlyChanges)
                {
                    List<PageCell> changeList;
                    changeList = m_pageCache.PutPageDifferences(page.GetId(), page, pageType);
                    success = true;
                    // For example, a diff of zero cells leaves success true and updated false, so
                    // PageCheck fires but PageUpdate and the contribution time do not.
                    if (changeList.Count > 0)
                    {
                        updated = true;
                    }
                }

                // The check time is set on every call that gets past CanContribute, whether or not
                // the content changed.
                m_pageCache.SetLastUpdateCheck(page.GetId(), DateTime.Now);

                if (PageCheck != null)
                {
                    PageCheck(this, new PageCheckEventArgs(page.GetId(), page.GetLastUpdateCheck()));
                }

                if (updated)
                {
                    // Both events take their time from GetLastUpdateCheck on the passed page, not
                    // from the DateTime.Now values written to the cache.
                    m_pageCache.SetLastContributionTime(page.GetId(), DateTime.Now);
                    if (PageUpdate != null)
                    {
                        PageUpdate(this, new PageUpdateEventArgs(page.GetId(), page.GetLastUpdateCheck()));
                    }
                }
            }

            return success;
        }
        /// <summary>
        /// Removes a page from the page cache
        /// </summary>
        /// <param name="PageId"></param>
        /// <returns></returns>
        public bool RemovePage(string PageId)
        {
            bool success = false;
            lock (pageLockObject)
            {
                // An empty id skips the cache and returns false.
                if (string.IsNullOrEmpty(PageId) == false)
                {
                    m_pageCache.RemovePage(PageId);
                    success = true;
                }
            }
            // PageRemoved is raised after the lock is released and on every call, including an
            // empty id that removed nothing.
            if (PageRemoved != null)
            {
                PageRemoved(this, new PageRemovedEventArgs(PageId));
            }
            return success;
        }
        public bool PageExists(string PageId)
        {
            // This reads the cache without the page lock.
            return m_pageCache.PageExists(PageId);
        }
        #endregion       

        #endregion
        #endregion

        #region IContributionController methods

        /// <summary>
        /// Starts the contribution process
        /// </summary>
        public void StartContribution()
        {
            // Both the manual-start flag and the helper are required. Otherwise the call is
            // ignored without any message.
            if (m_canManuallyStartContribtion && m_contributionServiceHelper != null)
            {
                m_contributionServiceHelper.UserTriggerdStart();
            }
        }

        /// <summary>
        /// Stops the contribution process
        /// </summary>
        public void StopContribution()
        {
            // Stop is forwarded regardless of the start flag, once the helper exists.
            if (m_contributionServiceHelper != null)
            {
                m_contributionServiceHelper.UserTriggerdStop();
            }
        }

        /// <summary>
        /// Returns the state of the contribution controller
        /// </summary>
        /// <returns></returns>
        public StateType GetState()
        {
            if (m_contributionServiceHelper == null)
            {
                // NotApplicable means the settings have not yet led to
                // InitializeContributionStore, so no helper exists.
                return StateType.NotApplicable;
            }
            else
            {
                return m_contributionServiceHelper.State;
            }            
        }

        /// <summary>
        /// Returns the fail state of the contribution controller
        /// </summary>
        /// <returns></returns>
        public FailType GetFailState()
        {
            if (m_contributionServiceHelper == null)
            {
                return FailType.NotApplicable;
            }
            else
            {
                return m_contributionServiceHelper.Fail;
            }            
        }

        #endregion

        #region Statistic Methods

        /// <summary>
        /// Returns request statistic for quotes
        /// </summary>
        /// <returns></returns>
        public ContributionRequestStatistic[] GetQuoteStatistics()
        {
            if (m_contributionServiceHelper != null)
            {
                // ToArray returns a new array of the helper's statistics. The method returns null,
                // not an empty array, before the helper exists.
                return m_contributionServiceHelper.GetQuoteStatistics().ToArray();
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Returns request statistic for pages
        /// </summary>
        /// <returns></returns>
        public ContributionRequestStatistic[] GetPageStatistics()
        {
            if (m_contributionServiceHelper != null)
            {
                // This behaves like GetQuoteStatistics: a fresh array from the helper, or null
                // before initialization.
                return m_contributionServiceHelper.GetPageStatistics().ToArray();
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Shuts the service down
        /// </summary>
        public void Shutdown()
        {
            if (m_contributionServiceHelper != null)
            {
                // Only the helper is shut down here. The transaction queue is released separately
                // by Dispose.
                m_contributionServiceHelper.Shutdown();
            }
        }
        #endregion
    }
}
