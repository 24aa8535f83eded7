/*
 * Connects alert handling to the data core's notification server and turns its alert messages into
 * Received events. The constructor checks the data core, keeps its notification server and, only
 * for an accepted login, subscribes to the server's Changed event and sends a request message for
 * the logged-in user. Each Changed event's alert result list is parsed into messages and passed on
 * through Received. Dispose unsubscribes and drops the server reference.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.GenericServers;
using MarketManager.Data.GenericServers.Messages;
using MarketManager.Data.GenericServers.Messages.Alerts;

namespace MarketManager.Data.Alert
{
    public class AlertNotifications : IDisposable
    {
        #region Events

        internal event EventHandler<MarketManager.Data.Alert.EventArgs.AlertNotificationsReceivedEventArgs> Received;
        private void OnReceived(MarketManager.Data.Alert.EventArgs.AlertNotificationsReceivedEventArgs e)
        {
            if (this.Received != null)
            {
                this.Received(this, e);
            }
        }

        #endregion // Events

        #region Properties
        public MarketManager.Data.GenericServers.NotificationServer NotificationServer
        {
            get
            {
                return this.notificationServer;
            }
        }
        #endregion // Properties

        #region private Methods

        private void notificationServer_Changed(object sender, MarketManager.Data.GenericServers.NotificationServer.ChangedEventArgs e)
        {
            // Only the alert entries of the event's result lists are parsed; a null or empty parse
            // result raises nothing.
            List<MessageBase> bMessages = MessageBase.FromParseResultsList(e.ResultLists[BinaryMessageType.Alerts]);
            if (bMessages != null && bMessages.Count > 0)
            {
                OnReceived(new MarketManager.Data.Alert.EventArgs.AlertNotificationsReceivedEventArgs(bMessages));
            }
        }
        #endregion // Private Methods

        #region constructors
        public AlertNotifications(MarketManager.Data.DataCore dataCore)
        {
            if (dataCore == null)
            {
                throw new ArgumentNullException("dataCore");
            }
            if (dataCore.NotificationServer == null)
            {
                throw new ArgumentNullException("dataCore.NotificationServer");
            }
            this.notificationServer = dataCore.NotificationServer;
            // The server is stored before this check, so Dispose also works on an instance that
            // returned early without subscribing or sending a request.
            if (dataCore.LoginStatus.Status != DataCore.Login.LoginStatus.Accepted)
            {
                AppUtils.Logger.Error("Alert Notifications nicht initialisiert wegen ungültigem Login.");
                return;
            }
            string terminalUserId = dataCore.LoginStatus.User;

            // Subscribing before the request means replies to it are already handled when they
            // arrive.
            this.notificationServer.Changed += new EventHandler<MarketManager.Data.GenericServers.NotificationServer.ChangedEventArgs>(this.notificationServer_Changed);

            RequestMessage msg = new RequestMessage(terminalUserId);
            try
            {
                this.notificationServer.Request(msg);
                AppUtils.Logger.Info("Anmeldung am AlertServer angefragt.");

            }
            catch (Exception exc)
            {
                AppUtils.Logger.Error(string.Format("Anmeldung am AlertServer fehlgeschlagen: Exception: {0}", exc));
            }

        }
        #endregion //constructors

        #region IDisposable Implementation
        private const string traceClassId = "AlertNotifications";
        private MarketManager.Data.GenericServers.NotificationServer notificationServer;

        public void Dispose()
        {
            if (this.notificationServer != null)
            {
                // A new delegate for the same method and instance equals the one subscribed, so
                // this removes the handler; Dispose does nothing more after the first call.
                this.notificationServer.Changed -= new EventHandler<MarketManager.Data.GenericServers.NotificationServer.ChangedEventArgs>(this.notificationServer_Changed);
                this.notificationServer = null;
            }
        }
        #endregion // IDisposable Implementation

    }
}
