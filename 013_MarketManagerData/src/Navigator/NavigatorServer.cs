/*
 * Watches the data core's session state until the login and session allow it, then attaches to the
 * notification server and asks it for a Navigator login. After that, incoming Navigator messages
 * become LoginReceived and UpdateReceived events. Control starts in SessionStatusChanged, which
 * calls Initialize on each change until initialization goes ahead and the handler detaches itself.
 * Dispose clears the data core reference that IsDisposed reads, so afterwards no event is raised.
 */
using System;
using Notification = MarketManager.Data.GenericServers.Messages.Navigator;
using NotificationServer = MarketManager.Data.GenericServers.NotificationServer;
using System.Linq;
using MarketManager.Core;

namespace MarketManager.Data.Navigator
{
	public class NavigatorServer : IDisposable
	{
		/// <summary>
		/// IncludePermissions is true for a user folder change and false for a global folder
		/// change.
		/// </summary>
		public class UpdateReceivedEventArgs : EventArgs
		{
			public readonly bool IncludePermissions;

			public UpdateReceivedEventArgs(bool includePermissions)
			{
				IncludePermissions = includePermissions;
			}
		}

		public class LoginReceivedEventArgs : EventArgs
		{
			public readonly bool Accepted;

			public LoginReceivedEventArgs(bool accepted)
			{
				Accepted = accepted;
			}
		}

		public event EventHandler<LoginReceivedEventArgs> LoginReceived;
		private void OnLoginReceived(LoginReceivedEventArgs e)
		{
			if (!IsDisposed && LoginReceived != null)
			{
				LoginReceived(this, e);
			}
		}

		public event EventHandler<UpdateReceivedEventArgs> UpdateReceived;
		private void OnUpdateReceived(UpdateReceivedEventArgs e)
		{
			if (!IsDisposed && UpdateReceived != null)
			{
				UpdateReceived(this, e);
			}
		}

		/// <summary>
		/// Tracing log id.
		/// </summary>
		private const string traceClassId = "NavigatorServer";

		private DataCore dataCore;
		private NotificationServer notificationServer;
		private bool isInitialized;

		/// <summary>
		/// The constructor only subscribes and does not call Initialize itself, so nothing is
		/// requested until the session status changes at least once.
		/// </summary>
		internal NavigatorServer(DataCore dataCore)
		{
			if (dataCore == null)
			{
				throw new ArgumentNullException("dataCore");
			}

			this.dataCore = dataCore;

			this.dataCore.SessionStatusChanged += dataCore_SessionStatusChanged;
		}

		// Wird aufgerufen, wenn sich der SessionStatus geaendert hat.
		private void dataCore_SessionStatusChanged(object sender, DataCore.SessionStatusChangedEventArgs e)
		{
			Initialize();
		}

		/// <summary>
		/// Indicates that the object is disposed.
		/// </summary>
		private bool IsDisposed { get { return dataCore == null; } }

		/// <summary>
		/// Passes the server's login verdict straight through as LoginReceived.
		/// </summary>
		private void ProcessMessage(Notification.ResponseMessage message)
		{
			AppUtils.Logger.Info(string.Format("ResponseMessage empfangen, accepted = '{0}'.", message.Accepted));
			OnLoginReceived(new LoginReceivedEventArgs(message.Accepted));
		}

		private void ProcessMessage(Notification.ChangeMessage message)
		{
			AppUtils.Logger.Info(string.Format("ChangeMessage empfangen, status = '{0}'.", message.Status));

			UpdateReceivedEventArgs e = null;

			// Only UserFolder and GlobalFolder map to an update; any other status leaves e null
			// and raises nothing.
			switch (message.Status)
			{
				case Notification.ChangeMessage.Change.UserFolder:
					e = new UpdateReceivedEventArgs(true);
					break;
				case Notification.ChangeMessage.Change.GlobalFolder:
					e = new UpdateReceivedEventArgs(false);
					break;
			}

			if (e != null)
			{
				OnUpdateReceived(e);
			}
		}

