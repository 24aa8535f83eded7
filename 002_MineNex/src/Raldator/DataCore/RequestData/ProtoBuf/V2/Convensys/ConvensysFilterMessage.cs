using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Filter of a field: the element's value (or, with FilterType "attribute", the named attribute) must be one of the '|'-separated FilterValue.
    /// </summary>
    [ProtoContract]
    public class ConvensysFilterMessage
    {
        [ProtoMember(1)]
        public string FilterType { get; set; }

        [ProtoMember(2)]
        public string FilterValue { get; set; }

        [ProtoMember(3)]
        public string Attribute { get; set; }
    }
}
