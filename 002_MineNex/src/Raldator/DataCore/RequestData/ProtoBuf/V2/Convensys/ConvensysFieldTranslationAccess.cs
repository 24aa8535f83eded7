using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Which client reads the field names.
    /// </summary>
    [ProtoContract]
    public enum ConvensysFieldTranslationAccess
    {
        UNKNOWN = 0,
        WEB = 1
    }
}
