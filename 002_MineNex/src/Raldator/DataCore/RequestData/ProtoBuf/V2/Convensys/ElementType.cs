using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// How a field's element is read.
    /// </summary>
    [ProtoContract]
    public enum ElementType
    {
        STRING = 0,
        DOUBLE = 1,
        YEAR = 2,
        QUARTAL = 3,
        LIST = 4,
        ENUMERATION = 5,
        DOWNLOAD = 6,
        DATE = 7
    }
}
