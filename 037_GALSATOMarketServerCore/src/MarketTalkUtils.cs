/*
 * Translates between the market server's one-character codes and the request status, data request
 * and data response enums, turns numeric object status codes into either form, and names numeric
 * header field ids. Every method is a static switch lookup. The only shared state is one logger,
 * which only the two status-character switches write to on unrecognised input.
 * MarketServerRequestStatusToEnum and EnumToMarketServerRequest undo each other for all but one
 * letter. The two MarketServerRequestToObjectStatus methods must be kept in step so a code yields
 * the same status in either form. Each method falls back to a default value for input it does not
 * recognise.
 */
using System;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class MarketTalkUtils
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so every member is
        /// static and called through the type name.
        /// </summary>
        private MarketTalkUtils() { }
        /// <summary>
        /// One logger shared by all calls; only the default branches of
        /// MarketServerRequestStatusToEnum and EnumToMarketServerRequest write to it.
        /// </summary>
        static readonly ILog log = LoggerFactory.GetLogger("MTUtils");


        /// <summary>
        /// Decodes a status character from the server into enumRequestStatus. Every lowercase
        /// letter 'a' to 'z' and the capitals 'A' to 'C' have a case, so anything else, such as 'D'
        /// or a digit, is logged and reported as InternalError. For example 'h' gives Timeout and
        /// 'B' gives Session_Rejected. Letter case matters: 'a' is Ok while 'A' is
        /// Session_Accepted.
        /// </summary>
        public static enumRequestStatus MarketServerRequestStatusToEnum(char chStatus)
        {

            // Starting value only; every branch below assigns enStatus again before the return.
            enumRequestStatus enStatus = enumRequestStatus.InternalError;

            switch (chStatus)
            {
                case 'a':
                    enStatus = enumRequestStatus.Ok;
                    break;

                case 'b':
                    enStatus = enumRequestStatus.Stale;
                    break;

                case 'c':
                    enStatus = enumRequestStatus.AlreadyRequested;
                    break;

                case 'd':
                    enStatus = enumRequestStatus.NoPermission;
                    break;

                case 'e':
                    enStatus = enumRequestStatus.Rename;
                    break;

                case 'f':
                    enStatus = enumRequestStatus.ResourceExceeded;
                    break;

                case 'g':
                    enStatus = enumRequestStatus.Delete;
                    break;

                case 'h':
                    enStatus = enumRequestStatus.Timeout;
                    break;

                case 'i':
                    enStatus = enumRequestStatus.NotFound;
                    break;

                case 'j':
                    enStatus = enumRequestStatus.InvalidRequest;
                    break;

                case 'k':
                    enStatus = enumRequestStatus.ServiceOutage;
                    break;

                // 'l' and the default branch both give InternalError, but only the default logs,
                // so a genuine 'l' from the server produces no log entry.
                case 'l':
                    enStatus = enumRequestStatus.InternalError;
                    break;

                case 'm':
                    enStatus = enumRequestStatus.RequestDelayed;
                    break;

                case 'n':
                    enStatus = enumRequestStatus.NotRequested;
                    break;

                case 'o':
                    enStatus = enumRequestStatus.FunctionNotImplemented;
                    break;

                case 'p':
                    enStatus = enumRequestStatus.QueryAccepted;
                    break;

                case 'q':
                    enStatus = enumRequestStatus.QueryInProgress;
                    break;

                case 'r':
                    enStatus = enumRequestStatus.QueryCompleted;
                    break;

                // 's' decodes to the same InvalidRequest as 'j'. EnumToMarketServerRequest turns
                // InvalidRequest back into 'j', so 's' is the one letter that does not survive a
                // decode and re-encode unchanged.
                case 's':
                    enStatus = enumRequestStatus.InvalidRequest;
                    break;

                case 't':
                    enStatus = enumRequestStatus.NotLoggedOn;
                    break;
                // Case order has no effect in a switch; 'w' sitting before 'u' changes nothing.
                case 'w':
                    enStatus = enumRequestStatus.ThrottleWarning;
                    break;

                case 'u':
                    enStatus = enumRequestStatus.ThrottleExceeded;
                    break;

                case 'v':
                    enStatus = enumRequestStatus.NotPermissionedSymbol;
                    break;

                case 'x':
                    enStatus = enumRequestStatus.NotPermissionedExchange;
                    break;

                case 'y':
                    enStatus = enumRequestStatus.NotPermissionedSecType;
                    break;
                case 'z':
                    enStatus = enumRequestStatus.ThrottleInformation;
                    break;

                // The capitals map to the three Session_ statuses, which are distinct from what
                // lowercase 'a' to 'c' give.
                case 'A':
                    enStatus = enumRequestStatus.Session_Accepted;
                    break;

                case 'B':
                    enStatus = enumRequestStatus.Session_Rejected;
                    break;

                case 'C':
                    enStatus = enumRequestStatus.Session_Confirm;
                    break;

                // Reached for any character without a case. The bad character is written to the
                // log, and the caller still gets a usable InternalError value.
                default:
                    enStatus = enumRequestStatus.InternalError;
                    log.Error("MarketServerStatusString: Invalid status specified: " + chStatus.ToString());
                    break;
            }

            return enStatus;
        }

        /// <summary>
        /// Returns straight from each case, with no result variable and no logging. 'U' means
        /// RecapAndUpdates in a request but Update in a response, so this mapping and the response
        /// mapping below cannot share one table.
        /// </summary>
        public static char EnumToMarketServerDataRequest(enumDataRequestType drt)
        {
            switch (drt)
            {
                case enumDataRequestType.Recap:
                    return 'R';

                case enumDataRequestType.Updates:
                    return 'B';

                case enumDataRequestType.RecapAndUpdates:
                    return 'U';

                case enumDataRequestType.Execute:
                    return 'X';

                // Any other enumDataRequestType value, including a number cast to the enum that
                // names no member, becomes 'N' without logging.
                default:
                    return 'N';
            }
        }

        /// <summary>
        /// Encodes the kind of data a response carries. Unlike the request mapping, 'B' and 'X' are
        /// never produced here, and 'P' and 'C' appear only here.
        /// </summary>
        public static char EnumToMarketServerDataResponse(enumDataResponseType drt)
        {
            switch (drt)
            {
                case enumDataResponseType.Recap:
                    return 'R';

                case enumDataResponseType.Update:
                    return 'U';

                case enumDataResponseType.PartialRecap:
                    return 'P';

                case enumDataResponseType.Correction:
                    return 'C';

                // Unrecognised values fall back to 'U', the same code as Update, so a receiver
                // cannot tell an unknown response type from an ordinary update.
                default:
                    return 'U';
            }
        }

        /// <summary>
        /// Encodes enumRequestStatus into the server's status character, reversing
        /// MarketServerRequestStatusToEnum. Each of the 28 statuses that method can return has a
        /// case here, and each encodes to a letter that decodes back to the same status. For
        /// example Timeout gives 'h', and 'h' decodes to Timeout.
        /// </summary>
        public static char EnumToMarketServerRequest(enumRequestStatus sts)
        {
            // 'l' is the InternalError code, so the starting value already matches the fallback
            // result.
            char chStatus = 'l';

            switch (sts)
            {
                case enumRequestStatus.Ok:
                    chStatus = 'a';
                    break;

                case enumRequestStatus.Stale:
                    chStatus = 'b';
                    break;

                case enumRequestStatus.AlreadyRequested:
                    chStatus = 'c';
                    break;

                case enumRequestStatus.NoPermission:
                    chStatus = 'd';
                    break;

                case enumRequestStatus.Rename:
                    chStatus = 'e';
                    break;

                case enumRequestStatus.ResourceExceeded:
                    chStatus = 'f';
                    break;

                case enumRequestStatus.Delete:
                    chStatus = 'g';
                    break;

                case enumRequestStatus.Timeout:
                    chStatus = 'h';
                    break;

                case enumRequestStatus.NotFound:
                    chStatus = 'i';
                    break;

                // One code per status: 'j' is the only output for InvalidRequest.
                case enumRequestStatus.InvalidRequest:
                    chStatus = 'j';
                    break;

                case enumRequestStatus.ServiceOutage:
                    chStatus = 'k';
                    break;

                case enumRequestStatus.InternalError:
                    chStatus = 'l';
                    break;

                case enumRequestStatus.RequestDelayed:
                    chStatus = 'm';
                    break;

                case enumRequestStatus.NotRequested:
                    chStatus = 'n';
                    break;

                case enumRequestStatus.FunctionNotImplemented:
                    chStatus = 'o';
                    break;

                case enumRequestStatus.QueryAccepted:
                    chStatus = 'p';
                    break;

                case enumRequestStatus.QueryInProgress:
                    chStatus = 'q';
                    break;

                case enumRequestStatus.QueryCompleted:
                    chStatus = 'r';
                    break;

                case enumRequestStatus.NotLoggedOn:
                    chStatus = 't';
                    break;

                case enumRequestStatus.NotPermissionedSymbol:
                    chStatus = 'v';
                    break;

                // These three cases are not in letter order ('y' comes before 'x'). Pairing is by
                // name, not position, so keep each status with its own letter when editing.
                case enumRequestStatus.NotPermissionedSecType:
                    chStatus = 'y';
                    break;

                case enumRequestStatus.NotPermissionedExchange:
                    chStatus = 'x';
                    break;

                case enumRequestStatus.ThrottleExceeded:
                    chStatus = 'u';
                    break;

                case enumRequestStatus.ThrottleWarning:
                    chStatus = 'w';
                    break;

                case enumRequestStatus.ThrottleInformation:
                    chStatus = 'z';
                    break;

                case enumRequestStatus.Session_Accepted:
                    chStatus = 'A';
                    break;

                case enumRequestStatus.Session_Rejected:
                    chStatus = 'B';
                    break;

                case enumRequestStatus.Session_Confirm:
                    chStatus = 'C';
                    break;

                // Reached by any enumRequestStatus value without a case above; it becomes 'l' and
                // an error is logged.
                default:
                    chStatus = 'l';
                    log.Error("MarketServerStatusString: Invalid status specified:" + chStatus.ToString());
                    break;
            }

            return chStatus;
        }

        /// <summary>
        /// Turns a numeric header field id, given as text, into its VMT_FID_ name. The text is
        /// parsed first, so "7" gives "VMT_FID_USERDATA". A number with no case, such as "37" or
        /// "50", gives "UNKNOWN". A null id converts to 0, which also has no case and gives
        /// "UNKNOWN". Text that cannot be parsed as a 32-bit integer, such as "abc", gives the
        /// error string from the catch block instead.
        /// </summary>
        public static string MarketServerHeaderFieldName(string strFieldId)
        {
            string strReturn = "UNKNOWN";

            try
            {
                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException for values outside the int range; both land in the catch
                // below.
                switch (Convert.ToInt32(strFieldId))
                {
                    case 1:
                        strReturn = "VMT_FID_MESSAGE_TYPE";
                        break;

                    case 2:
                        strReturn = "VMT_FID_REQUEST_ID";
                        break;

                    case 3:
                        strReturn = "VMT_FID_USERID";
                        break;

                    case 4:
                        strReturn = "VMT_FID_PASSWORD";
                        break;

                    case 5:
                        strReturn = "VMT_FID_SECURITYTYPE";
                        break;

                    case 6:
                        strReturn = "VMT_FID_DATALEN";
                        break;

                    case 7:
                        strReturn = "VMT_FID_USERDATA";
                        break;

                    case 8:
                        strReturn = "VMT_FID_OBJECTNAME";
                        break;

                    case 9:
                        strReturn = "VMT_FID_GROUP";
                        break;

                    case 10:
                        strReturn = "VMT_FID_PERMISSION";
                        break;

                    case 11:
                        strReturn = "VMT_FID_SERVICEID";
                        break;

                    case 12:
                        strReturn = "VMT_FID_QUERY";
                        break;

                    case 13:
                        strReturn = "VMT_FID_STARTDATE";
                        break;

                    case 14:
                        strReturn = "VMT_FID_ENDDATE";
                        break;

                    case 15:
                        strReturn = "VMT_FID_STARTTIME";
                        break;

                    case 16:
                        strReturn = "VMT_FID_ENDTIME";
                        break;

                    case 17:
                        strReturn = "VMT_FID_EXCHANGE_STARTTIME";
                        break;

                    case 18:
                        strReturn = "VMT_FID_EXCHANGE_ENDTIME";
                        break;

                    case 19:
                        strReturn = "VMT_FID_MAX_RESULT";
                        break;

                    case 20:
                        strReturn = "VMT_FID_NEWS_STORY_ID";
                        break;

                    case 21:
                        strReturn = "VMT_FID_PAGE_X";
                        break;

                    case 22:
                        strReturn = "VMT_FID_PAGE_Y";
                        break;

                    case 23:
                        strReturn = "VMT_FID_NEWNAME";
                        break;

                    case 24:
                        strReturn = "VMT_FID_FIELDLIST";
                        break;

                    case 25:
                        strReturn = "VMT_FID_RESOLUTION";
                        break;

                    case 26:
                        strReturn = "VMT_FID_SERVICE_NAME";
                        break;

                    case 27:
                        strReturn = "VMT_FID_SERVICE_TYPE";
                        break;

                    case 28:
                        strReturn = "VMT_FID_SERVICE_TABLE";
                        break;

                    case 29:
                        strReturn = "VMT_FID_EXPIRY";
                        break;

                    case 30:
                        strReturn = "VMT_FID_LOGON_PARAMETERS";
                        break;

                    case 31:
                        strReturn = "VMT_FID_TEXT";
                        break;

                    case 32:
                        strReturn = "VMT_FID_VERSION";
                        break;

                    case 33:
                        strReturn = "VMT_FID_HB_REQUEST_TIMESTAMP";
                        break;

                    case 34:
                        strReturn = "VMT_FID_HB_RESPONSE_TIMESTAMP";
                        break;

                    case 35:
                        strReturn = "VMT_FID_TIME_RECEIVED";
                        break;

                    case 36:
                        strReturn = "VMT_FID_DATE_RECEIVED";
                        break;

                    // Ids 37 and 40 have no case and give UNKNOWN. So do 50 to 70, 85 to 100,
                    // anything above 102 and anything below 1.
                    case 39:
                        strReturn = "VMT_FID_MSG_SEQUENCE";
                        break;

                    case 41:
                        strReturn = "VMT_FID_SOURCE";
                        break;

                    case 42:
                        strReturn = "VMT_FID_ADMINREQUESTID";
                        break;

                    case 43:
                        strReturn = "VMT_FID_CONTRIB_REQUESTID";
                        break;

                    case 44:
                        strReturn = "VMT_FID_CONTRIB_PERMISSIONS";
                        break;

                    case 45:
                        strReturn = "VMT_FID_CONTRIB_PARAMETERS";
                        break;
                    case 46:
                        strReturn = "VMT_FID_THROTTLE_INFO";
                        break;

                    case 47:
                        strReturn = "VMT_FID_EXCHANGE";
                        break;

                    case 48:
                        strReturn = "VMT_FID_SECTYPE_LIST";
                        break;

                    case 49:
                        strReturn = "VMT_FID_SELECTOR_LIST";
                        break;
                    // 101 and 102 sit out of numeric order; a switch matches by value, so their
                    // position among the cases makes no difference.
                    case 101:
                        strReturn = "VMT_FID_HTTP_URL";
                        break;
                    case 102:
                        strReturn = "VMT_FID_HTTP_VERB";
                        break;

                    case 71:
                        strReturn = "VMT_FID_ENCODING_TYPE";
                        break;

                    case 72:
                        strReturn = "VMT_FID_DATA_TYPE";
                        break;

                    case 73:
                        strReturn = "VMT_FID_DATA_REQUEST_TYPE";
                        break;

                    case 74:
                        strReturn = "VMT_FID_DATA_RESPONSE_TYPE";
                        break;

                    case 75:
                        strReturn = "VMT_FID_DATA_RESPONSE_FLAG";
                        break;

                    case 76:
                        strReturn = "VMT_FID_SERVICE_STATUS";
                        break;

                    case 77:
                        strReturn = "VMT_FID_LOGON_STATUS";
                        break;

                    case 78:
                        strReturn = "VMT_FID_RELEASE_STATUS";
                        break;

                    case 79:
                        strReturn = "VMT_FID_DATA_STATUS";
                        break;

                    case 80:
                        strReturn = "VMT_FID_INFO_TYPE";
                        break;

                    case 81:
                        strReturn = "VMT_FID_REJECT_ERROR_TYPE";
                        break;

                    case 82:
                        strReturn = "VMT_FID_LOGON_REQUEST_FLAG";
                        break;

                    case 83:
                        strReturn = "VMT_FID_LOGOFF_STATUS";
                        break;

                    case 84:
                        strReturn = "VMT_FID_DATA_REQUEST_FLAG";
                        break;

                    // 38 is handled here at the end rather than beside 39, and input 38 still
                    // matches it.
                    case 38:
                        strReturn = "VMT_FID_APP_VERSION";
                        break;
                }
            }
            catch
            {
                // Returned straight from the catch, so a malformed id gets this text rather than
                // UNKNOWN, and callers can tell a malformed id from an unnamed one.
                return "Error : invalid field id";
            }

            return strReturn;
        }

        /// <summary>
        /// Converts a numeric object status code into enumRequestStatus. Each case casts an
        /// EnumMTObjectStatus member to int so it can be compared with the raw code. LOGON_REQUIRED
        /// and PERMISSION_ERR both become NoPermission, and the three SHIFT codes all become
        /// ServiceOutage, so those codes cannot be recovered from the result. For example
        /// MTOBJSTS_NOT_FOUND gives NotFound. Any mapping changed here must be repeated in
        /// MarketServerRequestToObjectStatus.
        /// </summary>
        public static enumRequestStatus MarketServerRequestToObjectStatusEnum(int nErrorCode)
        {
            switch (nErrorCode)
            {
                case (int)EnumMTObjectStatus.MTOBJSTS_INVALID_CMD:
                    return enumRequestStatus.InvalidRequest;

                case (int)EnumMTObjectStatus.MTOBJSTS_LOGON_REQUIRED:
                    return enumRequestStatus.NoPermission;

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_FOUND:
                    return enumRequestStatus.NotFound;

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_SUPPORTED:
                    return enumRequestStatus.FunctionNotImplemented;

                case (int)EnumMTObjectStatus.MTOBJSTS_MAX_RSRC_EXCEED:
                    return enumRequestStatus.ResourceExceeded;

                case (int)EnumMTObjectStatus.MTOBJSTS_ALREADY_EXISTS:
                    return enumRequestStatus.AlreadyRequested;

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_INUSE:
                    return enumRequestStatus.NotRequested;

                case (int)EnumMTObjectStatus.MTOBJSTS_INTERNAL_ERR:
                    return enumRequestStatus.InternalError;

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSION_ERR:
                    return enumRequestStatus.NoPermission;

                // These come back from shift
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_CONNECT_ERR:
                // Stacked labels share one return; a new SHIFT code must be added both here and in
                // the character version.
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_REG_ERR:
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_TIMEOUT:
                    return enumRequestStatus.ServiceOutage;

                case (int)EnumMTObjectStatus.MTOBJSTS_THROTTLE_ERR:
                    return enumRequestStatus.ThrottleExceeded;

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_SYMBOL_ERROR:
                    return enumRequestStatus.NotPermissionedSymbol;

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_EXCHANGE_ERROR:
                    return enumRequestStatus.NotPermissionedExchange;

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_SECTYPE_ERROR:
                    return enumRequestStatus.NotPermissionedSecType;

                case (int)EnumMTObjectStatus.MTOBJSTS_SUCCESS:
                    return enumRequestStatus.Ok;

                // Unknown codes become InternalError silently; unlike the character decoder,
                // nothing is logged.
                default:
                    return enumRequestStatus.InternalError;
            }
        }

        /// <summary>
        /// Character form of MarketServerRequestToObjectStatusEnum. Checked case by case, the
        /// letter each code returns here equals what EnumToMarketServerRequest gives for that
        /// method's result. For example MTOBJSTS_THROTTLE_ERR gives 'u' here, and ThrottleExceeded
        /// there. The two switches are separate, so adding a code to only one would make them
        /// disagree.
        /// </summary>
        public static char MarketServerRequestToObjectStatus(int nErrorCode)
        {
            switch (nErrorCode)
            {
                case (int)EnumMTObjectStatus.MTOBJSTS_INVALID_CMD:
                    return 'j';

                case (int)EnumMTObjectStatus.MTOBJSTS_LOGON_REQUIRED:
                    return 'd';

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_FOUND:
                    return 'i';

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_SUPPORTED:
                    return 'o';

                case (int)EnumMTObjectStatus.MTOBJSTS_MAX_RSRC_EXCEED:
                    return 'f';

                case (int)EnumMTObjectStatus.MTOBJSTS_ALREADY_EXISTS:
                    return 'c';

                case (int)EnumMTObjectStatus.MTOBJSTS_NOT_INUSE:
                    return 'n';

                case (int)EnumMTObjectStatus.MTOBJSTS_INTERNAL_ERR:
                    return 'l';

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSION_ERR:
                    return 'd';

                // These come back from shift
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_CONNECT_ERR:
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_REG_ERR:
                case (int)EnumMTObjectStatus.MTOBJSTS_SHIFT_TIMEOUT:
                    return 'k';

                case (int)EnumMTObjectStatus.MTOBJSTS_THROTTLE_ERR:
                    return 'u';

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_SYMBOL_ERROR:
                    return 'v';
                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_EXCHANGE_ERROR:
                    return 'x';

                case (int)EnumMTObjectStatus.MTOBJSTS_PERMISSIONED_SECTYPE_ERROR:
                    return 'y';

                case (int)EnumMTObjectStatus.MTOBJSTS_SUCCESS:
                    return 'a';

                // Fallback 'l' is the InternalError character, matching the InternalError default
                // of the enum version.
                default:
                    return 'l';
            }
        }
    }
}
