/*
 * Maps each name onto an MTProtocol constant, so the values always follow MTProtocol. Because
 * these are const, code compiled in other assemblies carries the values inside itself and must be
 * rebuilt when MTProtocol changes.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.Subscriber
{
	/// <summary>
	/// Header field ids and values with which TELDETRAProvider reads news requests and builds its
	/// news updates: the MTProtocol fields of the same meaning.
	/// </summary>
	public class mvConstants
	{
		public const int MTH_MTID = MTProtocol.VMT_FID_MESSAGE_TYPE;
		public const int MTH_ATOMNAME = MTProtocol.VMT_FID_OBJECTNAME;
		public const int MTH_SERVICEID = MTProtocol.VMT_FID_SERVICEID;
		public const int MTH_DATAREQUEST = MTProtocol.VMT_FID_DATA_REQUEST_TYPE;
		/// <summary>
		/// MTH_ACTION carries the response type, which takes the two ACTION values below;
		/// MTH_OPERATION carries the response flag, which takes the two OPERATION values.
		/// </summary>
		public const int MTH_ACTION = MTProtocol.VMT_FID_DATA_RESPONSE_TYPE;
		public const int MTH_KEYS = MTProtocol.VMT_FID_PERMISSION;
		public const int MTH_OPERATION = MTProtocol.VMT_FID_DATA_RESPONSE_FLAG;
		public const int MTH_CREDENTIALS = MTProtocol.VMT_FID_USERID;
		public const int MTH_COUNT = MTProtocol.VMT_FID_MAX_RESULT;
		public const int MTH_QUERY = MTProtocol.VMT_FID_QUERY;
		public const int MTH_DATEFROM = MTProtocol.VMT_FID_STARTDATE;
		public const int MTH_TIMEFROM = MTProtocol.VMT_FID_STARTTIME;
		public const int MTH_DATETO = MTProtocol.VMT_FID_ENDDATE;
		public const int MTH_TIMETO = MTProtocol.VMT_FID_ENDTIME;

		public const int MT_GALSATO_DATA = MTProtocol.VMT_MSG_DATA_RESPONSE;
		/// <summary>
		/// The char values of MTH_ACTION on a data message: recap or update.
		/// </summary>
		public const char MT_GALSATO_DATA_ACTION_RECAP = MTProtocol.VMT_DATA_RESPONSE_TYPE_RECAP;
		public const char MT_GALSATO_DATA_ACTION_UPDATE = MTProtocol.VMT_DATA_RESPONSE_TYPE_UPDATE;
		/// <summary>
		/// The values of MTH_OPERATION: CLEAR is the recap-complete flag and DONE is the
		/// response-complete flag.
		/// </summary>
		public const char MT_GALSATO_DATA_OPERATION_CLEAR = MTProtocol.VMT_DATA_RESPONSE_FLAG_RECAP_COMPLETE;
		public const char MT_GALSATO_DATA_OPERATION_DONE = MTProtocol.VMT_DATA_RESPONSE_FLAG_RESPONSE_COMPLETE;
	}
}
