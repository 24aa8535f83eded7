using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FinderGroupTable : BlockListType {
        
        private string[] columnField;
        
        private FinderGroupRow[] rowField;
        
        private IdentifierData[] underlyingField;
        
        [System.Xml.Serialization.XmlElementAttribute("column")]
        public string[] column {
            get {
                return this.columnField;
            }
            set {
                this.columnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("row")]
        public FinderGroupRow[] row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("underlying")]
        public IdentifierData[] underlying {
            get {
                return this.underlyingField;
            }
            set {
                this.underlyingField = value;
            }
        }
    }

}
