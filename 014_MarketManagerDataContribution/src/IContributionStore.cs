/*
 * Holds the two event-argument types a contribution store passes to handlers, one with its new run
 * state and one with its new settings; each keeps the constructor's value and exposes it
 * read-only.
 */
using System;
using System.Runtime.InteropServices;
using MarketManager.Data.Contribution.Settings;

namespace MarketManager.Data.Contribution
{
    public class ContributionStoreStatusChangedEventArgs : EventArgs
    {
        public StoreState State { get { return m_state; } }

        /// <summary>
        /// Set only in the constructor, so State never changes afterwards.
        /// </summary>
        private StoreState m_state;

        public ContributionStoreStatusChangedEventArgs(StoreState state)
        {
            m_state = state;
        }

        /// <summary>
        /// Nested, so outside code writes ContributionStoreStatusChangedEventArgs.StoreState.
        /// </summary>
        public enum StoreState
        {
            Running = 0,    // Store is running
            Paused = 1,     // Store is paused
            Stopped = 2,    // Store is fully stopped.
            Error = 3,      // Store has stopped because of an error
            Unknown = 99    // Unknown status
        }
    }

    /// <summary>
    /// Of the two classes, only this one is marked hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public class ContributionStoreConfigurationChangedEventArgs : EventArgs
    {
        public ContributionSettings Settings { get { return m_settings; } }

        private ContributionSettings m_settings;

        public ContributionStoreConfigurationChangedEventArgs(ContributionSettings settings)
        {
            m_settings = settings;
        }
    }
}
