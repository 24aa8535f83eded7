/*
 * Builds outgoing MarketTalk messages through static factory methods; the private constructor
 * means the class is never instantiated. Each method creates a fresh MarketTalkBuilder, adds
 * numbered fields with its message-type constant first in tag 1, and returns a new MarketTalk
 * wrapping that builder. Optional values are left out when they are null or empty, or when a
 * request ID is zero. The user-data tag is the exception: it is always written, with the literal
 * "_null" when there is no data. Only the contribution and data-response builders add a body,
 * carrying a FastFieldDataSet after the header fields.
 */
using System;
using System.Linq;

namespace GALSATO.MarketServer.Core
{
   /// <summary>
   /// Builds MarketTalk messages
   /// </summary>
   public class MarketTalkMessageBuilder
   {
      /// <summary>
      /// Private constructor so that no-one can create one of these objects
      /// </summary>
      private MarketTalkMessageBuilder()
      {
      }

      #region static methods

      /// <summary>
      /// Builds the logon request message as UTF8 encoded
      /// </summary>
      public static MarketTalk BuildLogonRequest(MarketServerCredentials msCredentials, bool fUseCompression,
         string strAppVersion, string strRequiredVersion)
      {
         // Build message and return the markettalk
         MarketTalkBuilder mb = new MarketTalkBuilder();
         // The message type goes into tag 1 first. Tags 3 and 4 carry the user and password from
         // the credentials object, and this overload adds the password unconditionally.
         mb.AddField(1, MTProtocol.VMT_MSG_LOGON_REQUEST);
         mb.AddField(3, msCredentials.User);
         mb.AddField(4, msCredentials.Password);

         // Each optional tag is appended only when it is supplied. A null required version omits
         // tag 32, a null app version omits tag 38, and tag 82 is added only when compression is
         // requested, set to the zlib flag constant.
         if (strRequiredVersion != null)
         {
            mb.AddField(32, strRequiredVersion);
         }
         if (fUseCompression)
         {
            mb.AddField(82, MTProtocol.VMT_LOGON_REQUEST_FLAG_COMPRESSION_ZLIB);
         }
         if (strAppVersion != null)
         {
            mb.AddField(38, strAppVersion);
         }
         return new MarketTalk(mb);
      }

      /// <summary>
      /// Produces the same field layout as the credentials overload, but from plain strings. Here
      /// an empty password leaves tag 4 out entirely.
      /// </summary>
      public static MarketTalk BuildLogonRequest(string strUser, string strPassword, bool fUseCompression, 
         string strAppVersion, string strRequiredVersion)
      {
         // Build message and return the markettalk
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_LOGON_REQUEST);
         mb.AddField(3, strUser);
         // only add password field if existing, otherwise proxy -> service will time out.
         if (strPassword != "")
         {
            mb.AddField(4, strPassword);
         }
         if (strRequiredVersion != null)
         {
            mb.AddField(32, strRequiredVersion);
         }
         if (fUseCompression)
         {
            mb.AddField(82, MTProtocol.VMT_LOGON_REQUEST_FLAG_COMPRESSION_ZLIB);
         }
         if (strAppVersion != null)
         {
            mb.AddField(38, strAppVersion);
         }
         return new MarketTalk(mb);
      }

      /// <summary>
      /// Build the market talk message to log the user off the Market Server
      /// </summary>
      public static MarketTalk BuildLogoffRequest(MarketServerCredentials msCredentials)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         // A logoff request carries only the message type and the user name.
         mb.AddField(1, MTProtocol.VMT_MSG_LOGOFF_REQUEST);
         mb.AddField(3, msCredentials.User);

