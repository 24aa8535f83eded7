using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Request for the Convensys field map (CONVENSYS_FIELDMAP.STATIC).
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldMapRequestMessage
    {
        [ProtoMember(1)]
        public RequestHeaderMessage header { get; set; }

        [ProtoMember(2)]
        public ConvensysFieldMapAccess ConvensysFieldMapAccess { get; set; }
    }
}
