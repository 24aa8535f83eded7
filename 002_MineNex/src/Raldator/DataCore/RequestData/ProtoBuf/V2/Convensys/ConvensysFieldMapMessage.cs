using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The Convensys field map: the field definitions and the key figure (Kennzahlen) definitions.
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldMapMessage
    {
        public ConvensysFieldMapMessage()
        {
            fieldMap = new List<ConvensysFieldMapEntryMessage>();
            kennzahlenMap = new List<ConvensysFieldMapEntryMessage>();
        }

        [ProtoMember(1)]
        public List<ConvensysFieldMapEntryMessage> fieldMap { get; set; }

        [ProtoMember(2)]
        public List<ConvensysFieldMapEntryMessage> kennzahlenMap { get; set; }
    }
}
