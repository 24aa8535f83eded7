using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ED_Finder : BlockListType {
        
        private EdRelease[] releaseField;
        
        private FinderTypedMetaList[] metadataField;
        
        [System.Xml.Serialization.XmlElementAttribute("release")]
        public EdRelease[] release {
            get {
                return this.releaseField;
            }
            set {
                this.releaseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("metadata")]
        public FinderTypedMetaList[] metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
    }
}
