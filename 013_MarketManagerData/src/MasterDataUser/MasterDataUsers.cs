namespace MarketManager.Data.MasterDataUser
{
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class galsatoUsers {
        
        private galsatoUsersGalsatoUser[] galsatoUserField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("galsatoUser")]
        public galsatoUsersGalsatoUser[] galsatoUser {
            get {
                return this.galsatoUserField;
            }
            set {
                this.galsatoUserField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class galsatoUsersGalsatoUser {
        
        private string versionField;
        
        private int galsatoIdField;
        
        private galsatoUsersGalsatoUserKunde kundeField;
        
        private galsatoUsersGalsatoUserProdukt produktField;
        
        private string nameField;
        
        private string vornameField;
        
        private string terminalTitelField;
        
        private galsatoUsersGalsatoUserCService cServiceField;
        
        private galsatoUsersGalsatoUserAccount[] accountsField;
        
        private galsatoUsersGalsatoUserMandator mandatorField;
        
        private int idField;
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public int galsatoId {
            get {
                return this.galsatoIdField;
            }
            set {
                this.galsatoIdField = value;
            }
        }
        
        /// <remarks/>
        public galsatoUsersGalsatoUserKunde Kunde {
            get {
                return this.kundeField;
            }
            set {
                this.kundeField = value;
            }
        }
        
        /// <remarks/>
        public galsatoUsersGalsatoUserProdukt Produkt {
            get {
                return this.produktField;
            }
            set {
                this.produktField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Vorname {
            get {
                return this.vornameField;
            }
            set {
                this.vornameField = value;
            }
        }
        
        /// <remarks/>
        public string TerminalTitel {
            get {
                return this.terminalTitelField;
            }
            set {
                this.terminalTitelField = value;
            }
        }
        
        /// <remarks/>
        public galsatoUsersGalsatoUserCService CService {
            get {
                return this.cServiceField;
            }
            set {
                this.cServiceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Account", IsNullable=false)]
        public galsatoUsersGalsatoUserAccount[] Accounts {
            get {
                return this.accountsField;
            }
            set {
                this.accountsField = value;
            }
        }
        
        /// <remarks/>
        public galsatoUsersGalsatoUserMandator Mandator {
            get {
                return this.mandatorField;
            }
            set {
                this.mandatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
