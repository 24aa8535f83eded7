/*
 * Wraps the NDde server base class to serve text values to DDE clients. DdePost stores the latest
 * value per topic and item and then advises clients; OnAdvise and OnRequest read that value back
 * as null-terminated bytes. Advise starts, advise stops and requests are forwarded to the events.
 * Handler exceptions from starts and requests go to OnLogMsg, and those from stops are discarded.
 * Only the text clipboard format is accepted for advises.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using NDde.Server;
using NDde.Advanced;

namespace MarketManager.Data.DataExchange.Dde.Galsato
{
	public class DdeGateway : DdeServer
	{
		/// <summary>
		/// The standard Windows clipboard format number for plain text.
		/// </summary>
		private const int CF_TEXT = 1;

		public delegate void OnDdeAdviseHandler(string _DdeService, string _DdeTopic, string _DdeItem);
		public event OnDdeAdviseHandler OnDdeAdviseStart;
		public event OnDdeAdviseHandler OnDdeAdviseStop;

		public delegate void OnDdeRequestHandler(string _DdeService, string _DdeTopic, string _DdeItem, ref bool handled);
		public event OnDdeRequestHandler OnDdeRequest;

		public delegate void OnDdeErrorHandler(string _strError, int _nErrorCode);
		public event OnDdeErrorHandler OnDdeError;

		public delegate void OnLogMsgHandler(string _strMsg);
		public event OnLogMsgHandler OnLogMsg;

		/// <summary>
		/// ISO-8859-1 if available, otherwise UTF-8; used for every value sent.
		/// </summary>
		private Encoding encoding;
        /// <summary>
        /// Sent for any topic and item that has never been posted.
        /// </summary>
        private readonly byte[] defaultLastValue;
		/// <summary>
		/// Latest value per key from GetItemKey; every access takes a lock on the dictionary.
		/// </summary>
		private Dictionary<string, ItemUpdate> updateDict;
		private Dictionary<string, string> topicList;

		public DdeGateway(string _serviceName, ISynchronizeInvoke synchronizeInvoke)
			: base(_serviceName, new DdeContext(synchronizeInvoke))
		{
			try
			{
				encoding = System.Text.Encoding.GetEncoding("iso-8859-1");
			}
			catch
			{
				encoding = System.Text.Encoding.UTF8;
			}

			defaultLastValue = encoding.GetBytes("n.def.\0");
			updateDict = new Dictionary<string, ItemUpdate>();
			topicList = new Dictionary<string, string>();

			// The service is registered here; Start does no further work and always returns true.
			Register();
		}

		public bool Start()
		{
			return true;
		}

		/// <summary>
		/// "GALSATO-ABC;UP" becomes "ABC". Every ";UP" is removed, not just a trailing one.
		/// </summary>
		public static string TransformOldTopicToInstrument(string ddeTopic)
		{
			string instrument = ddeTopic;

			if(instrument.StartsWith("GALSATO-"))
			{
				instrument = instrument.Remove(0, 4);
				instrument = instrument.Replace(";UP", "");
			}

			return instrument;
		}

		public static string TransformInstrumentToOldTopic(string instrument)
		{
			return "GALSATO-" + instrument + ";UP";
		}

		/// <summary>
		/// Stores the value before advising, so OnAdvise reads the new value. Both the plain and
		/// the "GALSATO-…;UP" topic are advised because clients may subscribe with either.
		/// </summary>
		public void DdePost(string _DdeService, string _DdeTopic, string _DdeItem, string _strValue)
		{
			ItemUpdate item = new ItemUpdate(new Conversation(_DdeService, _DdeTopic, _DdeItem), _strValue);

			// Replacing the entry keeps exactly one latest value per key.
			string key = GetItemKey(_DdeTopic, _DdeItem);

			lock (updateDict)
			{
				if (updateDict.ContainsKey(key))
				{
					updateDict.Remove(key);
				}
					
				updateDict.Add(key, item);
			}

			Advise(_DdeTopic, _DdeItem);
			Advise(TransformInstrumentToOldTopic(_DdeTopic), _DdeItem);
		}

		public void Stop()
		{
			Disconnect();
		}

		private string GetItemKey(string topic, string item)
		{
			// Keys combine the service, the transformed topic and the item, separated by colons.
			return Service + ":" + TransformOldTopicToInstrument(topic) + ":" + item;
		}

		/// <summary>
		/// Lets the OnDdeRequest handlers claim the request first; an unclaimed request returns the
		/// stored value for the topic, and a claimed one returns an empty byte array.
		/// </summary>
		protected override RequestResult OnRequest(DdeConversation conversation, string item, int format)
		{
			bool handled = false;

			if (OnDdeRequest != null)
            {
				try
				{
					OnDdeRequest(conversation.Service, conversation.Topic, item, ref handled);
				}
				catch(Exception ex)
				{
					Log(ex.ToString());
				}
            }

			RequestResult result;

			if (!handled)
			{
				result = new RequestResult(GetLastValueUTF8(TransformOldTopicToInstrument(conversation.Topic), item));
			}
			else
			{
				result = new RequestResult(new byte[0]);
			}

			return result;
		}

		protected override byte[] OnAdvise(string topic, string item, int format)
		{
			return GetLastValueUTF8(topic, item);
        }

		/// <summary>
		/// Routes every advise, including the two in DdePost, to the base AdviseWithoutInvoke.
		/// </summary>
		public override void Advise(string topic, string item)
		{
			base.AdviseWithoutInvoke(topic, item);
		}

		private byte[] GetLastValueUTF8(string ddeTopic, string ddeItem)
		{
			string key = GetItemKey(ddeTopic, ddeItem);
			byte[] returnVal = defaultLastValue;
			ItemUpdate item = null;

			lock (updateDict)
			{
				updateDict.TryGetValue(key, out item);
			}

			if(item != null)
			{
				// Values end in a null byte, like the default value.
				returnVal = encoding.GetBytes(item.Update + '\0');
			}

			return returnVal;
		}

		/// <summary>
		/// The start handler is raised only for the text format, and returning false for any other
		/// format turns that advise down.
		/// </summary>
		protected override bool OnStartAdvise(DdeConversation conversation, string item, int format)
		{
			if (OnDdeAdviseStart != null)
			{
				try
				{
					if (format == CF_TEXT)
					{
						OnDdeAdviseStart(conversation.Service, conversation.Topic, item);
					}
				}
				catch(Exception ex)
				{
					Log(ex.ToString());
				}
			}

			return format == CF_TEXT;
		}

		protected override void OnStopAdvise(DdeConversation conversation, string item)
		{
			// Base handling runs first; exceptions from the stop handler are discarded, not
			// logged.
			base.OnStopAdvise(conversation, item);

			if (OnDdeAdviseStop != null)
			{
				try
				{
					OnDdeAdviseStop(conversation.Service, conversation.Topic, item);
				}
				catch(Exception)
				{
				}
			}
		}

		public void Log(string strMsg)
		{
			if (OnLogMsg != null)
			{
				OnLogMsg(strMsg);
			}
		}

		/// <summary>
		/// Service, topic and item of one posted value.
		/// </summary>
		public class Conversation
		{
			public readonly string Service;
			public readonly string Topic;
			public readonly string Item;
				
			public Conversation(string strService, string strTopic, string strItem)
			{
				Service = strService;
				Topic = strTopic;
				Item = strItem;
			}

			public string Key
			{
				get { return Service + ":" + Topic + ":" + Item; }
			}
		}

		public class ItemUpdate
		{
			public readonly Conversation MyConversation;
			public readonly string Update;

			public ItemUpdate(Conversation c, string strUpdate)
			{
				MyConversation = c;
				Update = strUpdate;
			}
		}
	}
}
