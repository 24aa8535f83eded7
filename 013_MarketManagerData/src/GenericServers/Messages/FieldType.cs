namespace MarketManager.Data.GenericServers.Messages
{
    using System;

    /// <summary>
    /// Byte tags of the binary message format. Values are fixed and have gaps at 2, 11, 17 to 19,
    /// 22 to 29, 32 to 39 and 42 to 98. Alert also declares a FieldType with other values.
    /// </summary>
    public enum FieldType : byte
    {
        String = 0,
        Double = 1,

        /// <summary>
        /// Object in- and outside of MarketManager are created exactly with UTC time and DateTimeKind.Utc.
        /// </summary>
        DateTimeWithKind = 3,

        /// <summary>
        /// TimeValue created with Windows.Forms.DateTimePicker(ShowUpDown=true)+custom formatting. Always DateTimeKind.Unspecfieid.
        /// </summary>
        TimeWithKind = 4,

        /// <summary>
        /// BUG in V3. Never created or send. DateTimeConverter mimics init (!).
        /// </summary>
        DateWithKind = 5,

        /// <summary>
        /// Standard serialization
        /// </summary>
        TimeWithoutKind = 6,

        /// <summary>
        /// Standard serialization of DateTime object (recapTime in galsatoConfig v23)
        /// </summary>
        DateWithoutKind = 7,

        Long = 8,
        StartOfList = 9,
        EndOfList = 10,
        Int32 = 12,
        /// <summary>
        /// Start and end tags come in pairs, e.g. 13 and 14 or 20 and 21.
        /// </summary>
        StartOfMessage = 13,
        EndOfMessage = 14,
        StartOfMessageList = 15,
        EndOfMessageList = 16,
        StartOfEmbeddedMessage = 20,
        EndOfEmbeddedMessage = 21,
        StartOfListEntry = 30,
        EndOfListEntry = 31,
        MessageTypeSingle = 40,
        MessageTypeList = 41,
        Undefined = 99
    }
}
