using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// One field of the Convensys document: where it is (Path), what it holds and how its value is read.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldMapEntryMessage
    {
        public ConvensysFieldMapEntryMessage()
        {
            Filters = new List<ConvensysFilterMessage>();
            Attributes = new List<ElemAttribute>();
            SubElements = new List<ConvensysFieldMapEntryMessage>();
        }

        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public string Path { get; set; }

        [ProtoMember(3)]
        public ElementType Type { get; set; }

        [ProtoMember(4)]
        public ConvensysValueType ValueType { get; set; }

        [ProtoMember(5)]
        public string ValueAttribute { get; set; }

        [ProtoMember(6)]
        public bool Concat { get; set; }

        [ProtoMember(7)]
        public List<ConvensysFilterMessage> Filters { get; set; }

        [ProtoMember(8)]
        public List<ElemAttribute> Attributes { get; set; }

        [ProtoMember(9)]
        public List<ConvensysFieldMapEntryMessage> SubElements { get; set; }

        /// <summary>
        /// A field the worksheet functions of 019 do not serve.
        /// </summary>
        [ProtoMember(10)]
        public bool Ignore { get; set; }

        /// <summary>
        /// A field that 035's field selection offers.
        /// </summary>
        [ProtoMember(11)]
        public bool Selectable { get; set; }
    }
}
