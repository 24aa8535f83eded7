using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Type of a field's value.
    /// </summary>
    [ProtoContract]
    public enum ConvensysValueType
    {
        STRING = 0,
        DOUBLE = 1,
        INT = 2,
        DATE = 3
    }
}
