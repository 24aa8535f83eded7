using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// A field whose value is a list of texts, each under its own id.
    /// </summary>
    [ProtoContract]
    public class ValueObjectDataListString
    {
        public ValueObjectDataListString()
        {
            ValueObjectListString = new List<ValueObjectString>();
        }

        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public List<ValueObjectString> ValueObjectListString { get; set; }
    }
}
