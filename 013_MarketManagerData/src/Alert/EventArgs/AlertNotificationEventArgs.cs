/*
 * Pairs an alert notification message with the alert item it concerns, handing the message to the
 * base arguments.
 */
using System;
using MarketManager.Data.GenericServers.Messages.Alerts;

namespace MarketManager.Data.Alert.EventArgs
{

    public class AlertNotificationEventArgs<T> : NotificationEventArgs<T> where T : MessageBase
    {
        #region Fields

        public readonly AlertItemBase AlertItem;

        #endregion

        #region Constructors

        public AlertNotificationEventArgs(T message, AlertItemBase alertItem) : base(message)
        {
            AlertItem = alertItem;
        }

        #endregion
    }





}
