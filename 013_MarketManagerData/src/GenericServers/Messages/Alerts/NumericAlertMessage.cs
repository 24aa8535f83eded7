/*
 * Holds a numeric alert decoded from an Alerts message of subtype 3: the user, instrument, field,
 * numeric trigger value, time and comment. It also records whether the alert reported a new high
 * or low boundary, the boundary value and whether the alert is still active. FromParseResult is
 * the only place the fields are filled, and MessageBase.FromParseResultsList calls it. Otherwise
 * instances can only be read through the getters.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// Numeric alert message
    /// </summary>
    public class NumericAlertMessage : MessageBase
    {
        private string userId;
        private string instrument;
        private string fieldID;
        private double triggerValue;
        private DateTime time;
        private string comment;
        private bool newHighBoundary;
        private bool newLowBoundary;
        private double newBoundary;
        private string alertId;
        private bool isActive;

        /// <summary>
        /// Ids 0 to 7 follow the same numbering as CharacterAlertMessage, and ids 8 to 11 belong to
        /// numeric alerts only. IsActive is 11 here but 8 in the character message, so the two
        /// tables must not be merged.
        /// </summary>
        private static uint FieldIdAlertId = 0;
        private static uint FieldIdUser = 1;
        private static uint FieldIdInstrument = 2;
        private static uint FieldIdFieldId = 3;
        private static uint FieldIdTriggerValue = 5;
        private static uint FieldIdTime = 6;
        private static uint FieldIdComment = 7;
        private static uint FieldIdNewLowBoundary = 8;
        private static uint FieldIdNewHighBoundary = 9;
        private static uint FieldIdNewBoundary = 10;
        private static uint FieldIdIsActive = 11;

        public NumericAlertMessage()
            : base(MessageType.Numeric)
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

        public double TriggerValue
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

        public bool NewHighBoundary
        {
            get { return newHighBoundary; }
        }

        public bool NewLowBoundary
        {
            get { return newLowBoundary; }
        }

        public double NewBoundary
        {
            get { return newBoundary; }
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
        protected internal static NumericAlertMessage FromParseResult(ParseResult parseResult)
        {
            NumericAlertMessage returnMessage = null;
            // Returns null unless the result is an Alerts message with subtype 3
            // (MessageType.Numeric).
            if (parseResult.MessageType == BinaryMessageType.Alerts && parseResult.MessageSubType == 3)
            {
                returnMessage = new NumericAlertMessage();

                // Values are read without consulting IsValid, so an absent field leaves the
                // default Value of its value wrapper.
                returnMessage.userId = parseResult.GetStringValue(FieldIdUser).Value;
                returnMessage.alertId = parseResult.GetStringValue(FieldIdAlertId).Value;
                returnMessage.instrument = parseResult.GetStringValue(FieldIdInstrument).Value;
                returnMessage.fieldID = parseResult.GetStringValue(FieldIdFieldId).Value;

                // The trigger and the boundary come from the double list, so they are found only
                // if the sender encoded them as doubles, not as longs or strings.
                returnMessage.triggerValue = parseResult.GetDoubleValue(FieldIdTriggerValue).Value;

                returnMessage.time = parseResult.GetDateTimeValue(FieldIdTime).Value;

                returnMessage.comment = parseResult.GetStringValue(FieldIdComment).Value;

                // Each flag is true only for a long value of exactly 1; a value of 2, for example,
                // yields false.
                if (parseResult.GetLongValue(FieldIdNewLowBoundary).Value == 1)
                {
                    returnMessage.newLowBoundary = true;
                }
                else
                {
                    returnMessage.newLowBoundary = false;
                }

                if (parseResult.GetLongValue(FieldIdNewHighBoundary).Value == 1)
                {
                    returnMessage.newHighBoundary = true;
                }
                else
                {
                    returnMessage.newHighBoundary = false;
                }

                if (parseResult.GetLongValue(FieldIdIsActive).Value == 1)
                {
                    returnMessage.isActive = true;
                }
                else
                {
                    returnMessage.isActive = false;
                }

                // NewBoundary is read whether or not either boundary flag is set.
                returnMessage.newBoundary = parseResult.GetDoubleValue(FieldIdNewBoundary).Value;
            }

            return returnMessage;
        }
        #endregion
    }
}
