using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// An attribute of a field's element that is read, with an optional value it must have.
    /// </summary>
    [ProtoContract]
    public class ElemAttribute
    {
        [ProtoMember(1)]
        public string AttributeName { get; set; }

        [ProtoMember(2)]
        public string Filter { get; set; }
    }
}
