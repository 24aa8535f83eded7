using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The answer to a field data request: one entry per instrument.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldDataListMessage
    {
        public ConvensysFieldDataListMessage()
        {
            list = new List<ConvensysFieldDataEntryMessage>();
        }

        [ProtoMember(1)]
        public List<ConvensysFieldDataEntryMessage> list { get; set; }
    }
}
