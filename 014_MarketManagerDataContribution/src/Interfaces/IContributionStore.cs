using System;
using System.Linq;
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Pages;
using MarketManager.Data.Contribution.Permissions;
using MarketManager.Data.Contribution.Quotes;
using MarketManager.Data.Contribution.Settings;
using MarketManager.Data.Contribution.Transactions;

namespace MarketManager.Data.Contribution.Interfaces
{
    /// <summary>
    /// Represents the internally used interface which
    /// is used by the server object and the (core) consuming objects.
    /// 
    /// NOTE: we are using an all private interface to hide away the event methods and .NET only operations.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface INVContributionStore
    {

        //
        // Page events
        //

        event EventHandler<PageUpdateEventArgs> PageUpdate;

        /// <summary>
        /// Raised when a page leaves the store. This interface is not COM-visible, so only .NET
        /// consumers can subscribe to these events.
        /// </summary>
        event EventHandler<PageRemovedEventArgs> PageRemoved;

        /// <summary>
        /// Page check notifications use their own argument type, separate from update and removal,
        /// so handlers can tell the three apart.
        /// </summary>
        event EventHandler<PageCheckEventArgs> PageCheck;

        /// <summary>
        /// PageAdded and PageRegistered share PageAddEventArgs. A handler attached to both cannot
        /// tell them apart from the argument type alone and must rely on which event it subscribed
        /// to.
        /// </summary>
        event EventHandler<PageAddEventArgs> PageAdded;

        /// <summary>
        /// Registration here matches RegisterPage on IContributionStore, which puts a page into the
        /// cache.
        /// </summary>
        event EventHandler<PageAddEventArgs> PageRegistered;

        //
        // Quote events
        //

        event EventHandler<ContributionQuoteCacheEventArgs> ContributionQuoteEvent;

        //
        // Message events
        //

        event EventHandler<ContributionStoreMessageEventArgs> ContributionStoreMessageEvent;

        /// <summary>
        /// Status changes are separate from plain store messages. Subscribers that track state
        /// should listen here rather than parse message events.
        /// </summary>
        event EventHandler<ContributionStoreStatusChangedEventArgs> ContributionStoreStatusChangedEvent;

        /// <summary>
        /// Reports configuration changes of the store itself. CoreConfigurationEvent below forwards
        /// the core's own configuration events.
        /// </summary>
        event EventHandler<ContributionStoreConfigurationChangedEventArgs> ConfigurationChangedEvent;

        //
        // forwarded events from core
        // (from business logic to UI)
        //

        event EventHandler<CoreContributionStateChangedEventArgs> CoreContributionStateChangedEvent;

        /// <summary>
        /// The core events are forwarded from the business logic to the UI.
        /// </summary>
        event EventHandler<CoreConfigurationEventArgs> CoreConfigurationEvent;

        /// <summary>
        /// Processing notifications from the core, forwarded unchanged in type.
        /// </summary>
        event EventHandler<CoreContributionProcessingEventArgs> CoreContributionProcessingEvent;

        /// <summary>
        /// Throttle notifications from the core. They have their own argument type so throttling
        /// can be shown apart from normal processing.
        /// </summary>
        event EventHandler<CoreContributionThrottleEventArgs> CoreContributionThrottleEvent;

        /// <summary>
        /// Gets the settings object.
        /// </summary>
        /// <value>The settings object.</value>
        ContributionSettings Settings { get; }

    }

    /// <summary>
    /// private interface for objects which apply the settings and account the current configuration
    /// </summary>
    internal interface ISettingsConsumer
    {

        /// <summary>
        /// Receives the configuration name together with the settings row and the fail-reaction
        /// row, so a consumer applies both in one call. The interface is internal, so only this
        /// assembly can implement it.
        /// </summary>
        void ApplySettings(string configName,ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction);
    }



