using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Which client reads the field map.
    /// </summary>
    [ProtoContract]
    public enum ConvensysFieldMapAccess
    {
        UNKNOWN = 0,
        WEB = 1
    }
}
