/*
 * Represents a navigator notification (subtype 3) that folders changed, with the kind of change in
 * Status and the time of the change. FromParseResult fills it from a ParseResult. It sets each
 * field only when the ParseResult holds a valid value for it.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Navigator
{
    /// <summary>
    /// Change message for navigator requests
    /// </summary>
    public class ChangeMessage : MessageBase
    {
        private DateTime time;
        private Change status;

        /// <summary>
        /// In navigator change messages, time is field 3 and status is field 2.
        /// </summary>
        private static uint FieldIdTime = 3;
        private static uint FieldIdStatus = 2;

        public ChangeMessage()
            : base(MessageType.Change)
        { }

        public DateTime Time
        {
            get { return time; }
        }

        public Change Status
        {
            get { return status; }
        }

        #region Static Methods

        /// <summary>
        /// Creates a new subclass instance from a ParseResult
        /// </summary>
        public static ChangeMessage FromParseResult(ParseResult parseResult)
        {
            ChangeMessage changeMessage = null;
            if (parseResult.MessageType == BinaryMessageType.Navigator && parseResult.MessageSubType == 3)
            {
                changeMessage = new ChangeMessage();

                // If the status field is absent, status keeps its default, Unchanged (0).
                // Likewise, an absent time leaves DateTime.MinValue.
                LongValue statusMessage = parseResult.GetLongValue(FieldIdStatus);
                if (statusMessage.IsValid)
                {
                    // The value is cast without a range check, so a value such as 2, which has no
                    // name in Change, is kept as it is.
                    changeMessage.status = (Change)statusMessage.Value;
                }

                DateTimeValue timeMessage = parseResult.GetDateTimeValue(FieldIdTime);
                if (timeMessage.IsValid)
                {
                    changeMessage.time = timeMessage.Value;
                }
            }

            return changeMessage;
        }

        #endregion

        #region Subclasses
        public enum Change : long
        {
            Unchanged = 0,
            GlobalFolder = 1,
            CompanyFolder = 3,
            UserFolder = 4
        }
        #endregion
    }

}
