namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Answer of the XML interface: one item per requested block, a data block (xsi:type names its
    /// class) or an error, each carrying the correlationId of its request block.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("response", Namespace="", IsNullable=false)]
    public partial class ResponseType {
        
        private BlockOrError[] dataField;
        
        [System.Xml.Serialization.XmlArrayAttribute("data")]
        [System.Xml.Serialization.XmlArrayItemAttribute("block", typeof(BlockType))]
        [System.Xml.Serialization.XmlArrayItemAttribute("error", typeof(ErrorType))]
        public BlockOrError[] data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
}
