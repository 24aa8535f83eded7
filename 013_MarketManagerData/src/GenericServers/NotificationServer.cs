/*
 * Sends request messages through the market service and raises Changed when an update for a
 * request arrives. Request returns the service's request ID, and the same ID comes back later as
 * ChangedEventArgs.Id. Service updates are moved to the UI thread when a UiThreadHelper exists.
 * ProcessUpdate then looks for body field "1" and passes its value on as the event body.
 */
namespace MarketManager.Data.GenericServers
{
	using System;
	using MarketManager.Data.GenericServers.Messages;
	using GALSATO.MarketServer.Core;
	using GALSATO.MarketServer.MSASubscriber;

	public class NotificationServer : GenericServerBase
	{
		private OnUpdateDelegate updateDelegate;

		internal NotificationServer(MSAMarketService service)
			: base(service)
		{
			// Created once, so every BeginInvoke reuses the same delegate to ProcessUpdate.
			this.updateDelegate = new OnUpdateDelegate(ProcessUpdate);
		}

		/// <summary>
		/// Sends a request message to the server
		/// </summary>
		/// <param name="message">Message to send</param>
		/// <returns>RequestId to identify Update</returns>
		public long Request(RequestMessageBase message)
		{
			MarketTalkRequestMessage m = new MarketTalkRequestMessage(message);
			MarketServerRequestID id = service.Request(m.Request);

			return id.RequestID;
		}

		/// <summary>
		/// Notification-Event
		/// </summary>
		public event EventHandler<ChangedEventArgs> Changed;
		private void OnChanged(ChangedEventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, e);
			}
		}

		protected override void service_OnRequestUpdate(MarketService ms, MarketServerUpdateEventArgs objectUpdate)
		{
			if (UiThreadHelper.HasInstance)
			{
				// BeginInvoke queues the update and returns at once, so Changed handlers run on
				// the UI thread. Without the helper, they run synchronously on the thread that
				// raised the service event.
				UiThreadHelper.Instance.BeginInvoke(this.updateDelegate, new object[] { objectUpdate });
			}
			else
			{
				ProcessUpdate(objectUpdate);
			}
		}

		private void ProcessUpdate(MarketServerUpdateEventArgs objectUpdate)
		{
			MarketServerRequestID marketServerRequestID = objectUpdate.GetMarketServerRequestID();
			MarketTalk bodyMtf = objectUpdate.GetMarketServerUpdate();

			//Body auswerten
			iterator.mtf = bodyMtf;
			iterator.SetFirstBodyField();

			string fieldNumber = "";
			string fieldValue = "";
			bool messageFound = false;
			// Stops at the first field numbered "1". If there is none, no event is raised.
			while (iterator.GetNextBodyField(ref fieldNumber, ref fieldValue))
			{
				if (fieldNumber.Equals("1"))
				{
					messageFound = true;
					break;
				}
			}

			if (messageFound)
			{
				//Notification auslösen
				OnChanged(new ChangedEventArgs(marketServerRequestID.RequestID, fieldValue));
			}
		}

		/// <summary>
		/// Eventargument-Klasse für das Changed-Event
		/// </summary>
		public class ChangedEventArgs : EventArgs
		{
			private long id;
			private string base64EncodedMessageData;
			private ParseResultLists resultLists;

			internal ChangedEventArgs(long id, string body)
			{
				this.id = id;
				this.base64EncodedMessageData = body;
			}

			public long Id
			{
				get { return this.id; }
			}

			public String Body
			{
				get { return this.base64EncodedMessageData; }
			}

			/// <summary>
			/// ResultLists aller Messages
			/// </summary>
			public ParseResultLists ResultLists
			{
				get
				{
					// The base64 body is decoded only on first access and then cached, so later
					// reads return the same ParseResultLists instance.
					if (resultLists == null)
					{
						BinaryMessageList m = new BinaryMessageList();
						this.resultLists = m.CreateFromBase64String(base64EncodedMessageData);
					}
					return resultLists;
				}
			}
		}

		private delegate void OnUpdateDelegate(MarketServerUpdateEventArgs eventArgs);
	}
}
