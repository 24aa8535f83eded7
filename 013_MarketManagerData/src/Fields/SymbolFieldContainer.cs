/*
 * Pairs a symbol pattern with a chart tick type for XML storage. The serializer ignores the enum
 * property, and FieldInt32 reads and writes the same value as an integer attribute named Field,
 * cast to and from the enum.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MarketManager.Data.Fields {
    [Serializable]
    public struct SymbolFieldContainer {
        [XmlAttribute]
        public string Symbol { get; set; }
        [XmlIgnore]
        public Providers.SymbolChain.ChartTickType Field { get; set; }
        [XmlAttribute("Field")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int FieldInt32 {
            get {
                return (int)Field;
            }
            set {
                Field = (Providers.SymbolChain.ChartTickType)value;
            }
        }

        public SymbolFieldContainer(string symbol, Providers.SymbolChain.ChartTickType field) {
            Symbol = symbol;
            Field = field;
        }
    }
}