		void notificationServer_Changed(object sender, NotificationServer.ChangedEventArgs e)
		{
			if (!IsDisposed)
			{
				// Messages other than ResponseMessage and ChangeMessage are skipped.
				var messages = Notification.MessageBase.FromParseResultsList(e.ResultLists[GenericServers.Messages.BinaryMessageType.Navigator]);

				if (messages != null && messages.Count > 0)
				{
					// An exception from processing or from a subscriber's handler abandons the
					// rest of the batch and is logged instead of reaching the notification server.
					try
					{
						foreach (var message in messages)
						{
							if (message is Notification.ResponseMessage)
							{
								ProcessMessage((Notification.ResponseMessage)message);
							}
							else if (message is Notification.ChangeMessage)
							{
								ProcessMessage((Notification.ChangeMessage)message);
							}
						}
					}
					catch (Exception exception)
					{
						AppUtils.Logger.Error(string.Format("Fehler beim Verarbeiten von Nachrichten. Exception: {0}", exception));
					}
				}
			}
		}

		/// <summary>
		/// Initialises the <see cref="NavigatorServer"/>.
		/// </summary>
		private void Initialize()
		{
			// Check whether object is disposed.
			if (IsDisposed)
			{
				throw new ObjectDisposedException(traceClassId);
			}

			// Check whether object is already initialised.
			if (!isInitialized)
			{
				// Check if login is accepted.
				var loginAccepted = dataCore.LoginStatus.Status == DataCore.Login.LoginStatus.Accepted;

				// Check if session is new an accepted.
				var sessionAccepted = (dataCore.SessionStatus & DataCore.LoginSessionStatus.Accepted) == DataCore.LoginSessionStatus.Accepted;

				// Check if user hat additional permissions.
				var sessionManagement = dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.SessionManagement);

				// Initialise if login is accepted and session is accepted or not managed.
				if (loginAccepted && (sessionAccepted || !sessionManagement))
				{
					// Reached when the login is accepted and either the session flags contain
					// Accepted or the user lacks the SessionManagement permission. For example, a
					// user without that permission initialises even while the session flag is
					// unset, while a user with it has to wait for the Accepted bit.
					AppUtils.Logger.Info("Initialization started.");

					// Mark object as initialised.
					isInitialized = true;

					// Do not watch the changes any more.
					dataCore.SessionStatusChanged -= dataCore_SessionStatusChanged;

					// isInitialized is already true and the session handler is detached, so a
					// missing notification server is only logged and never retried.
					if (dataCore.NotificationServer != null)
					{
						this.notificationServer = dataCore.NotificationServer;

						// Register for notification server events.
						var request = new Notification.RequestMessage(dataCore.LoginStatus.User);

						try
						{
							// The Changed handler is attached before the request goes out so that
							// the ResponseMessage answering it is processed. A failure in either
							// step is logged and leaves the object initialised, with no retry.
							notificationServer.Changed += notificationServer_Changed;
							notificationServer.Request(request);
							AppUtils.Logger.Info("Anmeldung am externen NavigatorServer angefragt.");
						}
						catch (Exception exception)
						{
							AppUtils.Logger.Error(string.Format("Anmeldung am externen NavigatorServer fehlgeschlagen. Exception: {0}", exception));
						}
					}
					else
					{
						AppUtils.Logger.Error("Kein NavigatorServer am DataCore vorhanden");
					}
				}
			}
		}

		/// <summary>
		/// Can be called more than once, since each reference is detached and cleared only while it
		/// is set. dataCore is cleared first, which makes IsDisposed true and suppresses both
		/// events.
		/// </summary>
		public void Dispose()
		{
			if (dataCore != null)
			{
				// Do not watch the items any more.
				dataCore.SessionStatusChanged -= dataCore_SessionStatusChanged;
				dataCore = null;
			}

			if (notificationServer != null)
			{
				// Unregister from notification server.
				notificationServer.Changed -= notificationServer_Changed;
				notificationServer = null;
			}
		}
	}
}
