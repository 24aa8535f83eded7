/*
 * Carries the alert server's answer to a request (subtype 2): the user id and whether the request
 * was accepted. FromParseResult builds it from a ParseResult. It returns null for anything that is
 * not an Alerts message of that subtype.
 */
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// Response message for alert requests
    /// </summary>
    public class ResponseMessage : MessageBase
    {
        private string userId;
        private bool accepted;

        /// <summary>
        /// These ids differ from the navigator ResponseMessage, which has Accepted at field 1 and
        /// no user field.
        /// </summary>
        private static uint FieldIdUser = 1;
        private static uint FieldIdAccepted = 2;

        public ResponseMessage()
            : base(MessageType.RequestResponse)
        { }

        public string UserId
        {
            get { return userId; }
        }

        public bool Accepted
        {
            get { return accepted; }
        }

        #region Static Methods

        /// <summary>
        /// Creates a new subclass instance from a ParseResult
        /// </summary>
        protected internal static ResponseMessage FromParseResult(ParseResult parseResult)
        {
            ResponseMessage returnMessage = null;
            if (parseResult.MessageType == BinaryMessageType.Alerts && parseResult.MessageSubType == 2)
            {
                returnMessage = new ResponseMessage();

                returnMessage.userId = parseResult.GetStringValue(FieldIdUser).Value;

                // Accepted is true only when field 2 holds exactly 1. IsValid is not consulted
                // here, unlike the navigator response.
                if (parseResult.GetLongValue(FieldIdAccepted).Value == 1)
                {
                    returnMessage.accepted = true;
                }
                else
                {
                    returnMessage.accepted = false;
                }
            }

            return returnMessage;
        }
        #endregion
    }
}
