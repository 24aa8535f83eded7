/*
 * Shared base for the alert-server message types: it tags each instance with
 * BinaryMessageType.Alerts and its subtype, and turns parsed binary results into typed messages.
 * FromParseResultsList reads each result's subtype and hands it to the matching subclass factory.
 * It keeps the non-null results in input order and logs unknown subtypes instead of throwing.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// Defines the messages types and contains the base method for the binary parsing
    /// </summary>
    public abstract class MessageBase : BinaryMessageBase
    {
        private MessageType type;

        /// <summary>
        /// The enum value is passed to BinaryMessageBase as the numeric subtype, so MessageType
        /// values double as wire subtypes; Character is 4, the same number
        /// CharacterAlertMessage.FromParseResult checks.
        /// </summary>
        public MessageBase(MessageType type)
            : base(BinaryMessageType.Alerts, (uint)type)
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
        public static List<MessageBase> FromParseResultsList(
            List<ParseResult> resultLists)
        {
            // A new list is built on every call; results a factory rejects come back null and are
            // left out, so the output can be shorter than the input.
            List<MessageBase> returnList = new List<MessageBase>();

            foreach (ParseResult result in resultLists)
            {
                // Only the subtype is compared here, but each factory also requires MessageType
                // Alerts. For example, a Navigator result with subtype 3 reaches
                // NumericAlertMessage.FromParseResult, comes back null and is dropped.
                if (result.MessageSubType == (int)MessageType.Numeric)
                {
                    NumericAlertMessage numericAlertMessage =
                        NumericAlertMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, numericAlertMessage);
                }
                else if (result.MessageSubType == (int)MessageType.Character)
                {
                    CharacterAlertMessage characterAlertMessage =
                        CharacterAlertMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, characterAlertMessage);
                }
                else if (result.MessageSubType == (int)MessageType.RequestResponse)
                {
                    ResponseMessage responseMessage =
                        ResponseMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, responseMessage);
                }
                else if (result.MessageSubType == (int)MessageType.News)
                {
                    NewsAlertMessage newsAlertMessage =
                        NewsAlertMessage.FromParseResult(result);
                    AddMessageToResultList(returnList, newsAlertMessage);
                }
                else
                {
                    // Subtypes with no factory, including Undefined (0) and NotValid (1), are only
                    // logged, and the loop goes on with the next result.
                    AppUtils.Logger.Info("Navigator.MessageBase: unbekannter MessageSubType '" + result.MessageSubType.ToString() + "' in FromParseResultsList.");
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
            /// <summary>
            /// These numbers are the wire subtypes each subclass's FromParseResult compares
            /// against.
            /// </summary>
            Undefined = 0,
            NotValid = 1,
            RequestResponse = 2,
            Numeric = 3,
            Character = 4,
            News = 5
        }
    }
}
