using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The name of one field.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldTranslationEntryMessage
    {
        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public string FieldName { get; set; }
    }
}
