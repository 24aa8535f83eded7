/*
 * Turns a status message into a decoded request status: Status, a readable StatusMessage and an
 * optional NewName. It also sets Release and Rerequest flags that tell the receiver whether to
 * drop the request and whether to send it again. The class can wrap an incoming MarketTalk or
 * build a fresh status message with MarketTalkBuilder. Every constructor ends in
 * ParseHeaderFields, which reads the data-status and text header fields and derives all the public
 * fields.
 */
namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerRequestStatus.
	/// </summary>
	public class MarketServerRequestStatus : MarketTalk
	{
		public bool Release;			// release this from your local queue, don't need status updates
		public bool Rerequest;		// request this again please
		public enumRequestStatus Status;
		public string StatusMessage;
		public string NewName;

		/// <summary>
		/// Names each known status; any value without a case falls back to the enum's own ToString.
		/// The Session_ values lose their underscore, e.g. Session_Accepted gives
		/// "SessionAccepted".
		/// </summary>
		string RequestStatusToString(enumRequestStatus rs)
		{
			string strRet = rs.ToString();

			switch (rs)
			{
				case enumRequestStatus.NotDefined:
					strRet = "NotDefined";
					break;
				case enumRequestStatus.Ok:
					strRet = "Ok";
					break;
				case enumRequestStatus.Stale:
					strRet = "Stale";
					break;
				case enumRequestStatus.AlreadyRequested:
					strRet = "AlreadyRequested";
					break;
				case enumRequestStatus.NoPermission:
					strRet = "NoPermission";
					break;
				case enumRequestStatus.Rename:
					strRet = "Rename";
					break;
				case enumRequestStatus.ResourceExceeded:
					strRet = "ResourceExceeded";
					break;
				case enumRequestStatus.Delete:
					strRet = "Delete";
					break;
				case enumRequestStatus.Timeout:
					strRet = "Timeout";
					break;
				case enumRequestStatus.NotFound:
					strRet = "NotFound";
					break;
				case enumRequestStatus.RequestDelayed:
					strRet = "RequestDelayed";
					break;
				case enumRequestStatus.InvalidRequest:
					strRet = "InvalidRequest";
					break;
				case enumRequestStatus.ServiceOutage:
					strRet = "ServiceOutage";
					break;
				case enumRequestStatus.InternalError:
					strRet = "InternalError";
					break;
				case enumRequestStatus.ServiceNotAvaiable:
					strRet = "ServiceNotAvaiable";
					break;
				case enumRequestStatus.FunctionNotImplemented:
					strRet = "FunctionNotImplemented";
					break;
				case enumRequestStatus.QueryAccepted:
					strRet = "QueryAccepted";
					break;
				case enumRequestStatus.QueryInProgress:
					strRet = "QueryInProgress";
					break;
				case enumRequestStatus.QueryCompleted:
					strRet = "QueryCompleted";
					break;
				case enumRequestStatus.ThrottleExceeded:
					strRet = "ThrottleExceeded";
					break;
				case enumRequestStatus.ThrottleWarning:
					strRet = "ThrottleWarning";
					break;
				case enumRequestStatus.NotPermissionedSymbol:
					strRet = "NotPermissionedSymbol";
					break;
				case enumRequestStatus.NotPermissionedSecType:
					strRet = "NotPermissionedSecType";
					break;
				case enumRequestStatus.NotPermissionedExchange:
					strRet = "NotPermissionedExchange";
					break;
				case enumRequestStatus.ThrottleInformation:
					strRet = "ThrottleInfomation";
					break;
                case enumRequestStatus.Session_Accepted:
                    strRet = "SessionAccepted";
                    break;
                case enumRequestStatus.Session_Rejected:
                    strRet = "SessionRejected";
                    break;
                case enumRequestStatus.Session_Confirm:
                    strRet = "SessionConfirm";
                    break;
			}
			return strRet;
		}

		public MarketServerRequestStatus(MarketTalk mt)
			:base(mt)
		{
			ParseHeaderFields();
		}

		/// <summary>
		/// Uses the parameterless base constructor, then builds a message of type 4 carrying the
		/// object name and request type from mt plus the given status. It parses those bytes so
		/// Header is filled before ParseHeaderFields runs.
		/// </summary>
		public MarketServerRequestStatus(MarketTalk mt, enumRequestStatus sts, string strStatus)
		{
			char hcSts = MarketTalkUtils.EnumToMarketServerRequest(sts);
			char hcdataRq = MarketTalkUtils.EnumToMarketServerDataRequest(mt.DataRequestType);

			MarketTalkBuilder mtb = new MarketTalkBuilder();

			mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 4);
			mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, mt.Request);
			mtb.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, hcdataRq);
			mtb.AddField(MTProtocol.VMT_FID_DATA_STATUS, hcSts);
			mtb.AddField(MTProtocol.VMT_FID_TEXT, strStatus);	// Diagostic Message

			// ParseMessageBytes must run before ParseHeaderFields, since the header fields are
			// read from the parsed message.
			ParseMessageBytes(mtb.DataBytes, 0, mtb.DataLength);

			ParseHeaderFields();
		}

		/// <summary>
		/// Builds a status message from raw parts rather than from an existing request; it also
		/// carries the service ID, and adds user data and permission fields only when they are
		/// given.
		/// </summary>
		public MarketServerRequestStatus(enumRequestStatus rs, galsatoPermission perm, uint uServiceID, string strObjectName, char ucDataRequestType, string strStatusMsg, string strEcho)
		{
			char hcSts = MarketTalkUtils.EnumToMarketServerRequest(rs);

			MarketTalkBuilder mtb = new MarketTalkBuilder();

			mtb.AddField(MTProtocol.VMT_FID_MESSAGE_TYPE, 4);
			mtb.AddField(MTProtocol.VMT_FID_SERVICEID, uServiceID.ToString());
			mtb.AddField(MTProtocol.VMT_FID_OBJECTNAME, strObjectName);
			mtb.AddField(MTProtocol.VMT_FID_DATA_REQUEST_TYPE, ucDataRequestType);	// Must work with tick only requests from WMD
			mtb.AddField(MTProtocol.VMT_FID_DATA_STATUS, hcSts);
			mtb.AddField(MTProtocol.VMT_FID_TEXT, strStatusMsg);	// Diagostic Message

			// Echo text is added only when it is non-null and non-empty, so an empty echo leaves
			// no user-data field.
			if ((strEcho != null) && (strEcho != ""))
			{
				mtb.AddField(MTProtocol.VMT_FID_USERDATA, strEcho);
			}

			if (perm != null)
			{
				mtb.AddField(MTProtocol.VMT_FID_PERMISSION, perm.AsString());
			}

			ParseMessageBytes(mtb.DataBytes, 0, mtb.DataLength);

			ParseHeaderFields();
		}

		public void ParseHeaderFields()
		{
			string strStatus = null ;
			string strDiagnostic = null;

			// With no header, both strings stay null and the status falls to InternalError below.
			if (this.Header != null)
			{
				strStatus = this.Header.GetField(MTProtocol.VMT_FID_DATA_STATUS);
				strDiagnostic = this.Header.GetField(MTProtocol.VMT_FID_TEXT);
			}

			enumRequestStatus st;

			if(!string.IsNullOrEmpty(strStatus) )
			{
				// Only the first character of the status field is decoded.
				st = MarketTalkUtils.MarketServerRequestStatusToEnum(strStatus[0]);
			}
			else
			{
				st = enumRequestStatus.InternalError;
			}

			if (st == enumRequestStatus.Rename)
			{
				// Header is non-null here, since a missing header always yields InternalError
				// rather than Rename.
				this.NewName = this.Header.GetField(MTProtocol.VMT_FID_NEWNAME);
			}

			this.Status = st;

			if(string.IsNullOrEmpty(strStatus) && string.IsNullOrEmpty(strDiagnostic))
			{
				this.StatusMessage = RequestStatusToString(st);
            }
			else
			{
				// Appends the raw status and diagnostic; e.g. an empty status with diagnostic "no
				// route" gives "InternalError [, no route]".
				this.StatusMessage = RequestStatusToString(st) + " [" + strStatus + ", " + strDiagnostic + "]";
			}

			// Both flags are reset first, so a repeated call does not keep flags from an earlier
			// status.
			this.Rerequest = false;
			this.Release = false;

			// Ok, Stale, QueryAccepted, QueryInProgress, RequestDelayed, ServiceNotAvaiable,
			// FunctionNotImplemented, the three throttle statuses, Session_Accepted and
			// Session_Confirm set neither flag.
			switch(st)
			{
				// release (abandon/forget) if you get any of these
				case enumRequestStatus.NotDefined:
				case enumRequestStatus.AlreadyRequested:
				case enumRequestStatus.NoPermission:
				case enumRequestStatus.Rename:
				case enumRequestStatus.ResourceExceeded:
				case enumRequestStatus.Delete:
				case enumRequestStatus.Timeout:
				case enumRequestStatus.NotFound:
				case enumRequestStatus.InvalidRequest:
				case enumRequestStatus.ServiceOutage:
				case enumRequestStatus.InternalError:
				case enumRequestStatus.QueryCompleted:
				case enumRequestStatus.NotPermissionedSymbol:
				case enumRequestStatus.NotPermissionedExchange:
				case enumRequestStatus.NotPermissionedSecType:
                case enumRequestStatus.Session_Rejected:
					this.Release = true;
					break;
			}

			// Timeout and ServiceOutage are also in the release list above, so both end with
			// Release and Rerequest true.
			switch(st)
			{
					// re-request (trusting that things will have improved) if
					// you get any of these responses to your original request.
				case enumRequestStatus.Timeout:
				case enumRequestStatus.ServiceOutage:
					this.Rerequest = true;
					break;
			}
		}
	}
}
