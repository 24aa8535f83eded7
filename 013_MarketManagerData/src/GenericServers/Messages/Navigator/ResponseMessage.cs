/*
 * Carries the navigator server's reply to a request (subtype 2): whether it was accepted and when.
 * FromParseResult returns null for any other message type or subtype.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Navigator
{
    /// <summary>
    /// Response message for navigator requests
    /// </summary>
    public class ResponseMessage : MessageBase
    {
        private DateTime time;
        private bool accepted;

        /// <summary>
        /// These ids differ from the alert ResponseMessage, which has Accepted at field 2 and also
        /// a user field.
        /// </summary>
        private static uint FieldIdTime = 3;
        private static uint FieldIdAccepted = 1;

        public ResponseMessage()
            : base(MessageType.RequestResponse)
        { }

        public DateTime Time
        {
            get { return time; }
        }

        public bool Accepted
        {
            get { return accepted; }
        }

        #region Static Methods

        /// <summary>
        /// Creates a new subclass instance from a ParseResult
        /// </summary>
        public static ResponseMessage FromParseResult(ParseResult parseResult)
        {
            ResponseMessage returnMessage = null;
            if (parseResult.MessageType == BinaryMessageType.Navigator && parseResult.MessageSubType == 2)
            {
                returnMessage = new ResponseMessage();

                LongValue acceptedMessage = parseResult.GetLongValue(FieldIdAccepted);
                // Accepted needs a valid field holding exactly 1; a missing field or any other
                // value gives false.
                returnMessage.accepted = acceptedMessage.IsValid && acceptedMessage.Value == 1;

                DateTimeValue timeMessage = parseResult.GetDateTimeValue(FieldIdTime);
                // Time stays at DateTime.MinValue when the field is missing.
                if (timeMessage.IsValid)
                {
                    returnMessage.time = timeMessage.Value;
                }
            }

            return returnMessage;
        }
        #endregion
    }
}
