using System;
using System.Collections.Generic;
using MarketManager.Data.GenericServers.Messages.Alerts;

namespace MarketManager.Data.Alert.EventArgs
{
    /// <summary>
    /// Represents the event args object for the alert notifications received event.
    /// </summary>
    internal class AlertNotificationsReceivedEventArgs : System.EventArgs
    {
        #region Fields

        public readonly List<MessageBase> Messages;

        #endregion

        #region Constructor

        /// <summary>
        /// The list is kept by reference, so later changes to it are visible to handlers.
        /// </summary>
        public AlertNotificationsReceivedEventArgs(List<MessageBase> messages)
        {
            Messages = messages;
        }


        #endregion
    }
}
