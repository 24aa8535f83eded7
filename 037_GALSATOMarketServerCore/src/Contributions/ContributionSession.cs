/*
 * Holds the state of one contribution session and converts its identity to and from a small XML
 * element. AsXml writes a sessionid attribute, an optional user element and a created timestamp.
 * FromXml reads the same element back, so the two must agree on element names and on the date
 * format, which both take from the current culture.
 */
using System;
using System.Net.Sockets;
using System.Xml;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core.Contributions
{
    /// <summary>
    /// ContributionSession: Structure to track Contribution session
    /// </summary>
    /// 
    public class ContributionSession
    {
        public enum ContributionDataFormat
        {
            ContributionsFormat_Unknown = 0,
            ContributionsFormat_TextPage = 1,
            ContributionsFormat_PDL = 2,
            ContributionsFormat_Quote = 3,
            ContributionsFormat_Chain = 4,
            ContributionsFormat_ReutersPage = 5
        }

        public string SessionID;
        public string UserID;                       // User ID of the subscriber as presented in the create request
        public DateTime DateCreated = DateTime.Now;

        public MarketTalk OriginalSessionRequest;
        public ContributionParameters SessionParameters;

        public string Instrument;
        public string Exchange;
        public string SecType;

        public long MsgSequence;		        // Message sequence number for subscriber
        public ContributionDataFormat DataFormat;

        public ThrottleRule Throttle;
        public int dispX = 0;                 // Display position if its a grid based format
        public int dispY = 0;                 // display position

        public ContributionSession()
        {
            MsgSequence = 0;
            DataFormat = ContributionDataFormat.ContributionsFormat_Unknown;
            Throttle = null;
        }

        /// <summary>
        /// Builds the XML by plain concatenation, with SessionID and UserID escaped for XML before
        /// they are inserted.
        /// </summary>
        public string AsXml()
        {
            String strSession = "<ContributionSession sessionid=\"" + System.Security.SecurityElement.Escape(this.SessionID) + "\">";
            // Only an empty string is checked for, so an empty UserID writes no user element, and
            // FromXml will then reject that output.
            if (UserID != "")
            {
                strSession += "<user>" + System.Security.SecurityElement.Escape(UserID) + "</user>";
            }

            // The date and time use the current culture's short date and long time patterns, and
            // FromXml's DateTime.Parse reads them back only under a compatible culture.
            strSession += "<created>" + DateCreated.ToShortDateString() + " " + DateCreated.ToLongTimeString() + "</created>";

            strSession += "</ContributionSession>";
            return strSession;
        }

        public bool FromXml(XmlNode nodeClientSession)
        {
            try
            {
                 // read attributes
                this.SessionID = nodeClientSession.Attributes["sessionid"].InnerText;

                XmlNode nodeLocalTime = nodeClientSession.SelectSingleNode("user");
                // Without a user child the read fails and returns false, with SessionID already
                // overwritten.
                if (nodeLocalTime == null)
                {
                    return false;
                }
                this.UserID = nodeLocalTime.InnerText;

                XmlNode nodeDateCreated = nodeClientSession.SelectSingleNode("created");

                if (nodeDateCreated != null)
                {
                    try
                    { 
                        // A created value that fails to parse is ignored, and the earlier
                        // DateCreated, by default the construction time, stays.
                        this.DateCreated = DateTime.Parse(nodeDateCreated.InnerText); 
                    }
                    catch (Exception e) {}
                }
            }

            catch (Exception e)
            {
                // A missing sessionid attribute ends up here, since the Attributes indexer gives
                // null and reading InnerText from it throws.
                return false;
            }

            return true;
        }


    }
}
