using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// Field ids of the config and notify service requests: the MTProtocol fields of the same
	/// meaning. Extra carries the session key of a session reply.
	/// </summary>
	public class MarketServerFieldKeys
	{
		public const int MessageType = MTProtocol.VMT_FID_MESSAGE_TYPE;
		public const int Request = MTProtocol.VMT_FID_OBJECTNAME;
		public const int MarketServerCommand = MTProtocol.VMT_FID_DATA_REQUEST_TYPE;
		public const int Extra = MTProtocol.VMT_FID_LOGON_PARAMETERS;
	}

	/// <summary>
	/// Message types of the config and notify service requests.
	/// </summary>
	public enum enumMessageType
	{
		Request = MTProtocol.VMT_MSG_DATA_REQUEST,
		Acknowledge = MTProtocol.VMT_MSG_CHANGE_REQUEST
	}

	/// <summary>
	/// Request type letters of the price, page and HTTP requests (MTProtocol's data request types
	/// and the session request flag).
	/// </summary>
	public class MarketServerConstants
	{
		public const char DATAREQUEST_READ = MTProtocol.VMT_DATA_REQUEST_TYPE_RECAP;
		public const char DATAREQUEST_UPDATE = MTProtocol.VMT_DATA_REQUEST_TYPE_RECAP_AND_UPDATES;
		public const char REQUEST_STARTSTREAM = MTProtocol.VMT_DATA_REQUEST_FLAG_SESSION;
	}

	/// <summary>
	/// Header fields of a price status: the new name of a renamed instrument and its type code.
	/// </summary>
	public enum enumStatus
	{
		INSTRUMENT_AVAILABLE_NO_LONGER = MTProtocol.VMT_FID_NEWNAME,
		INSTRUMENT_TYPE = MTProtocol.VMT_FID_SECTYPE_LIST
	}
}
