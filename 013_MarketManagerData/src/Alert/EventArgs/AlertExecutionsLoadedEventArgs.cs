/*
 * Carries the result of loading alert executions: the read-only list, an optional exception, and
 * whether snapshot notifications were missed.
 */
using System;
using System.Collections.ObjectModel;

namespace MarketManager.Data.Alert.EventArgs
{
    public class AlertExecutionsLoadedEventArgs : System.EventArgs
    {
        #region Fields

        private System.Exception exception;

        /// <summary>
        /// Holds a list of all elements.
        /// </summary>
        private ReadOnlyCollection<AlertExecutionItem> resultList;

        private bool hasMissedSnapshotNotifications;

        #endregion

        #region Properties

        /// <summary>
        /// True exactly when a non-null exception was passed to the constructor; the list is stored
        /// whether or not an error occurred.
        /// </summary>
        public bool HasError { get { return exception != null; } }

        public Exception WebServiceException { get { return exception; } }

        /// <summary>
        /// The result list.
        /// </summary>
        public ReadOnlyCollection<AlertExecutionItem> AlertExecutions { get { return resultList; } }

        /// <summary>
        /// Always false when the two-argument constructor is used.
        /// </summary>
        public bool HasMissedSnapshotNotifications { get { return hasMissedSnapshotNotifications; } }
        #endregion

        #region Constructor

        /// <summary>
        /// Sets the values for a <see cref="AlertExecutionsLoadedEventArgs"></see> object.
        /// </summary>
        public AlertExecutionsLoadedEventArgs(ReadOnlyCollection<AlertExecutionItem> alertExecutions, Exception exception)
            : this(alertExecutions, false, exception)
        {
        }

        /// <summary>
        /// No argument is validated; a null list or a null exception is stored as given.
        /// </summary>
        public AlertExecutionsLoadedEventArgs(ReadOnlyCollection<AlertExecutionItem> alertExecutions, bool hasMissedSnapshotNotifications, Exception exception)
        {
            if(exception != null)
            {
                this.exception = exception;
            }
            this.hasMissedSnapshotNotifications = hasMissedSnapshotNotifications;
            this.resultList = alertExecutions;
        }
        #endregion

    }



}
