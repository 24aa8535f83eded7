/*
 * Holds one character alert decoded from an Alerts message of subtype 4 (Character): who set it,
 * on which instrument and field, the text trigger value, its time, comment, alert id and active
 * flag. The fields get values only through the static FromParseResult, which
 * MessageBase.FromParseResultsList calls for results of that subtype. The public getters only read
 * them, so an instance made with the public constructor keeps null strings, DateTime.MinValue and
 * false.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// Character alert message
    /// </summary>
    public class CharacterAlertMessage : MessageBase
    {
        private string userId;
        private string instrument;
        private string fieldID;
        private string triggerValue;
        private DateTime time;
        private string comment;
        private string alertId;
        private bool isActive;

        /// <summary>
        /// Each id is matched against BinaryField.FieldID in the ParseResult lists, so changing a
        /// number makes that property read a different field. The numbering is not shared across
        /// message kinds: NewsAlertMessage puts the user at 0.
        /// </summary>
        private static uint FieldIdAlertId = 0;
        private static uint FieldIdUser = 1;
        private static uint FieldIdInstrument = 2;
        private static uint FieldIdFieldId = 3;
        private static uint FieldIdTriggerValue = 5;
        private static uint FieldIdTime = 6;
        private static uint FieldIdComment = 7;
        private static uint FieldIdIsActive = 8;
        
        public CharacterAlertMessage()
            : base(MessageType.Character)
        { }

        public string UserId
        {
            get { return userId; }
        }

        public string Instrument
        {
            get { return instrument; }
        }

        public string FieldID
        {
            get { return fieldID; }
        }

        public string TriggerValue
        {
            get { return triggerValue; }
        }

        public DateTime Time
        {
            get { return time; }
        }

        public string Comment
        {
            get { return comment; }
        }

        public string AlertId
        {
            get { return alertId; }
        }

        public bool IsActive
        {
            get { return isActive; }
        }


        #region Static Methods

        /// <summary>
        /// Creates a new subclass instance from a ParseResult
        /// </summary>
        protected internal static CharacterAlertMessage FromParseResult(ParseResult parseResult)
        {
            CharacterAlertMessage returnMessage = null;
            // Returns null unless the result is an Alerts message with subtype 4, and
            // AddMessageToResultList drops such nulls.
            if (parseResult.MessageType == BinaryMessageType.Alerts && parseResult.MessageSubType == 4)
            {
                returnMessage = new CharacterAlertMessage();

                // Value is taken without consulting IsValid, so an absent field yields whatever
                // Value a fresh StringValue holds.
                returnMessage.userId = parseResult.GetStringValue(FieldIdUser).Value;
                returnMessage.alertId = parseResult.GetStringValue(FieldIdAlertId).Value;
                returnMessage.instrument = parseResult.GetStringValue(FieldIdInstrument).Value;
                returnMessage.fieldID = parseResult.GetStringValue(FieldIdFieldId).Value;

                // Unlike NumericAlertMessage, the trigger is kept as text and looked up in the
                // string list, not the double list.
                returnMessage.triggerValue = parseResult.GetStringValue(FieldIdTriggerValue).Value;

                returnMessage.time = parseResult.GetDateTimeValue(FieldIdTime).Value;

                returnMessage.comment = parseResult.GetStringValue(FieldIdComment).Value;

                // Only a long value of exactly 1 means active; 0, 2 or any other value gives
                // false.
                if (parseResult.GetLongValue(FieldIdIsActive).Value == 1)
                {
                    returnMessage.isActive = true;
                }
                else
                {
                    returnMessage.isActive = false;
                }
            }

            return returnMessage;
        }
        #endregion
    }
}
