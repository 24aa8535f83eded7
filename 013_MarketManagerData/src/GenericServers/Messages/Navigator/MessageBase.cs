/*
 * Base for navigator-server messages; it tags each message with BinaryMessageType.Navigator and
 * its subtype. FromParseResultsList sends each ParseResult by subtype to ChangeMessage or
 * ResponseMessage. It collects the non-null results in input order and logs any other subtype.
 */
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Navigator
{
    /// <summary>
    /// Defines the messages types and contains the base method for the binary parsing
    /// </summary>
    public abstract class MessageBase : BinaryMessageBase
    {
        private MessageType type;

        /// <summary>
        /// The enum value also serves as the wire subtype passed to BinaryMessageBase.
        /// </summary>
        public MessageBase(MessageType type)
            : base(BinaryMessageType.Navigator, (uint)type)
        {
            //this is always required!
            Reset();
            this.type = type;
        }

        public MessageType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Creates a list of subclass instances for all subcall instances found within the parseResultsList
        /// </summary>
        public static List<MessageBase> FromParseResultsList(List<ParseResult> resultLists)
        {
            List<MessageBase> returnList = new List<MessageBase>();

            foreach (ParseResult result in resultLists)
            {
                // Only the subtype is tested here. The factories also require
                // BinaryMessageType.Navigator and return null otherwise, and
                // AddMessageToResultList then drops the null.
                if (result.MessageSubType == (int)MessageType.Change)
                {
                    ChangeMessage changeMessage = ChangeMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, changeMessage);

                }
                else if (result.MessageSubType == (int)MessageType.RequestResponse)
                {
                    ResponseMessage responseMessage = ResponseMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, responseMessage);
                }
                else
                {
                    // Unlike the alert version, this log line leaves out the subtype value.
                    AppUtils.Logger.Info("Navigator.MessageBase: unbekannter MessageSubType in FromParseResultsList.");
                }
            }
            return returnList;
        }

        private static void AddMessageToResultList(List<MessageBase> returnList, MessageBase message)
        {
            if (message != null)
            {
                returnList.Add(message);
            }
        }

        //MessageTypes.
        public enum MessageType : uint
        {
            Undefined = 0,
            NotValid = 1,
            RequestResponse = 2,
            Change = 3
        }
    }
}
