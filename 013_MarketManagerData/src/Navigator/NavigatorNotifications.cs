/*
 * Forwards Navigator messages from the data core's notification server to subscribers of Received,
 * and lets callers ask that server for a login. The constructor attaches to the server's Changed
 * event right away, so messages flow from construction until Dispose detaches it. Each Changed
 * raise is reduced to its Navigator results, parsed, and passed on as one batch. Connect is
 * separate from that flow and only sends the login request for the current user.
 */
using Notification = MarketManager.Data.GenericServers.Messages.Navigator;
using NotificationServer = MarketManager.Data.GenericServers.NotificationServer;
using System;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Data.Navigator
{
	public class NavigatorNotifications
	{
		/// <summary>
		/// The constructor stores the list reference itself, so every handler sees the same list
		/// object.
		/// </summary>
		public class ReceivedEventArgs : EventArgs
		{
			public readonly List<Notification.MessageBase> Messages;

			public ReceivedEventArgs(List<Notification.MessageBase> messages)
			{
				Messages = messages;
			}
		}

		/// <summary>
		/// Tracing log id.
		/// </summary>
		private const string traceClassId = "NavigatorNotifications";

		private DataCore dataCore;
		private NotificationServer notificationServer;
		private bool connectRequested;

		public NavigatorNotifications(DataCore dataCore)
		{
			if (dataCore == null) throw new ArgumentNullException("dataCore");
            if (dataCore.NotificationServer == null) throw new ArgumentNullException("dataCore.NotificationServer");

			this.dataCore = dataCore;
			// The server is cached so that Dispose detaches from the same instance this
			// constructor subscribed to.
			this.notificationServer = dataCore.NotificationServer;

			// Register for notification server events.
			this.notificationServer.Changed += this.notificationServer_Changed;
		}

		public event EventHandler<ReceivedEventArgs> Received;
		private void OnReceived(ReceivedEventArgs e)
		{
			if (Received != null)
			{
				Received(this, e);
			}
		}

		void notificationServer_Changed(object sender, NotificationServer.ChangedEventArgs e)
		{
			// Only results keyed by the Navigator message type are parsed. A null or empty message
			// list raises nothing, so Received never fires with an empty batch.
			var messages = Notification.MessageBase.FromParseResultsList(e.ResultLists[GenericServers.Messages.BinaryMessageType.Navigator]);

			if (messages != null && messages.Count > 0)
			{
				OnReceived(new ReceivedEventArgs(messages));
			}
		}

		/// <summary>
		/// Requests a login at the server.
		/// </summary>
		public void Connect()
		{
			// The request carries the logged-in user, so Connect is only valid once the login has
			// been accepted.
			if (dataCore.LoginStatus.Status != DataCore.Login.LoginStatus.Accepted)
			{
				throw new InvalidOperationException("Invalid login status (not accepted).");
			}

			if (connectRequested)
			{
				throw new InvalidOperationException("Connect already requested.");
			}

			var request = new Notification.RequestMessage(dataCore.LoginStatus.User);

			// A failing request is logged and swallowed: callers get no exception, and nothing
			// retries here.
			try
			{
				notificationServer.Request(request);
				AppUtils.Logger.Info("Anmeldung am NavigatorServer angefragt.");
			}
			catch (Exception exception)
			{
                AppUtils.Logger.Error(string.Format("Anmeldung am NavigatorServer fehlgeschlagen. Exception: {0}", exception));
			}
		}

		public void Dispose()
		{
			if (notificationServer != null)
			{
				// Unregister from notification server.
				notificationServer.Changed -= notificationServer_Changed;
				notificationServer = null;
			}
		}
	}
}
