using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// The Convensys fields asked for one instrument (by its ISIN).
    /// </summary>
    [ProtoContract]
    public class ConvensysFieldObject
    {
        [ProtoMember(1)]
        public string Instrument { get; set; }

        [ProtoMember(2)]
        public string Isin { get; set; }

        [ProtoMember(3)]
        public List<string> FieldIds { get; set; }
    }
}
