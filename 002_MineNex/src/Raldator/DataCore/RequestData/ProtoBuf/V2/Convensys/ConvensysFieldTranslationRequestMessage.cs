using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Request for the field names of one language (CONVENSYS_FIELDTRANSLATIONS.STATIC).
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldTranslationRequestMessage
    {
        [ProtoMember(1)]
        public RequestHeaderMessage header { get; set; }

        [ProtoMember(2)]
        public ConvensysFieldTranslationAccess ConvensysFieldTranslationAccess { get; set; }

        [ProtoMember(3)]
        public string Locale { get; set; }
    }
}
