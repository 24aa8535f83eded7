namespace Galsato.Middleware.Common.DataModel.Navigator {
    using System.Xml.Serialization;
    
    
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.example/")]
    public class DBConnectionTestResult {
        
        private bool isAliveField;
        
        private bool isConsistentField;
        
        private string reasonField;
        
        private string lastActionField;

        private string connectionStringField;
        
        public bool IsAlive {
            get {
                return this.isAliveField;
            }
            set {
                this.isAliveField = value;
            }
        }
        
        public bool IsConsistent {
            get {
                return this.isConsistentField;
            }
            set {
                this.isConsistentField = value;
            }
        }
        
        public string Reason {
            get {
                return this.reasonField;
            }
            set {
                this.reasonField = value;
            }
        }
        
        public string LastAction {
            get {
                return this.lastActionField;
            }
            set {
                this.lastActionField = value;
            }
        }

        public string ConnectionString {
            get
            {
                return this.connectionStringField;
            }
            set
            {
                this.connectionStringField = value;
            }
        }
    }
}
