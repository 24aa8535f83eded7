using System.Collections.Generic;
using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys
{
    /// <summary>
    /// A field whose value is a list of numbers, each under its own id.
    /// </summary>
    [ProtoContract]
    public class ValueObjectDataListDouble
    {
        public ValueObjectDataListDouble()
        {
            ValueObjectListDouble = new List<ValueObjectDouble>();
        }

        [ProtoMember(1)]
        public string FieldId { get; set; }

        [ProtoMember(2)]
        public List<ValueObjectDouble> ValueObjectListDouble { get; set; }
    }
}
