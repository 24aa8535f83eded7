using System;
using System.Text;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Protocol and message format processing
	/// </summary>
	/// <remarks>
	/// A Market Message consists of 
	/// 1. header
	/// 2. optional key/value body.
	/// </remarks>
	public partial class MarketTalk 
	{
		/// <summary>
		/// Limits on message, field value and field ID sizes; 128*1024 is 131072 bytes.
		/// </summary>
		public const int MARKETTALK_MAX_MESSAGE_LEN = 128*1024;
		public const int MARKETTALK_MAX_FIELD_LEN = 64*1024;
		public const int MARKETTALK_MAX_FIELDID_LEN = 64;

		public MarketTalkHeader Header;				// list of available header
		public MarketTalkBody   Body;				// list of available key/value pairs

		private string m_strLastError;				// use for error messages
		private long lReceived = 0; 
		protected bool m_fValid = false;
		private static ILog log = LoggerFactory.GetLogger("MarketTalk");

		//======================================================================
		// several constructors
		public MarketTalk()		
		{
		}

		public long MessageReceived
		{
			get {return lReceived;}
			set {lReceived = value;}
		}

		/// <summary>
		/// Build marketmessage from a MarketTalkBuilder object
		/// </summary>
		/// <param name="mtb"></param>
		public MarketTalk(MarketTalkBuilder mtb)
		{
			ParseMessageBytes(mtb.DataBytes, 0, mtb.DataLength);
		}

		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="mtSrc">source message</param>
		public MarketTalk(MarketTalk mtSrc)				// copy ctor
		{
			// The header and body are copied into new objects, then PreParseMessageFields is
			// called again so that subclasses rebuild what they derive from them.
			Header = new MarketTalkHeader(mtSrc.Header);
			Body   = new MarketTalkBody  (mtSrc.Body  );
			this.PreParseMessageFields(); // setup Permission object etc since body and header content is copied
		}

		/// <summary>
		/// Build marketmessage from a byte[] object
		/// </summary>
		/// <param name="abMsg"></param>
		public MarketTalk(byte[] abMsg)
		{
			ParseMessageBytes(abMsg, 0, abMsg.Length);
		}

		public MarketTalk(byte[] abMsg, int nStart, int nLen)
		{
			ParseMessageBytes(abMsg, nStart, nLen);
		}

		/// <summary>
		/// virtual helper: to efficiency process the update: implemented by subclassed update specific processing
		/// </summary>
		/// <returns></returns>
		public virtual bool PreParseMessageFields()
		{
			// no parsing in base class
			return true;
		}

		//======================================================================
		// 
		public void MySetLastError(string strError) {m_strLastError = strError;}
		//======================================================================
		
		public int StreamTo(byte[] dest, int nIdx)
		{
			return -1;
		}

		public string AsString()
		{
			byte[] ab = AsBytes();
			return MarketServerCore.MarketServerEncoding.GetString(ab);
		}

		// build a transport-ready byte[]
		public byte[] AsBytes()
		{
			byte[] abMsg = null;
			{
				// Layout is STX, header, an optional GS and the body, then ETX. For example, a
				// 10-byte header and 20-byte body give 2+10+1+20 = 33 bytes.
				int nLen = 2;	// message size : 1 start byte + 1 end byte
				byte[] ab = Header.AsBytes();
				nLen += ab.Length;
				int nBodyByteLength = 0;
				if (Body != null) 
				{
					nBodyByteLength = Body.ByteLength(true);
					// An empty or null body adds no GS byte, so a header-only message is STX,
					// header, ETX.
					if (nBodyByteLength != 0)
					{
						nLen ++;
						nLen += nBodyByteLength;
					}
				}
				abMsg = new byte[nLen];
				int nIdx = 0;
				abMsg[nIdx++] = (byte )2;                   // stx
				abMsg[nLen -1] = (byte )3;					// etx
				// The header starts at index 1, just after STX; nIdx is then moved past it so the
				// GS lands right after the header.
				ab.CopyTo(abMsg, 1);
				nIdx += ab.Length;
				if (nBodyByteLength != 0)
				{
					abMsg[nIdx++] = (byte )29;             // gs
					// The body is written into the space left; ETX was placed first at the last
					// index, so the body must fill exactly nBodyByteLength bytes or it would
					// overwrite ETX.
					Body.StreamTo(abMsg, nIdx, abMsg.Length-nIdx, true);
					nIdx += nBodyByteLength;
				}
			}
			return abMsg;
		}
		//======================================================================
		// various access functions
		//
		public bool Valid		{get {return m_fValid;}}
		public String LastErrorString { get{return m_strLastError;}}
		
		/// <summary>
		///	Returned a unique request Key
		/// </summary>
		public string UniqueKey
		{
			get
			{
				return Header.UniqueKey;
			}
		}

		public string Request
		{
			get {return Header.Request;}
			set 
			{
				Header.Request = value;
				Header.fieldsinuse |= MarketTalkHeader.HeaderFieldsInUse.inuse_request;
				// The unique key depends on both Request and DataRequestType, so both setters
				// rebuild it; set either one and the key follows.
				Header.UniqueKey = MarketServerCore.BuildUniqueKey(Request, DataRequestType);
			}
		}

		public uint RequestID
		{
			get {return Header.RequestID;}
			set 
			{
				Header.RequestID = value;
				Header.fieldsinuse |= MarketTalkHeader.HeaderFieldsInUse.inuse_requestid;
			}
		}

		public int MessageType
		{
			get {return Header.MessageType;}
			set 
			{
				Header.MessageType = value;
			}
		}

		public uint ServiceID
		{
			get {return Header.ServiceID;}
			set 
			{
				Header.ServiceID = value;
			}
		}

		public string UserData
		{
			get {return Header.UserData;}
			set 
			{
				Header.UserData = value;
				Header.fieldsinuse |= MarketTalkHeader.HeaderFieldsInUse.inuse_userdata;
			}
		}

		public enumDataRequestType DataRequestType
		{
			get {return Header.DataRequestType;}
			set 
			{
				Header.DataRequestType = value;
				Header.fieldsinuse |= MarketTalkHeader.HeaderFieldsInUse.inuse_datarequesttype;
				Header.UniqueKey = MarketServerCore.BuildUniqueKey(Request, DataRequestType);
			}
		}

		public UInt16 SecurityType
		{
			get {return Header.SecurityType;}
			set 
			{
				Header.SecurityType = value;
			}
		}

		public enumDataResponseType DataResponseType
		{
			get {return Header.DataResponseType;}
			set 
			{
				Header.DataResponseType = value;
				Header.fieldsinuse |= MarketTalkHeader.HeaderFieldsInUse.inuse_dataresponsetype;
			}
		}

		public bool IsResponseComplete()
		{
			return Header.ResponseComplete;
		}

		public bool IsRecapComplete()
		{
			return Header.RecapComplete;
		}

		public galsatoPermission Permission
		{
			get 
			{ 
				// A missing permission is logged and answered with a new empty permission instead
				// of null, so callers never get null from this getter.
				if (Header == null || Header.GlobalPermission == null)
				{
					log.Error("Internel error: No Permission information set! Message:" + (Header == null ? null : Request), null, Component.None);
					return new galsatoPermission("");
				}
				return Header.GlobalPermission ;
			}
			set {Header.GlobalPermission = value;}
		}

		public int DataFieldCount
		{
			get
			{
				return -1;
			}
		}

	}
}
