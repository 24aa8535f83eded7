/*
 * Describes one subscriber request: its request text, user data, request type, status, owning
 * publisher and group, subscriber and creation time. The main constructor copies those details
 * from a MarketTalk message and takes a fresh ID from MarketServerCore. It then derives a unique
 * key from the request text and request type.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerRequestID.
	/// </summary>
	public class MarketServerRequestID
	{
		public MarketServerRequestID(MarketTalk msUpdate, IDataSubscriber subscriber)
		{
			// Going through the Request setter builds a key before the request type is set; the
			// DataRequestType setter below rebuilds it with the right type.
			this.Request = msUpdate.Request;
			this.UserData = msUpdate.UserData;

			this.RequestID = MarketServerCore.GetUniqueRequestID();

			this.DataRequestType = msUpdate.DataRequestType;
			this.RequestStatus = enumRequestStatus.NotDefined;

			this.m_nPublisherGroup = -1;

			this.m_Subscriber = subscriber;

			this.m_Created = DateTime.Now;

			SetUniqueKey();
		}

		/// <summary>
		/// Leaves Request and UserData null, RequestID 0, status NotDefined and UniqueKey empty;
		/// Created still takes the current time from its field initializer.
		/// </summary>
		public MarketServerRequestID()
		{
		}

		void SetUniqueKey()
		{
			m_strUniqueKey = MarketServerCore.BuildUniqueKey(Request, DataRequestType);
		}

		IDataPublisher m_MyPublisher = null;
		public IDataPublisher Publisher
		{
			get { return m_MyPublisher; }
			set { m_MyPublisher = value; }
		}

		int  m_nPublisherGroup = -1;
		public int PublisherGroup
		{
			get {return m_nPublisherGroup;}
			set {m_nPublisherGroup = value;}
		}

		long m_lRequestID;
		public long RequestID
		{
			get {return this.m_lRequestID;}
			set {this.m_lRequestID = value;}
		}

		string m_strUserData;
		public string UserData
		{
			get {return this.m_strUserData;}
			set {this.m_strUserData = value;}
		}

		string	m_strRequest;
		public string Request
		{
			get {return this.m_strRequest;}
			set 
			{
				// Changing the request text rebuilds the unique key, keeping it in step with
				// Request and DataRequestType.
				this.m_strRequest = value;
				SetUniqueKey();
			}
		}

		string	m_strUniqueKey = "";
		public string UniqueKey
		{
			get {return this.m_strUniqueKey;}
			set 
			{
				this.m_strUniqueKey = value;
				SetUniqueKey();
			}
		}

		enumRequestStatus m_RequestStatus = enumRequestStatus.NotDefined;
		public enumRequestStatus RequestStatus
		{
			get { return this.m_RequestStatus; }
			set { this.m_RequestStatus = value; }
		}

		enumDataRequestType m_DataRequestType;
		public enumDataRequestType DataRequestType
		{
			get {return this.m_DataRequestType;}
			set 
			{
				this.m_DataRequestType = value;
				SetUniqueKey();
			}
		}

		IDataSubscriber m_Subscriber = null;
		public IDataSubscriber Subscriber
		{
			get { return this.m_Subscriber; }
			set { this.m_Subscriber = value; }
		}

		DateTime m_Created = DateTime.Now;
		public DateTime Created
		{
			get { return this.m_Created; }
			set { this.m_Created = value; }
		}

	}
}
