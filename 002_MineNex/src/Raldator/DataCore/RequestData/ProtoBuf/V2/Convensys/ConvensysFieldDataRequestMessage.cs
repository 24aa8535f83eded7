using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// Request for the values of Convensys fields of several instruments (CONVENSYS_FIELDDATA.STATIC).
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldDataRequestMessage
    {
        public ConvensysFieldDataRequestMessage()
        {
            fields = new List<ConvensysFieldObject>();
        }

        [ProtoMember(1)]
        public RequestHeaderMessage header { get; set; }

        [ProtoMember(2)]
        public List<ConvensysFieldObject> fields { get; set; }
    }
}
