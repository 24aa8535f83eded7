using System;
using System.Collections.Generic;
using MarketManager.Data.Contribution.Core;
using GALSATO.MarketServer.Core;

using GALSATO.MarketServer.MSASubscriber;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Core
{
    /// <summary>
    /// Information about contribution request performed by API
    /// </summary>
    [ComVisible(false)]
    internal class ContributionRequest
    {
        /// <summary>
        /// Type identifier for ContributionRequest
        /// </summary>
        public enum RequestType
        {
            /// <summary>
            /// Numeric values are given explicitly, so reordering the members does not change their
            /// numbers.
            /// </summary>
            Quote = 0,
            Page = 1,
            Unknown = 99
        };

        /// <summary>
        /// Type of the request
        /// </summary>
        private RequestType m_requestType;
        /// <summary>
        /// Type of the request
        /// </summary>
        private RequestType Type { get { return m_requestType; } }

        /// <summary>
        /// Instrument code
        /// </summary>
        private string m_instrument;
        /// <summary>
        /// Instrument code
        /// </summary>
        public string Instrument { get { return m_instrument; } }

        /// <summary>
        /// Exchange code
        /// </summary>
        private string m_exchange;
        /// <summary>
        /// Exchange code
        /// </summary>
        public string Exchange { get { return m_exchange; } }


        /// <summary>
        /// Data type code
        /// </summary>
        private uint m_secType;
        /// <summary>
        /// Data type code
        /// </summary>
        public uint SecType { get { return m_secType; } }

        
        /// <summary>
        /// Alpha code of destination element
        /// </summary>
        private string m_destination;
        /// <summary>
        /// Alpha code of destination element
        /// </summary>
        public string Destination { get { return m_destination; } }

        /// <summary>
        /// Custom parameters
        /// </summary>
        private string m_parameters;
        /// <summary>
        /// Custom parameters
        /// </summary>
        public string Parameters { get { return m_parameters; } }

        /// <summary>
        /// Request identifier
        /// </summary>
        private MarketServerRequestID m_requestId;
        /// <summary>
        /// Request identifier
        /// </summary>
        public MarketServerRequestID RequestId { get { return m_requestId; } }

        /// <summary>
        /// Additional information from notification
        /// </summary>
        private RequestStatusType m_statusType;
        /// <summary>
        /// Additional information from notification
        /// </summary>
        public RequestStatusType StatusType
        {
            // Status is the only field that can change after construction; the settings that
            // identify the request stay as given.
            get { return m_statusType; }
            set { m_statusType = value; }
        }

        /// <summary>
        /// Constructor with full information about the request
        /// </summary>
        /// <param name="instrument">instrument code</param>
        /// <param name="exchange">exchange code</param>
        /// <param name="secType">data type code</param>
        /// <param name="destination">destination</param>
        /// <param name="parameters">custom parameters</param>
        /// <param name="requestType">type of the request</param>
        /// <param name="requestId">request identifier</param>
        /// <param name="statusType">additional information from notification</param>
        public ContributionRequest(
                    string instrument, string exchange, uint secType, string destination, string parameters,
                    RequestType requestType, MarketServerRequestID requestId, RequestStatusType statusType)
        {
            // Values are stored as passed, with no null checks; a null code becomes an empty part
            // of the key.
            m_instrument = instrument;
            m_exchange = exchange;
            m_secType = secType;
            m_destination = destination;
            m_parameters = parameters;

            m_requestType = requestType;
            m_requestId = requestId;
            m_statusType = statusType;
        }

        /// <summary>
        /// Returns an unique key for such a request.
        /// This key does not contain requestType, requestId, parameters and statusType.
        /// </summary>
        /// <param name="instrument">instrument code</param>
        /// <param name="exchange">exchange code</param>
        /// <param name="secType">data type code</param>
        /// <param name="destination">destination</param>
        /// <returns></returns>
        public static string GetKey(string instrument, string exchange, uint secType, string destination)
        {
            // The key joins four fields with "-" and leaves out type, id, parameters and status,
            // so a later request for the same instrument, exchange, type code and destination
            // replaces or finds the earlier one in a dictionary. Because the separator may also
            // occur inside the codes, different field sets can map to the same key, for example
            // instrument "A-B" with exchange "C" and instrument "A" with exchange "B-C".
            return instrument + "-" + exchange + "-" + secType + "-" + destination;
        }

        /// <summary>
        /// Unique key for the request
        /// </summary>
        public string Key { 
            // Computed on each read from the fields fixed in the constructor, so it stays equal to
            // the key the request was stored under.
            get { return GetKey(m_instrument,m_exchange,m_secType,m_destination); }
        }
    }

    /// <summary>
    /// List of contribution requests
    /// </summary>
    internal class ContributionRequestDict : Dictionary<string, ContributionRequest>
    {
    }
}