    /// <summary>
    /// Public interface for the contribution store library, for interoperation
    /// with VBScript, JScript or C++.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IContributionStore : INVContributionStore
    {

        /// <summary>
        /// Actually contributes a single field for an instrument.
        /// </summary>
        /// <param name="instrument">Instrument of the field.</param>
        /// <param name="exchange">Exchange of the field.</param>
        /// <param name="secType">security type of the instrument (index starts with 1)</param>
        /// <param name="fieldId">Field name of the field (check out docu)</param>
        /// <param name="value">Value to be contributed.</param>
        /// <param name="destination">Contribution destination</param>
        /// <returns>true if succeeded, false is failed or invalid parameters</returns>
        [System.Runtime.InteropServices.DispId(1)]
        bool PutField(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision);

        /// <summary>
        /// Same parameters as PutField plus an explicit ContributionDataMode. DispIds are the
        /// late-bound contract for scripts and spreadsheets, so changing or reusing an id breaks
        /// existing callers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        bool PutFieldWithMode(string instrument, string exchange, int secType, string fieldId, object value, string destination, int precision, ContributionDataMode dataMode);

        /// <summary>
        /// Contributes a single quote record.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="exchange">The exchange.</param>
        /// <param name="secType">Security type of the instrument (index starts with 1).</param>
        /// <param name="record">The record to be contributed.</param>
        /// <param name="destination">The destination.</param>
        [System.Runtime.InteropServices.DispId(3)]
        bool PutRecord(string instrument, string exchange, int secType, QuoteRecord record, string destination,int Precision, ContributionDataMode dataMode);


        /// <summary>
        /// Takes the same parameter list as PutRecord, including dataMode, but has its own DispId.
        /// Scripts call the two by separate ids, so both must stay in place.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        bool PutRecordWithMode(string instrument, string exchange, int secType, QuoteRecord record, string destination,int precision, ContributionDataMode dataMode);

        /// <summary>
        /// Gets an already contribution field for an instrument.
        /// </summary>
        /// <param name="instrument">The instrument of the field.</param>
        /// <param name="exchange">The exchange of the field.</param>
        /// <param name="secType">The sec type of the instrument (index starts with 1).</param>
        /// <param name="destination">The field destination.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>Value of the field (already cached or stored in the database).
        /// Empty string if the field does not exist or on errors.</returns>
        [System.Runtime.InteropServices.DispId(5)]
        object GetField(string instrument, string exchange, int secType, string destination, string fieldId);

        /// <summary>
        /// Puts a chain definition (web chains and exchange chains)
        /// </summary>
        /// <param name="chainIdentifier">The chain identifier.</param>
        /// <param name="chainDescription">The chain description.</param>
        /// <param name="chainInstruments">The chain instruments.</param>
        /// <returns>Indication: <c>true</c> if chain was put successfully, <c>false</c> otherwise</returns>
        [System.Runtime.InteropServices.DispId(6)]
        bool PutChain(string chainIdentifier, string chainDescription, string[] chainInstruments,string exchange,string destination, ContributionDataMode dataMode);

        /// <summary>
        /// Gets the chain instruments.
        /// </summary>
        /// <param name="chainIdentifier">The chain identifier.</param>
        /// <returns>
        /// Array of instrument defined to this chain.
        /// </returns>
        [System.Runtime.InteropServices.DispId(7)]
        string[] GetChainInstruments(string chainIdentifier);


        /// <summary>
        /// Deletes the specified chain from the database and the reset cache.
        /// </summary>
        /// <param name="chainIdentifier">The chain identifier.</param>
        /// <returns>
        ///   <c>true</c> if succeeded, <c>false</c> otherwise
        /// </returns>
        [System.Runtime.InteropServices.DispId(8)]
        bool DeleteChain(string chainIdentifier, string exchange, int secType, string destination);

        
        /// <summary>
        /// Deletes the specified instrument entirely from the database and the in memory cache.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="exchange">The exchange.</param>
        /// <param name="secType">Type of the sec.</param>
        /// <returns>
        ///   <c>true</c> if succeeded, <c>false</c> otherwise
        /// </returns>
        [System.Runtime.InteropServices.DispId(9)]
        bool DeleteInstrument(string instrument, string exchange, int secType, string destination);

        /// <summary>
        /// Deletes the field for instrument from database amd in memory cache.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="exchange">The exchange.</param>
        /// <param name="secType">Type of the sec.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <returns>
        ///   <c>true</c> if succeeded, <c>false</c> otherwise
        /// </returns>
        [System.Runtime.InteropServices.DispId(10)]
        bool DeleteFieldForInstrument(string instrument, string exchange, int secType, string destination, string fieldId);

        /// <summary>
        /// Start a new transaction scope.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        NamedTransactionScope BeginTransaction(string identifier);

        /// <summary>
        /// Checks if transaction scope exists.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DispId(12)]
        bool ContainsTransactionScope(string identifier);

        /// <summary>
        /// Gets an existing transaction scope.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>Transaction scope or null (if no such transaction scope!)</returns>
        [System.Runtime.InteropServices.DispId(13)]
        NamedTransactionScope GetTransactionScope(string identifer);

        /// <summary>
        /// Commit the current data.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.InteropServices.DispId(15)]
        TransactionResult CommitTransaction(string identifier);  


        /// <summary>
        /// Gets the specified page.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        [System.Runtime.InteropServices.DispId(93)]
        IContributionPage GetPage(string identifier);

        /// <summary>
        /// Creates a page which is not cached but put to database directly.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        [System.Runtime.InteropServices.DispId(94)]
        IContributionPage CreateNonCachedPage(string identifier);

        /// <summary>
        /// Registers the specified page in the cache.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        [System.Runtime.InteropServices.DispId(95)]
        IContributionPage RegisterPage(string identifier);

        /// <summary>
        /// Takes the page as an interface, so any IContributionPage implementation can be passed.
        /// The page type and data mode are given per call rather than read from the page.
        /// </summary>
        [System.Runtime.InteropServices.DispId(96)]
        bool PutPage(IContributionPage page, PageType pageType, ContributionDataMode dataMode);


        /// <summary>
        /// Looks a page up by its id string, the same identifier used by GetPage and RegisterPage.
        /// </summary>
        [System.Runtime.InteropServices.DispId(97)]
        bool PageExists(string PageId);


        /// <summary>
        /// Removes by id. Subscribers of the PageRemoved event above are the .NET side of this
        /// operation.
        /// </summary>
        [System.Runtime.InteropServices.DispId(98)]
        bool RemovePage(string PageId);


        /// <summary>
        /// Factory for QuoteRecord so COM clients can get a record without creating the .NET type
        /// themselves. Fill it through IQuoteRecord and pass it to PutRecord or PutRecordWithMode.
        /// </summary>
        [System.Runtime.InteropServices.DispId(99)]
        QuoteRecord CreateQuoteRecord();

        /// <summary>
        /// Read-only for COM. Contribution is switched through StartContribution and
        /// StopContribution, not by setting this property.
        /// </summary>
        [System.Runtime.InteropServices.DispId(100)]
        bool CanContribute { get; }

        /// <summary>
        /// DispIds jump from 100 to 107. New members need ids that do not collide with the ids
        /// already in use.
        /// </summary>
        [System.Runtime.InteropServices.DispId(107)]
        void StartContribution();


        /// <summary>
        /// Pairs with StartContribution. Shutdown is a separate call, and its own documentation
        /// says it also stops the associated threads.
        /// </summary>
        [System.Runtime.InteropServices.DispId(108)]
        void StopContribution();

        /// <summary>
        /// Gets the process state of the content store.
        /// </summary>
        /// <returns>The current internal process status</returns>
        [System.Runtime.InteropServices.DispId(109)]
        StateType GetState();

        /// <summary>
        /// Shuts down the contribution store including all associated threads.
        /// </summary>
        [System.Runtime.InteropServices.DispId(110)]
        void Shutdown();

        /// <summary>
        /// Gets the fail. cause if the processing status is in failed mode.
        /// </summary>
        /// <returns>Fail reason</returns>
        [System.Runtime.InteropServices.DispId(111)]
        FailType GetFailState();


        /// <summary>
        /// Gets the quote statistics.
        /// </summary>
        /// <returns>Array of quote statistics.</returns>
        [System.Runtime.InteropServices.DispId(112)]
        ContributionRequestStatistic[] GetQuoteStatistics();

        /// <summary>
        /// Gets the page statistics.
        /// </summary>
        /// <returns>Array of page statistics.</returns>
        [System.Runtime.InteropServices.DispId(113)]
        ContributionRequestStatistic[] GetPageStatistics();


        #region Permission methods

        /// <summary>
        /// Checks if contribution is enabled
        /// </summary>
        /// <returns>indication</returns>
        [System.Runtime.InteropServices.DispId(200)]
        bool GetContributionEnabled();

        /// <summary>
        /// Gets if user is permissioned.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>indication</returns>
        [System.Runtime.InteropServices.DispId(201)]
        bool GetUserAllowed(string user);

        /// <summary>
        /// Gets if exchange is permissioned.
        /// </summary>
        /// <param name="exchange">The exchange.</param>
        /// <returns>indication</returns>
        [System.Runtime.InteropServices.DispId(202)]
        bool GetExchangeAllowed(string exchange);

        /// <summary>
        /// Gets if instrument is permissioned.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <returns>indication</returns>
        [System.Runtime.InteropServices.DispId(203)]
        bool GetInstrumentAllowed(string instrument);

        /// <summary>
        /// Gets if destination is permissioned.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <returns>Indication</returns>
        [System.Runtime.InteropServices.DispId(204)]
        bool GetDestinationAllowed(string destination);


        /// <summary>
        /// Gets the permissioned instruments.
        /// </summary>
        /// <returns>Permissioned instruments</returns>
        [System.Runtime.InteropServices.DispId(205)]
        ContributionInstrument[] GetPermissionedInstruments();

        /// <summary>
        /// Gets the permissioned exchanges.
        /// </summary>
        /// <returns>Permissioned exchanges</returns>
        [System.Runtime.InteropServices.DispId(206)]
        ContributionExchange[] GetPermissionedExchanges();

        /// <summary>
        /// Gets the permissioned destinations.
        /// </summary>
        /// <returns>Permissioned destinations</returns>
        [System.Runtime.InteropServices.DispId(207)]
        ContributionDestination[] GetPermissionedDestinations();

        #endregion
    }
}
