using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// Field ids of the news and symbol search requests and of the XML news update: the MTProtocol
	/// fields of the same meaning.
	/// </summary>
	public class MsgField
	{
		public const int Type = MTProtocol.VMT_FID_MESSAGE_TYPE;
		public const int Request = MTProtocol.VMT_FID_OBJECTNAME;
		public const int UserData = MTProtocol.VMT_FID_USERDATA;
		public const int LoginName = MTProtocol.VMT_FID_USERID;
		public const int Subscription = MTProtocol.VMT_FID_DATA_REQUEST_TYPE;
		public const int Action = MTProtocol.VMT_FID_DATA_REQUEST_FLAG;
		public const int SearchString = MTProtocol.VMT_FID_QUERY;
		public const int ReturnFieldList = MTProtocol.VMT_FID_FIELDLIST;
		public const int MaxResults = MTProtocol.VMT_FID_MAX_RESULT;
		public const int NewsSearch = MTProtocol.VMT_FID_QUERY;
		public const int NewsSearchMaxResults = MTProtocol.VMT_FID_MAX_RESULT;
		public const int NewsSearchFromDate = MTProtocol.VMT_FID_STARTDATE;
		public const int NewsSearchFromTime = MTProtocol.VMT_FID_STARTTIME;
		public const int NewsSearchToDate = MTProtocol.VMT_FID_ENDDATE;
		public const int NewsSearchToTime = MTProtocol.VMT_FID_ENDTIME;
		/// <summary>Body field of an XML news update (TELDETRAProviderService.enumXMLNewsField.NewsXML).</summary>
		public const int NewsXML = 1;
	}

	/// <summary>
	/// Message types of the news and symbol search requests: data requests.
	/// </summary>
	public class MsgType
	{
		public const int News = MTProtocol.VMT_MSG_DATA_REQUEST;
		public const int Search = MTProtocol.VMT_MSG_DATA_REQUEST;
	}
}
