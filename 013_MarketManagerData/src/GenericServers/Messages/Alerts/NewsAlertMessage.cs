/*
 * Holds a news-type alert notification (subtype 5): the user, the alert id, the time and what
 * happened to the alert, expressed as AlertNewsType. FromParseResult fills the private fields from
 * a ParseResult. MessageBase.FromParseResultsList routes subtype 5 results to it.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// News message for alert requests
    /// </summary>
    public class NewsAlertMessage : MessageBase
    {
        private string userId;
        private AlertNewsType newsType;
        private DateTime time;
        private string alertId;

        /// <summary>
        /// The numbering differs from the other alert messages: here the user is field 0 and the
        /// alert id is field 2.
        /// </summary>
        private static uint FieldIdUser = 0;
        private static uint FieldIdType = 1;
        private static uint FieldIdAlertId = 2;
        private static uint FieldIdTime = 3;

        public NewsAlertMessage()
            : base(MessageType.News)
        { }

        public string UserId
        {
            get { return userId; }
        }

        public AlertNewsType NewsType
        {
            get { return newsType; }
        }

        public DateTime Time
        {
            get { return time; }
        }

        public string AlertId
        {
            get { return alertId; }
        }

        #region Static Methods

        /// <summary>
        /// Creates a new subclass instance from a ParseResult
        /// </summary>
        protected internal static NewsAlertMessage FromParseResult(ParseResult parseResult)
        {
            NewsAlertMessage returnMessage = null;
            // Returns null for any message type other than Alerts or any subtype other than 5.
            if (parseResult.MessageType == BinaryMessageType.Alerts && parseResult.MessageSubType == 5)
            {
                returnMessage = new NewsAlertMessage();

                returnMessage.userId = parseResult.GetStringValue(FieldIdUser).Value;
                returnMessage.alertId = parseResult.GetStringValue(FieldIdAlertId).Value;
                returnMessage.time = parseResult.GetDateTimeValue(FieldIdTime).Value;
                // The long is cast straight to the enum, so a value outside 0 to 2, such as 7,
                // gives an unnamed AlertNewsType value rather than an error.
                returnMessage.newsType = (AlertNewsType)parseResult.GetLongValue(FieldIdType).Value;
            }

            return returnMessage;
        }
        #endregion

        public enum AlertNewsType
        {
            TextfieldListChange = 0,
            AlertExpired = 1,
            AlertSuspended = 2
        }
    }
}
