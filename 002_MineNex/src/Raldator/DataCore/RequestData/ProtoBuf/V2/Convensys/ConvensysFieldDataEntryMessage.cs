/*
 * Carries one instrument's field values as a protobuf-net message, split into four lists by value
 * kind. The constructor starts every list empty, so entries can be added without null checks.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The values of one instrument, by kind: single texts and numbers, and lists of them.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldDataEntryMessage
    {
        public ConvensysFieldDataEntryMessage()
        {
            stringFieldValues = new List<ValueObjectString>();
            doubleFieldValues = new List<ValueObjectDouble>();
            stringListFieldValues = new List<ValueObjectDataListString>();
            doubleListFieldValues = new List<ValueObjectDataListDouble>();
        }

        /// <summary>
        /// Member numbers 1 to 5 are the wire tags. Renumbering one makes messages written with the
        /// old numbers unreadable with the new ones, and the other way round.
        /// </summary>
        [ProtoMember(1)]
        public string instrument { get; set; }

        [ProtoMember(2)]
        public List<ValueObjectString> stringFieldValues { get; set; }

        [ProtoMember(3)]
        public List<ValueObjectDouble> doubleFieldValues { get; set; }

        [ProtoMember(4)]
        public List<ValueObjectDataListString> stringListFieldValues { get; set; }

        [ProtoMember(5)]
        public List<ValueObjectDataListDouble> doubleListFieldValues { get; set; }
    }
}
