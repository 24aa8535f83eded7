/*
 * Wraps an HTTP reply carried in a MarketTalk message. MSAHTTPUpdate reads body field 102 as the
 * error code and field 101 as the XML body when it is built from an incoming message. A fallback
 * value covers each field when it is absent. MSAHTTPUpdateEventArgs pairs that parsed reply with
 * the request id it answers, so an event handler can tell which request it belongs to.
 */
using System;
using System.Xml.XPath;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Subscriber;

using GALSATO.MarketServer.MSASubscriber;

namespace GALSATO.MarketServer.MSASubscriber
{
    #region Generic MSA HTTP Data
    /// <summary>
    /// A custom MarketTalk-derived class to handle HTTP responses
    /// </summary>
    public class MSAHTTPUpdate : MarketTalk
    {
        private string m_strXMLBody;
        private string m_strErrorCode;

        /// <summary>
        /// The empty constructor skips PreParseMessageFields, so XMLBody and ErrorCode stay null
        /// until they are set.
        /// </summary>
        public MSAHTTPUpdate() : base()
        {
        }

        public MSAHTTPUpdate(MarketTalk msUpdate)
            : base(msUpdate)
        {
            // Parsed right after the base copy, so both properties are filled before any caller
            // sees the object.
            PreParseMessageFields();
        }

        public override bool PreParseMessageFields()
        {
            System.Globalization.CultureInfo _culture = new System.Globalization.CultureInfo("de-DE");

            // Error code is in the message body on field 102.
            ErrorCode = Body.GetField(102, "ERROR");
            // A missing field 101 gives the fixed XML fallback, so callers still receive a
            // parseable document instead of null.
            XMLBody = Body.GetField(101, "<Internal Error/>");

            // Always reports success; a missing field is covered by its fallback value.
            return true;
        }

        /// <summary>
        /// XML Body of a HTTP Response
        /// </summary>
        public string XMLBody
        {
            get
            {
                return m_strXMLBody;
            }
            set
            {
                m_strXMLBody = value;
            }
        }

        /// <summary>
        /// ErrorCode from HTTP Response (Html HTTP Status Code)
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return m_strErrorCode;
            }
            set
            {
                m_strErrorCode = value;
            }
        }
    }

    #endregion

    #region Generic MSA HTTP Event Arguments
    /// <summary>
    /// Event arguments to encapsulate MSAHTTPUpdate
    /// </summary>
    public class MSAHTTPUpdateEventArgs : EventArgs
    {
        private MSAHTTPUpdate m_HTTPUpdate = null;
        private MarketServerRequestID m_MarketServerRequestID = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="requestID"></param>
        /// <param name="upd"></param>
        public MSAHTTPUpdateEventArgs(MarketServerRequestID requestID, MSAHTTPUpdate upd)
        {
            // Both values are stored as given and returned unchanged by the accessors.
            m_MarketServerRequestID = requestID;
            m_HTTPUpdate = upd;
        }

        /// <summary>
        /// Accessor to get hold of the HTTP response
        /// </summary>
        /// <returns></returns>
        public MSAHTTPUpdate GetHTTPUpdate()
        {
            return m_HTTPUpdate;
        }

        /// <summary>
        /// Accessor to the Request ID
        /// </summary>
        /// <returns></returns>
        public MarketServerRequestID GetMarketServerRequestID()
        {
            return m_MarketServerRequestID;
        }
    }
    #endregion
}