         return new MarketTalk(mb);
      }

      /// <summary>
      /// Builds Logon response which gets sent to the client
      /// </summary>
      public static MarketTalk BuildLogonResponse(string strUser, char ucStatus, string strMessage, string strServiceTable)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_LOGON_RESPONSE);
         mb.AddField(3, strUser);
         // The status character goes into tag 77 and the message text into tag 31. Tag 28 is added
         // only when a service table string is supplied.
         mb.AddField(77, ucStatus);
         mb.AddField(31, strMessage);
         if (strServiceTable != null)
         {
            mb.AddField(28, strServiceTable);
         }
         return new MarketTalk(mb);
      }

      /// <summary>
      /// Build the Logoff response Market Talk 
      /// </summary>
      public static MarketTalk BuildLogoffResponse(string strUser, char ucStatus, string strMessage)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_LOGOFF_RESPONSE);
         mb.AddField(3, strUser);
         // Status goes into tag 83 here, not tag 77 as in the logon response. The user and the
         // text use the same tags 3 and 31.
         mb.AddField(83, ucStatus);
         mb.AddField(31, strMessage);

         return new MarketTalk(mb);
      }

      /// <summary>
      /// Builds Data Contribution Messages - from vendor to msg service
      /// </summary>
      public static MarketTalk BuildContributionMessage(uint uServiceID, string strObjectName,
         enumDataRequestType RequestType, enumDataResponseType ResponseType, FastFieldDataSet fds)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();

         // MarketTalkUtils turns both enums into the single characters sent on the wire. The
         // request kind goes into tag 73 and the response kind into tag 74.
         char cDataRequestType = MarketTalkUtils.EnumToMarketServerDataRequest(RequestType);
         char cDataResponseType = MarketTalkUtils.EnumToMarketServerDataResponse(ResponseType);

         mb.AddField(1, MTProtocol.VMT_MSG_CONTRIB_REQUEST);
         mb.AddField(11, uServiceID.ToString());
         mb.AddField(8, strObjectName);
         mb.AddField(73, cDataRequestType);
         mb.AddField(74, cDataResponseType);
         // The permission comes from the data set itself, so the header and the body describe the
         // same permission.
         mb.AddField(10, fds.Permission.AsString());
         // Every header field is added before StartBody, so the header precedes the data set that
         // AddBodyDataSet writes.
         mb.StartBody();
         mb.AddBodyDataSet(fds);
         mb.EndMessage();
         return new MarketTalk(mb);
      }

      /// <summary>
      /// Builds Data Response Message - from msg service to client
      /// </summary>
      public static MarketTalk BuildDataResponseMessage(uint uServiceID, string strObjectName, 
         enumDataRequestType RequestType, enumDataResponseType ResponseType, FastFieldDataSet fds, string strFlags)
      {          
         MarketTalkBuilder mb = new MarketTalkBuilder();
         char cDataRequestType = MarketTalkUtils.EnumToMarketServerDataRequest(RequestType);
         char cDataResponseType = MarketTalkUtils.EnumToMarketServerDataResponse(ResponseType);


         mb.AddField(1, MTProtocol.VMT_MSG_DATA_RESPONSE);
         mb.AddField(11, uServiceID.ToString());
         mb.AddField(8, strObjectName);
         mb.AddField(73, cDataRequestType);
         mb.AddField(74, cDataResponseType);
         mb.AddField(10, fds.Permission.AsString());
         // Unlike the contribution message, the data response also carries caller flags in tag 75.
         // It closes the body with EndBody before EndMessage.
         mb.AddField(75, strFlags);
         mb.StartBody();
         mb.AddBodyDataSet(fds);
         mb.EndBody();
         mb.EndMessage();

         return new MarketTalk(mb);
      }


      /// <summary>
      /// Converts the request-type enum to its wire character, then delegates to the character
      /// overload, so both produce identical fields.
      /// </summary>
      public static MarketTalk BuildDataStatusMessage(uint uServiceID, string strObjectName, char cStatus,
         enumDataRequestType drt, string strStatusMsg, string strUserData, uint uRequestID)
      {
         char cDataType = MarketTalkUtils.EnumToMarketServerDataRequest(drt);
         return BuildDataStatusMessage(uServiceID, strObjectName, cStatus, cDataType, strStatusMsg, strUserData, uRequestID);
      }

      public static MarketTalk BuildDataStatusMessage(uint uServiceID, string strObjectName, char cStatus,
         char ucDataRequestType, string strStatusMsg, string strUserData, uint uRequestID)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_DATA_STATUS_RESPONSE);
         mb.AddField(11, uServiceID.ToString());
         mb.AddField(8, strObjectName);
         mb.AddField(73, ucDataRequestType);
         // Data status goes into tag 79. Release responses use tag 78 and service status uses tag
         // 76.
         mb.AddField(79, cStatus);
         mb.AddField(31, strStatusMsg);
         // Tag 7 is always present. Null or empty user data is sent as the literal "_null" rather
         // than being omitted.
         if (strUserData != null && strUserData != "")
         {
            mb.AddField(7, strUserData);
         }
         else
         {
            mb.AddField(7, "_null");
         }

         // A request ID of zero means there is none, so tag 2 is omitted. Otherwise it is written
         // as decimal text, for example 42 becomes "42".
         if (uRequestID != 0)
         {
            mb.AddField(2, uRequestID.ToString());
         }

         return new MarketTalk(mb);
      }

      /// <summary>
      /// Same fields as the character overload, plus the permission string in tag 10, which is
      /// placed before the request type.
      /// </summary>
      public static MarketTalk BuildDataStatusMessage(uint uServiceID, string strObjectName, galsatoPermission perm, char cStatus,
         char ucDataRequestType, string strStatusMsg, string strUserData, uint uRequestID)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_DATA_STATUS_RESPONSE);
         mb.AddField(11, uServiceID.ToString());
         mb.AddField(8, strObjectName);
         mb.AddField(10, perm.AsString());
         mb.AddField(73, ucDataRequestType);
         mb.AddField(79, cStatus);
         mb.AddField(31, strStatusMsg);
         if (strUserData != null && strUserData != "")
         {
            mb.AddField(7, strUserData);
         }
         else
         {
            mb.AddField(7, "_null");
         }

         if (uRequestID != 0)
         {
            mb.AddField(2, uRequestID.ToString());
         }

         return new MarketTalk(mb);
      }

      /// <summary>
      /// Builds a release response with the same layout as a data status message, except that the
      /// status character goes into tag 78.
      /// </summary>
      public static MarketTalk BuildReleaseResponseMessage(uint uServiceID, string strObjectName, 
         char cStatus, char ucDataRequestType, string strStatusMsg, string strUserData, uint uRequestID)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_RELEASE_RESPONSE);
         mb.AddField(11, uServiceID.ToString());
         mb.AddField(8, strObjectName);
         mb.AddField(73, ucDataRequestType);
         mb.AddField(78, cStatus);
         mb.AddField(31, strStatusMsg);
         if (strUserData != null && strUserData != "")
         {
            mb.AddField(7, strUserData);
         }
         else
         {
            mb.AddField(7, "_null");
         }

         if (uRequestID != 0)
         {
            mb.AddField(2, uRequestID.ToString());
         }

         return new MarketTalk(mb);
      }

      public static MarketTalk BuildHeartbeatResponseMessage(string strRequestID, string strErrorMessage)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();

         DateTime time = System.DateTime.Now;
         // The short date and the long time are joined with no separator, followed by "." and the
         // milliseconds padded to three digits, so 7 ms gives ".007". The text depends on the
         // current culture.
         string reportTime = string.Format("{0}{1}.{2:D3}",
            time.ToShortDateString(),
            time.ToLongTimeString(),
            time.Millisecond);

         mb.AddField(1, MTProtocol.VMT_MSG_HEARTBEAT_RESPONSE);
         // The request ID is echoed only when one was supplied. Tag 33 carries the error message
         // and tag 34 carries the timestamp.
         if (!string.IsNullOrEmpty(strRequestID))
         {
            mb.AddField(2, strRequestID);
         }

         mb.AddField(33, strErrorMessage);
         mb.AddField(34, reportTime);

         return new MarketTalk(mb);
      }

      public static MarketTalk BuildHeartbeatRequestMessage(string strRequestID)
      {
         DateTime time = System.DateTime.Now;
         MarketTalkBuilder mb = new MarketTalkBuilder();
         // Here the date and time are separated by a space. Millisecond padding is the same as in
         // the heartbeat response.
         string reportTime = string.Format("{0} {1}.{2:D3}",
            time.ToShortDateString(),
            time.ToLongTimeString(),
            time.Millisecond);
         mb.AddField(1, MTProtocol.VMT_MSG_HEARTBEAT_REQUEST);
         mb.AddField(2, strRequestID);
         // In the request, tag 33 carries the timestamp; the response uses that tag for its error
         // message.
         mb.AddField(33, reportTime);
         return new MarketTalk(mb);
      }

      public static MarketTalk BuildReleaseRequestMessage(MarketServerRequestID rid, int nServiceID)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_RELEASE_REQUEST);
         // A nonzero RequestID is written into both tags 2 and 12. User data is added only when
         // non-empty, with no "_null" placeholder.
         mb.AddField(8, rid.Request);
         if (rid.RequestID != 0)
         {
            mb.AddField(2, rid.RequestID.ToString());
            mb.AddField(12, rid.RequestID.ToString());
         }
         if (!string.IsNullOrEmpty(rid.UserData))
         {
            mb.AddField(7, rid.UserData);
         }
         // The service ID is passed as an int, not as a string as in the other builders, so a
         // different AddField overload handles it.
         mb.AddField(11, nServiceID);
         // Recap maps to 'R', RecapAndUpdates to 'U' and Execute to 'X'. Any other request type
         // adds no tag 73.
         switch (rid.DataRequestType)
         {
            case enumDataRequestType.Recap:
               mb.AddField(73, 'R');
               break;
            case enumDataRequestType.RecapAndUpdates:
               mb.AddField(73, 'U');
               break;
            case enumDataRequestType.Execute:
               mb.AddField(73, 'X');
               break;
         }
         if (rid.RequestID != 0)
         {
            mb.AddField(2, rid.RequestID.ToString());
         }
         return new MarketTalk(mb);
      }

      /// <summary>
      /// Builds the release request from plain values, with no user-data tag. Tag 2 is added only
      /// for a nonzero request ID.
      /// </summary>
      public static MarketTalk BuildReleaseRequestMessage(string strRequest, int nServiceID, 
         enumDataRequestType drt, uint uRequestID)
      {
         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_RELEASE_REQUEST);
         mb.AddField(8, strRequest);
         if (uRequestID != 0)
         {
            mb.AddField(2, uRequestID.ToString());
         }
         mb.AddField(11, nServiceID);
         switch (drt)
         {
            case enumDataRequestType.Recap:
               mb.AddField(73, 'R');
               break;
            case enumDataRequestType.RecapAndUpdates:
               mb.AddField(73, 'U');
               break;
            case enumDataRequestType.Execute:
               mb.AddField(73, 'X');
               break;
         }
         return new MarketTalk(mb);
      }

      public static MarketTalk xBuildReleaseRequestMessage(string strRequest, int nServiceID, 
         enumDataRequestType drt, uint uRequestID)
      {
         // Adds the same fields as the overload above, but places tag 2 after the request-type
         // tag.
         var markettalkBuilder_value = new MarketTalkBuilder();
         markettalkBuilder_value.AddField(1, (MTProtocol.VMT_MSG_RELEASE_REQUEST));
         markettalkBuilder_value.AddField(8, strRequest);
         markettalkBuilder_value.AddField(11, nServiceID);
         switch (drt)
         {
            case (enumDataRequestType.Recap):
               markettalkBuilder_value.AddField(73, 'R');
               break;
            case (enumDataRequestType.RecapAndUpdates):
               markettalkBuilder_value.AddField(73, 'U');
               break;
            case (enumDataRequestType.Execute):
               markettalkBuilder_value.AddField(73, 'X');
               break;
         }

         if ((uRequestID != 0))
         {
            markettalkBuilder_value.AddField(2, uRequestID.ToString());
         }

         return new MarketTalk(markettalkBuilder_value);
      }

      public static MarketTalk BuildReleaseRequestMessage(string strRequest, string strUserData, 
         int nSourceID, enumDataRequestType drt, uint uRequestID)
      {
         var markettalkBuilder_value = new MarketTalkBuilder();
         markettalkBuilder_value.AddField(1, (MTProtocol.VMT_MSG_RELEASE_REQUEST));
         markettalkBuilder_value.AddField(8, strRequest);
         // User data follows the same "_null" placeholder rule as the status builders.
         if (((strUserData != null) 
                     && (strUserData != "")))
         {
            markettalkBuilder_value.AddField(7, strUserData);
         }
         else
         {
            markettalkBuilder_value.AddField(7, "_null");
         }

         // The source ID is written into tag 11, the tag the other builders use for the service
         // ID.
         markettalkBuilder_value.AddField(11, nSourceID);
         switch (drt)
         {
            case (enumDataRequestType.Recap):
               markettalkBuilder_value.AddField(73, 'R');
               break;
            case (enumDataRequestType.RecapAndUpdates):
               markettalkBuilder_value.AddField(73, 'U');
               break;
            case (enumDataRequestType.Execute):
               markettalkBuilder_value.AddField(73, 'X');
               break;
         }

         if ((uRequestID != 0))
         {
            markettalkBuilder_value.AddField(2, uRequestID.ToString());
         }

         return new MarketTalk(markettalkBuilder_value);
      }

      public static MarketTalk BuildServiceStatusMessage(MarketService ms, MarketServiceStatus status)
      {
         // Builds the status text from the service name, for example "Prices is available." with
         // code 'A', or "Prices is unavailable." with 'D'.
         string msg = ms.GetName() + " is ";
         char c;
         if (status.Available)
         {
            msg += "available.";
            c = 'A';
         }
         else
         {
            msg += "unavailable.";
            c = 'D';
         }

         MarketTalkBuilder mb = new MarketTalkBuilder();
         mb.AddField(1, MTProtocol.VMT_MSG_SERVICE_STATUS);
         mb.AddField(11, ms.ServiceID.ToString());
         mb.AddField(26, ms.GetName());
         // The service type enum is sent as its lowercased name in tag 27.
         mb.AddField(27, ms.ServiceType.ToString().ToLower());
         mb.AddField(76, c);
         mb.AddField(31, msg);
         return new MarketTalk(mb);
      }

      #endregion static methods
   }
}
