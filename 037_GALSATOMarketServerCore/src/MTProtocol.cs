using System;
using System.Text;
using System.Web;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Holds the wire codes shared by clients and server. Every value here is part of the protocol,
	/// so changing one breaks any peer still using the old number or letter.
	/// </summary>
	public class MTProtocol
	{
		//
		// ***** PROTOCOL VERSION *****
		//
		public const int VMT_VERSION_NO = 110;
		/// <summary>
		/// Must stay equal to VMT_VERSION_NO written as text; the two are kept in step by hand.
		/// </summary>
		public const string VMT_VERSION_NO_STR = "110";

		//
		// ***** VMTXXX STATUS *****
		//

		public const int MS_STS_OK = 1;							// Successful operation
		/// <summary>
		/// Status codes are negative multiples of ten, with MS_STS_OK the only positive value. A
		/// caller can test for failure with a check for less than zero.
		/// </summary>
		public const int MS_STS_INTERNALERROR = -20;			// Internal server error
		public const int MS_STS_PARAMSERROR = -30;				// Error in passed parameters
		public const int MS_STS_NOTPERMISSIONED = -40;			// Not or incorrectly logged in
		public const int MS_STS_NOTAVAILABLE = -50;				// Item not available on server
		public const int MS_STS_NOTIMPLEMENTED = -60;			// Currently not implemented on this server
		public const int MS_STS_WATCHLISTFULL = -70;			// Failure due to exceeded watch list
		public const int MS_STS_ALREADYREQUESTED = -80;			// Item is already being requested
		public const int MS_STS_NOTREQUESTED = -90;				// Item is not currently requested
		public const int MS_STS_CONFIGERROR = -100;				// Just what you think it is
		public const int MS_STS_INVALIDPASSWORD = -110;			// VE, VMDS or now VMS password invalid
		public const int MS_STS_SERVERUNAVAILABLE = -120;		// Any back end server is not available
		public const int MS_STS_PROXYERROR = -130;				// Proxy server communication problem
		public const int MS_STS_NETWORKERROR = -140;			// Network communication problem

		/// <summary>
		/// Codes from here down go on in steps of -10. A new status code should take the next free
		/// multiple so that none is reused.
		/// </summary>
		public const int MS_STS_THROTTLEEXCEEDED = -150;           // Throttle limit exceeded

		public const int MS_STS_NOTPERMISSIONED_SYMBOL 			= -160;			// Not permissioned for symbol
		public const int MS_STS_NOTPERMISSIONED_EXCHANGE 		= -170;			// Not permissioned for exchange
		public const int MS_STS_NOTPERMISSIONED_SECTYPE 		= -180;			// Not permissioned for security type

		//
		// ***** VMTXXX MESSAGE TYPE *****
		//

		public const int VMT_MSG_LOGON_REQUEST = 31;
		/// <summary>
		/// Request types are numbered from 31 up and responses from 1 up, so the message type alone
		/// tells a request from a response.
		/// </summary>
		public const int VMT_MSG_LOGOFF_REQUEST = 32;
		public const int VMT_MSG_DATA_REQUEST = 33;
		public const int VMT_MSG_RELEASE_REQUEST = 34;
		public const int VMT_MSG_HEARTBEAT_REQUEST = 35;
		public const int VMT_MSG_CONTRIB_REQUEST = 36;
		public const int VMT_MSG_CHANGE_REQUEST = 37;
		public const int VMT_MSG_EXECUTE_REQUEST = 38;

		/// <summary>
		/// The logon response code, 1, is also the value of VMT_FID_MESSAGE_TYPE. Field IDs and
		/// message types are separate number spaces and must not be compared with each other.
		/// </summary>
		public const int VMT_MSG_LOGON_RESPONSE = 1;
		public const int VMT_MSG_LOGOFF_RESPONSE = 2;
		public const int VMT_MSG_DATA_RESPONSE = 3;
		public const int VMT_MSG_DATA_STATUS_RESPONSE = 4;
		public const int VMT_MSG_RELEASE_RESPONSE = 5;
		public const int VMT_MSG_HEARTBEAT_RESPONSE = 6;

		/// <summary>
		/// Server-initiated messages use their own range from 61, clear of both requests and
		/// responses.
		/// </summary>
		public const int VMT_MSG_SERVICE_STATUS = 61;
		public const int VMT_MSG_REJECT = 62;
		public const int VMT_MSG_BROADCAST = 63;
		// Server-initiated connection control, answered by no data (MarketServerProvider ignores them).
		public const int VMT_MSG_DISCONNECT = 64;
		public const int VMT_MSG_RESET_QUEUE = 65;

		//
		// ***** VMTXXX CORRESPONDING FIELD IDs *****
		//

		public const int VMT_FID_MESSAGE_TYPE = 1;
		/// <summary>
		/// Field IDs 1 to 52 are used here, with 71 to 85 for status and flag fields. A new field
		/// needs an ID that is unused in both ranges.
		/// </summary>
		public const int VMT_FID_REQUEST_ID = 2;
		public const int VMT_FID_USERID = 3;
		public const int VMT_FID_PASSWORD = 4;
		public const int VMT_FID_SECURITYTYPE = 5;
		public const int VMT_FID_DATALEN = 6;
		public const int VMT_FID_USERDATA = 7;

		public const int VMT_FID_OBJECTNAME = 8;
		public const int VMT_FID_GROUP = 9;
		public const int VMT_FID_PERMISSION = 10;
        public const int VMT_FID_SERVICEID = 11;
        public const int VMT_FID_QUERY = 12;
        public const int VMT_FID_STARTDATE = 13;
        public const int VMT_FID_ENDDATE = 14;
        public const int VMT_FID_STARTTIME = 15;
        public const int VMT_FID_ENDTIME = 16;
        public const int VMT_FID_EXCHANGE_STARTTIME = 17;
        public const int VMT_FID_EXCHANGE_ENDTIME = 18;
        public const int VMT_FID_MAX_RESULT = 19;
        public const int VMT_FID_NEWS_STORY_ID = 20;
        public const int VMT_FID_PAGE_X = 21;
        public const int VMT_FID_PAGE_Y = 22;
        public const int VMT_FID_NEWNAME = 23;
        public const int VMT_FID_FIELDLIST = 24;
        public const int VMT_FID_RESOLUTION = 25;
        public const int VMT_FID_SERVICE_NAME = 26;
        public const int VMT_FID_SERVICE_TYPE = 27;
        public const int VMT_FID_SERVICE_TABLE = 28;
        public const int VMT_FID_EXPIRY = 29;
        public const int VMT_FID_LOGON_PARAMETERS = 30;
        public const int VMT_FID_TEXT = 31;
        public const int VMT_FID_VERSION = 32;
        public const int VMT_FID_HB_REQUEST_TIMESTAMP = 33;
		public const int VMT_FID_HB_RESPONSE_TIMESTAMP = 34;

		public const int VMT_FID_TIME_RECEIVED = 35;
		public const int VMT_FID_DATE_RECEIVED = 36;
		public const int VMT_FID_SOURCE_TIMESTAMP = 37;

		public const int VMT_FID_APP_VERSION = 38;

        public const int VMT_FID_MSG_SEQUENCE = 39;

		public const int VMT_FID_PERMISSIONS_QUALITY = 40;

        public const int VMT_FID_SOURCE = 41;

		public const int VMT_FID_ADMINREQUESTID = 42;
        public const int VMT_FID_CONTRIB_REQUESTID = 43;
        public const int VMT_FID_CONTRIB_PERMISSIONS = 44;
        public const int VMT_FID_CONTRIB_PARAMETERS = 45;

        public const int VMT_FID_THROTTLE_INFO = 46;

        public const int VMT_FID_EXCHANGE = 47;
		public const int VMT_FID_SECTYPE_LIST = 48;

		public const int VMT_FID_SELECTOR_LIST = 49;

        public const int VMT_FID_EXECUTE_COMMAND =					50;
        public const int VMT_FID_EXCHANGE_TABLE =					51;

		public const int VMT_FID_INTERNAL_LATENCY = 52;

		// HTTP Service
		public const int VMT_FID_HTTP_URL 			=	101;	// HTTP URL for requesting resource from external source
		public const int VMT_FID_HTTP_VERB			=	102;	// HTTP verb ( GET/POST/HEAD/TRACE
	
		/// <summary>
		/// Fields 71 to 85 carry single-character codes drawn from the value lists further down.
		/// </summary>
		public const int VMT_FID_ENCODING_TYPE		=	71;		// Binary Encoding
		public const int VMT_FID_DATA_TYPE			=	72;		// Type of data being provided
		public const int VMT_FID_DATA_REQUEST_TYPE	=	73;		// Build mode for stored data
		public const int VMT_FID_DATA_RESPONSE_TYPE	=	74;		// Response data type
		public const int VMT_FID_DATA_RESPONSE_FLAG	=	75;		// Response status flag
		public const int VMT_FID_SERVICE_STATUS		=	76;		// Service level status
		public const int VMT_FID_LOGON_STATUS			=	77;		// Logon status message info
		public const int VMT_FID_RELEASE_STATUS		=	78;		// Release status message info
		public const int VMT_FID_DATA_STATUS			=	79;		// Request status message info
		public const int VMT_FID_INFO_TYPE			=	80;		// Info/error message info
		public const int VMT_FID_REJECT_ERROR_TYPE	=	81;		// Reject type message info
        public const int VMT_FID_LOGON_REQUEST_FLAG = 82;		// Logon request flag info
        public const int VMT_FID_LOGOFF_STATUS = 83;
        public const int VMT_FID_DATA_REQUEST_FLAG = 84;        // Define nature of request (once-off or session/streaming)
        public const int VMT_FID_CONTRIBUTION_REQUEST_FLAG = 85;     // Define whether contribution is cached or not

		//
		// ***** VMTHTTP CORRESPONDING FIELD IDs *****
		//

		public const int VMT_FID_HTTP_DATA			=	101;	// URL requested
		public const int VMT_FID_HTTP_STATUSCODE	=	102;	// Return status
		public const int VMT_FID_HTTP_HEADER		=	103;	// Additional information from headers

		/// <summary>
		/// Service IDs are counted within each service family. Both tick data and news headlines
		/// are 1, so an ID is ambiguous without its service type.
		/// </summary>
		public const int VMT_SVC_INTRADAY_TICKDATA	=	1;		// Intraday tick data service

		public const int VMT_SVC_NEWS_HEADLINE		=	1;		// News headline service
        public const int VMT_SVC_NEWS_STORY = 2;		// News story service
        public const int VMT_SVC_NEWS_REFERENCES = 3;		// News relevant symbol reference service
		public const int VMT_SVC_NEWS_CATEGORIES =	4;		// News categorisation service
		public const int VMT_SVC_NEWS_PRIORITY =	5;		// News priority service

		//
		// ***** VMTXXX CORRESPONDING FIELD VALUE MEANINGS *****
		//

		public const char VMT_ENCODING_TYPE_PLAINTEXT 			=	'T';	// Do not encode message
		public const char VMT_ENCODING_TYPE_BASE64 				=	'4';	// Base 64 encode message

		public const char VMT_DATA_REQUEST_TYPE_RECAP_AND_UPDATES =	'U';	// Build and supply recap and update data
		public const char VMT_DATA_REQUEST_TYPE_RECAP 			=	'R';	// Build and supply recap data only
		public const char VMT_DATA_REQUEST_TYPE_UPDATES 		=	'B';	// Supply updates data only
		public const char VMT_DATA_REQUEST_TYPE_END_OF_DAY 		=	'E';	// Supply EOD data
		public const char VMT_DATA_REQUEST_TYPE_NOT_DEFINED 	=	'N';	// Request type not supplied
		public const char VMT_DATA_REQUEST_TYPE_CHANGE 			=	'C';	// Request type is change
		public const char VMT_DATA_REQUEST_TYPE_EXECUTE 		=	'X';	// Request type is execute

		public const char VMT_DATA_TYPE_UNKNOWN		 			=	'A';	// Data is of unknown type
		public const char VMT_DATA_TYPE_FIELD 		 			=	'B';	// Data is of field values
		public const char VMT_DATA_TYPE_BINARY 		 			=	'C';	// Data is of binary values (may not be plain ASCII)
		public const char VMT_DATA_TYPE_PAGE_TEXT	 			=	'D';	// Data is of Reuters page style (plain text)
		public const char VMT_DATA_TYPE_PAGE_CODED	 			=	'E';	// Data is of Reuters page style (utf8 characters)
		public const char VMT_DATA_TYPE_PDL			 			=	'F';	// Data is in PDL format
		public const char VMT_DATA_TYPE_NEWSSTORY	 			=	'G';	// Data is of news story form
		public const char VMT_DATA_TYPE_NEWSHEADLINE 			=	'H';	// Data is of news headline form
		public const char VMT_DATA_TYPE_NEWSBROADCAST			=	'I';	// Data is of news broadcast form
		public const char VMT_DATA_TYPE_TIME_SERIES	 			=	'J';	// Data is underlying historical data (Time Series)
		public const char VMT_DATA_TYPE_SESSION		 			=	'K';	// Data is to be sent in a session
		public const char VMT_DATA_TYPE_PERMISSION		 		=	'L';	// Data is permission structure
		public const char VMT_DATA_TYPE_HTTP			 		=	'M';	// Data is HTTP response content (requires further processing)
		public const char VMT_DATA_TYPE_HTML			 		=	'N';	// Data is HTML response content (requires further processing)
		public const char VMT_DATA_TYPE_TABLE			 		=	'O';	// Data is a structured dataset within a database
		public const char VMT_DATA_TYPE_XML			 			=	'P';	// Data is XML response
		public const char VMT_DATA_TYPE_TEXT			 		=	'Q';	// Data is TEXT response
		public const char VMT_DATA_TYPE_FIELD_LIST	 			=	'R';	// Data is FIELD LIST data


		/// <summary>
		/// Data status codes use lower case, then upper case for session states. 't' to 'y' are not
		/// in order, and 'u', 'w', 'v', 'x', 'y' and 'z' are all in use, so check the full list
		/// before adding one.
		/// </summary>
		public const char VMT_DATA_STATUS_OK 					=	'a';	// Successful operation
		public const char VMT_DATA_STATUS_STALE 				=	'b';	// Original data old, new data best possible
		public const char VMT_DATA_STATUS_ALREADY_REQUESTED 	=	'c';	// Request ID already requested
		public const char VMT_DATA_STATUS_NO_PERMISSION 		=	'd';	// User has no permission for this request
		public const char VMT_DATA_STATUS_RENAME 				=	'e';	// Data will be under new alias name instead
		public const char VMT_DATA_STATUS_RESOURCE_EXCEEDED 	=	'f';	// Not able to service request - resources exceeded
		public const char VMT_DATA_STATUS_DELETE 				=	'g';	// Item is no longer available
		public const char VMT_DATA_STATUS_TIMEOUT 				=	'h';	// Not able to service request - request timed out
		public const char VMT_DATA_STATUS_NOT_FOUND 			=	'i';	// Requested data is not available for this request
		public const char VMT_DATA_STATUS_INVALID_REQUEST 		=	'j';	// Request is invalid
		public const char VMT_DATA_STATUS_SERVICE_OUTAGE 		=	'k';	// Services required to fulfill this request not available
		public const char VMT_DATA_STATUS_INTERNAL_ERROR 		=	'l';	// Not able to service request due to internal server error
		public const char VMT_DATA_STATUS_REQUEST_DELAYED 		=	'm';	// Request is delayed due to busy online processes
		public const char VMT_DATA_STATUS_NOT_REQUESTED 		=	'n';	// Request issued to release was not found
		public const char VMT_DATA_STATUS_NOT_IMPLEMENTED 		=	'o';	// Currently not implemented on this server
		public const char VMT_DATA_STATUS_QUERY_ACCEPTED		=	'p';	// Query/Search accepted
		public const char VMT_DATA_STATUS_QUERY_IN_PROGRESS 	=	'q';	// Query/Search in progress
		public const char VMT_DATA_STATUS_QUERY_COMPLETED 		=	'r';	// Query/Search completed
		public const char VMT_DATA_STATUS_REQUIRED_FIELD_MISSING=	's';	// Required field missing from message
		public const char VMT_DATA_STATUS_NOT_LOGGED_ON			=	't';	// Client not logged on
		public const char VMT_DATA_STATUS_THROTTLE_EXCEEDED     =   'u';    // Throttle limit exceeded
		public const char VMT_DATA_STATUS_THROTTLE_WARNING		=	'w';	// Approaching throttle limit

		public const char VMT_DATA_STATUS_NOT_PERMISSIONED_SYMBOL 		= 'v';	// Not permissioned for symbol
		public const char VMT_DATA_STATUS_NOT_PERMISSIONED_EXCHANGE 	= 'x';	// Not permissioned for exchange
		public const char VMT_DATA_STATUS_NOT_PERMISSIONED_SECTYPE 		= 'y';	// Not permissioned for security type

		public const char VMT_DATA_STATUS_THROTTLE_INFO			= 'z';		// Throttle information for this user
		/// <summary>
		/// Upper case 'A' to 'C' are separate codes from lower case 'a' to 'c' above, so
		/// comparisons must be case-sensitive.
		/// </summary>
		public const char VMT_DATA_STATUS_SESSION_ACCEPTED		= 'A';		// A session was opened
		public const char VMT_DATA_STATUS_SESSION_REJECTED		= 'B';		// A session was rejected
		public const char VMT_DATA_STATUS_SESSION_CONFIRM		= 'C';		// A session open still ok

		public const char VMT_DATA_RESPONSE_TYPE_UPDATE 		=	'U';	// Data being supplied is update only
		public const char VMT_DATA_RESPONSE_TYPE_RECAP 			=	'R';	// Data being supplied is complete recap
		public const char VMT_DATA_RESPONSE_TYPE_PARTIAL_RECAP 	=	'P';	// Data being supplied is a partial recap
		public const char VMT_DATA_RESPONSE_TYPE_CORRECTION		=	'C';	// Data being supplied is correction for previous response

		/// <summary>
		/// Flag letters in the same field differ from each other. A flag field may carry several of
		/// them at once.
		/// </summary>
		public const char VMT_DATA_RESPONSE_FLAG_RECAP_COMPLETE = 	'C';	// Recap information is complete
		public const char VMT_DATA_RESPONSE_FLAG_RESPONSE_COMPLETE =	'D';	// Response data is complete
		public const char VMT_DATA_RESPONSE_FLAG_NONCACHEABLE =		'N';	// Response data cannot be cached
		public const char VMT_DATA_RESPONSE_FLAG_EXPIRES			=	'E';	// Response data has an expiry field
		public const char VMT_DATA_RESPONSE_FLAG_UNIQUE =		'U';		// Response data sent to one client only
		public const char VMT_DATA_RESPONSE_FLAG_SESSION =		'S';		// Response will be sent whenever it changes

		public const char VMT_DATA_CONTRIB_REQUEST_FLAG_NOCACHE = 'N';		// Do not cache request
		public const char VMT_DATA_CONTRIB_REQUEST_FLAG_UPDATECLIENTS =	'C';// Update clients with request

		public const char VMT_DATA_REQUEST_FLAG_SESSION =		'S';		// Information will be provided on subsequent events


		public const char VMT_INFO_TYPE_USERINFO	=	'U';		// User message information

		public const char VMT_INFO_TYPE_ERROR		=	'E';		// Error Information

		public const char VMT_REJECT_ERROR_TYPE_MESSAGE_TYPE_MISSING 		= 	'A';	// Message contained no message type
		public const char VMT_REJECT_ERROR_TYPE_INVALID_MESSAGE_TYPE		=	'B';	// Message type has no corresponding service
		public const char VMT_REJECT_ERROR_TYPE_MESSAGE_TOO_LONG			=	'C';	// Message exceeds maximum length
		public const char VMT_REJECT_ERROR_TYPE_MESSAGE_TOO_SHORT			=	'D';	// Message not long enough
		public const char VMT_REJECT_ERROR_TYPE_STX_MISSING					=	'E';	// <STX> character missing from message
		public const char VMT_REJECT_ERROR_TYPE_ETX_MISSING					=	'F';	// <ETX> character missing from message
		public const char VMT_REJECT_ERROR_TYPE_GS_MISSING					=	'G';	// <GS> char missing from message
		public const char VMT_REJECT_ERROR_TYPE_RS_MISSING					=	'H';	// <RS> char missing from message
		public const char VMT_REJECT_ERROR_TYPE_US_MISSING					=	'I';	// <US> char missing from message
		public const char VMT_REJECT_ERROR_TYPE_SI_MISSING					=	'J';	// <SI> char missing from message
		public const char VMT_REJECT_ERROR_TYPE_SO_MISSING					=	'K';	// <SO> char missing from message
		public const char VMT_REJECT_ERROR_TYPE_INVALID_FORMAT				=	'L';	// Message is formatted incorrectly
		public const char VMT_REJECT_ERROR_TYPE_RESOURCE_FAILURE			=	'M';	// Resource failure has occurred
		public const char VMT_REJECT_ERROR_TYPE_INTERNAL_ERROR				=	'N';	// Internal error in server has occurred
		public const char VMT_REJECT_ERROR_TYPE_NOT_LOGGED_ON				=	'O';	// User not logged on


		/// <summary>
		/// Only one compression letter can be chosen per logon flag field value shown here.
		/// </summary>
		public const char VMT_LOGON_REQUEST_FLAG_COMPRESSION_XCEED	= 	'C';	// Enable compression for this session using XCEED
		public const char VMT_LOGON_REQUEST_FLAG_COMPRESSION_ZLIB	= 	'Z';	// Enable compression for this session using ZLIB


		public const char	VMT_GRP_STATUS_OK					=	'O';	// Group status is OK
		public const char	VMT_GRP_STATUS_STALE				=	'S';	// Group status is currently stale

		public const char	VMT_SERVICE_STATUS_AVAILABLE 		=	'A';	// Service is ready
		public const char	VMT_SERVICE_STATUS_PENDING 			=	'P';	// Service is ready, backend services not yet available
		public const char	VMT_SERVICE_STATUS_UNAVAILABLE 		=	'D';	// Service is no longer ready
		public const char	VMT_SERVICE_STATUS_NOT_PERMISSIONED	=	'N';	// Service is not permissioned

		public const char	VMT_LOGON_STATUS_ACCEPTED			=	'A';	// Logon accepted
		public const char	VMT_LOGON_STATUS_NOT_PERMISSIONED	=	'P';	// Logon minimum permissions not met
		public const char	VMT_LOGON_STATUS_RESOURCES_EXCEEDED	=	'R';	// System resources exceeded, cannot logon
		public const char	VMT_LOGON_STATUS_NOT_ACCEPTED		=	'N';	// Logon not accepted, systems not ready
		public const char	VMT_LOGON_STATUS_INVALID_REQUEST	=	'I';	// Request was invalid (missing corresponding fields etc)
		public const char	VMT_LOGON_STATUS_ALREADY_LOGGED_ON	=	'L';	// Already logged on to server with Request ID
		public const char	VMT_LOGON_STATUS_UNSUPPORTED_VERSION	=	'U';	// Supplied version number not supported
		public const char	VMT_LOGON_STATUS_REQUIRED_FIELD_MISSING	=	'F';	// Required field missing from message
		public const char	VMT_LOGON_STATUS_INVALID_SERIAL	=	'S';	// Invalid machine serial number supplied

		public const char	VMT_LOGOFF_STATUS_ACCEPTED			=	'A';	// Logoff accepted
		public const char	VMT_LOGOFF_STATUS_NOT_LOGGED_ON		=	'B';	// Client not logged on
		public const char	VMT_LOGOFF_STATUS_INVALID_REQUEST	=	'C';	// Request was invalid

		public const char	VMT_RELEASE_STATUS_OK				=	'O';	// Release accepted
		public const char	VMT_RELEASE_STATUS_NOT_REQUESTED	=	'N';	// Release isssued to item not requested
		public const char	VMT_RELEASE_STATUS_REQUIRED_FIELD_MISSING	=	'X';	// Required field missing from message
		public const char	VMT_RELEASE_STATUS_INVALID_REQUEST	=	'Y';	// Request was invalid
		public const char	VMT_RELEASE_STATUS_ERROR_IN_RELEASE	=	'Z';	// Some release error

		/// <summary>
		/// Option switches travel as the characters '1' and '0', not as the integers 1 and 0.
		/// </summary>
		public const char	VMT_OPT_ON						=	'1';	// Option On
		public const char	VMT_OPT_OFF						=	'0';	// Option Off


		public const char VMT_NEWS_PRIORITY_NORMAL		= 		'N';	// Normal-priority news
		public const char VMT_NEWS_PRIORITY_MEDIUM		= 		'M';	// Medium-priority news
		public const char VMT_NEWS_PRIORITY_HIGH 		= 		'H';	// High-priority news

		#region Search/Query definitions
		// Logical search operators (VMT)
		public const string VMT_SEARCH_LOGICAL_OPERATOR_OR					= "|";
		public const string VMT_SEARCH_LOGICAL_OPERATOR_AND					= "&";
		public const string VMT_SEARCH_LOGICAL_OPERATOR_NOT					= "!";
		/// <summary>
		/// AND NOT is written as the AND token, a space and the NOT token. A parser that splits on
		/// spaces will see two operators here.
		/// </summary>
		public const string VMT_SEARCH_LOGICAL_OPERATOR_ANDNOT				= "& !";

		// Search operators (VMT)
		public const string VMT_SEARCH_OPERATOR_CONTAINS					= "ct";
		public const string VMT_SEARCH_OPERATOR_LIKE						= "lk";
		public const string VMT_SEARCH_OPERATOR_BEGINSWITH					= "bw";
		public const string VMT_SEARCH_OPERATOR_NEAR						= "nr";
		/// <summary>
		/// The comparison operators share leading characters. A parser that matches "&gt;" before
		/// "&gt;=" or "&gt;&lt;" will read those as "&gt;".
		/// </summary>
		public const string VMT_SEARCH_OPERATOR_EQUALS						= "=";
		public const string VMT_SEARCH_OPERATOR_GREATERTHAN					= ">";
		public const string VMT_SEARCH_OPERATOR_LESSTHAN					= "<";
		public const string VMT_SEARCH_OPERATOR_GREATERTHANEQ				= ">=";
		public const string VMT_SEARCH_OPERATOR_LESSTHANEQ					= "<=";		
		public const string VMT_SEARCH_OPERATOR_BETWEEN						= "><";

		// News search
		public const string VMT_NEWSSEARCH_TOPIC_CATEGORY					= "(CATEGORY)";
		public const string VMT_NEWSSEARCH_TOPIC_KEYWORDS					= "(KEYWORDS)";
		public const string VMT_NEWSSEARCH_TOPIC_HEADLINE					= "(HEADLINE)";
		public const string VMT_NEWSSEARCH_TOPIC_STORY						= "(STORY)";
		public const string VMT_NEWSSEARCH_TOPIC_REFERENCES					= "(REFERENCES)";
		public const string VMT_NEWSSEARCH_TOPIC_AUTHOR						= "(AUTHOR)";
		public const string VMT_NEWSSEARCH_TOPIC_SOURCE						= "(SOURCE)";
		public const string VMT_NEWSSEARCH_TOPIC_LANGUAGE					= "(LANGUAGE)";
		public const string VMT_NEWSSEARCH_TOPIC_PROVIDER					= "(PROVIDER)";
		//symbol search
		public const string VMT_SYMBOLSEARCH_TOPIC_QUICK = "(QUICK)";
		public const string VMT_SYMBOLSEARCH_TOPIC_SYMBOL = "(SYMBOL)";
		public const string VMT_SYMBOLSEARCH_TOPIC_EXCHANGE = "(EXCHANGE)";
		public const string VMT_SYMBOLSEARCH_TOPIC_SECTYPE = "(SECTYPE)";
		public const string VMT_SYMBOLSEARCH_TOPIC_BOERSE = "(BOERSE)";
		// Sort options for search
		public const string VMT_SEARCH_SORTOPTION_RELEVANCE					= "R";
		public const string VMT_SEARCH_SORTOPTION_DATE						= "D";

		/// <summary>
		/// List values may be split on any of these three characters, so an item may not contain a
		/// semicolon, space or comma. The array is not read-only and can be changed at run time.
		/// </summary>
		public static char[] VMT_SEARCH_LIST_SEPARATORS = { ';', ' ', ',' };

		// Max result valid for search

		public const int VMT_SEARCH_MAXRESULT_INFINITE						= -1;

		/// <summary>
		/// Converts a logical search operator to its query token. Any value not listed returns the
		/// literal "undefined" rather than throwing, so a caller must check for it.
		/// </summary>
		public static string enum2string_LogicalSearchOperator( enumLogicalSearchOperator searchOp )
		{
			string result = "undefined";
			switch( searchOp )
			{
				case enumLogicalSearchOperator.and:
					result = MTProtocol.VMT_SEARCH_LOGICAL_OPERATOR_AND;
					break;
				case enumLogicalSearchOperator.or:
					result = MTProtocol.VMT_SEARCH_LOGICAL_OPERATOR_OR;
					break;
				case enumLogicalSearchOperator.not:
					result = MTProtocol.VMT_SEARCH_LOGICAL_OPERATOR_NOT;
					break;
				case enumLogicalSearchOperator.andNot:
					result = MTProtocol.VMT_SEARCH_LOGICAL_OPERATOR_ANDNOT;
					break;
			}
			return result;
		}

		/// <summary>
		/// Converts a search operator to its query token. As above, an unmapped value gives
		/// "undefined", which would end up in the query text unchanged.
		/// </summary>
		public static string enum2string_SearchOperator(enumSearchOperator searchOp )
		{
			string result = "undefined";
			switch( searchOp )
			{
				case enumSearchOperator.contains:
					result = MTProtocol.VMT_SEARCH_OPERATOR_CONTAINS;
					break;
				case  enumSearchOperator.between:
					result = MTProtocol.VMT_SEARCH_OPERATOR_BETWEEN;
					break;
				case  enumSearchOperator.like:
					result = MTProtocol.VMT_SEARCH_OPERATOR_LIKE;
					break;
				case enumSearchOperator.beginswith:
					result = MTProtocol.VMT_SEARCH_OPERATOR_BEGINSWITH;
					break;
				case enumSearchOperator.near:
					result = MTProtocol.VMT_SEARCH_OPERATOR_NEAR;
					break;
				case enumSearchOperator.equals:
					result = MTProtocol.VMT_SEARCH_OPERATOR_EQUALS;
					break;
				case enumSearchOperator.greaterThan:
					result = MTProtocol.VMT_SEARCH_OPERATOR_GREATERTHAN;
					break;
				case enumSearchOperator.lessThan:
					result = MTProtocol.VMT_SEARCH_OPERATOR_LESSTHAN;
					break;
				case enumSearchOperator.greaterThanEq:
					result = MTProtocol.VMT_SEARCH_OPERATOR_GREATERTHANEQ;
					break;
				case enumSearchOperator.lessThanEq:
					result = MTProtocol.VMT_SEARCH_OPERATOR_LESSTHANEQ;
					break;
			}
			return result;
		}


		#endregion

		// The max length supported for a request ID
		public const int MAX_REQUEST_LENGTH = 128;
	}

}
