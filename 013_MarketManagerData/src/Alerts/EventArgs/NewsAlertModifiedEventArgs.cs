using System;
using MarketManager.Data.Alert;

namespace MarketManager.Data.Alerts.EventArgs
{
    /// <summary>
    /// Provides data for a NewsAlertModified event.
    /// </summary>
    public class NewsAlertModifiedEventArgs : System.EventArgs
    {
        #region Private Fields
        /// <summary>
        /// Gets the value of the alert that was modified.
        /// </summary>
        public readonly NewsAlertItem NewsAlert;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="NewsAlertModifiedEventArgs"/> class.
        /// </summary>
        /// <param name="newsAlert"></param>
        public NewsAlertModifiedEventArgs(NewsAlertItem newsAlert)
        {
            // Holds the modified alert for event handlers.
            NewsAlert = newsAlert;
        }
        #endregion
    }
}
