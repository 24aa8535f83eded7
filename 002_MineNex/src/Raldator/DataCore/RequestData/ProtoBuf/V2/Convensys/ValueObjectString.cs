using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// A text value of a field.
    /// </summary>
    [ProtoContract]
    public class ValueObjectString
    {
        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public string FieldValue { get; set; }
    }
}
