using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2
{
    /// <summary>
    /// The data service a request is for.
    /// </summary>
    [ProtoContract]
    public enum SourceTargetType
    {
        UNKNOWN = 0,
        CONVENSYS = 1
    }
}
