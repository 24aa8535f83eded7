using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// A number value of a field.
    /// </summary>
    [ProtoContract]
    public class ValueObjectDouble
    {
        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public double FieldValue { get; set; }
    }
}
