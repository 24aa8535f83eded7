namespace MarketManager.Data.Update.UpdateService {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.com/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.galsato.com/", IsNullable=false)]
    public class UpdateInput {
        
        private string userField;
        
        private string mandatorField;
        
        private string pathField;
        
        private string basePathField;
        
        private FileChecksum[] checksumListField;
        
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public string Mandator {
            get {
                return this.mandatorField;
            }
            set {
                this.mandatorField = value;
            }
        }
        
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        public string BasePath {
            get {
                return this.basePathField;
            }
            set {
                this.basePathField = value;
            }
        }
        
        public FileChecksum[] ChecksumList {
            get {
                return this.checksumListField;
            }
            set {
                this.checksumListField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galsato.com/")]
    public class CheckForUpdateCompressedResponseCheckForUpdateCompressedResult : ConfigResult {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.com/")]
    public class ConfigResult {
        
        private InputParameters inputField;
        
        private Files ouputField;
        
        private int countChangedFilesField;
        
        private long timeField;
        
        public InputParameters Input {
            get {
                return this.inputField;
            }
            set {
                this.inputField = value;
            }
        }
        
        public Files Ouput {
            get {
                return this.ouputField;
            }
            set {
                this.ouputField = value;
            }
        }
        
        public int CountChangedFiles {
            get {
                return this.countChangedFilesField;
            }
            set {
                this.countChangedFilesField = value;
            }
        }
        
        public long Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.com/")]
    public class InputParameters {
        
        private string basePathField;
        
        private string pathField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BasePath {
            get {
                return this.basePathField;
            }
            set {
                this.basePathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.com/")]
    public class FileChecksum {
        
        private string fileNameField;
        
        private byte[] md5HashField;
        
        private bool isValidField;
        
        private byte[] fileDataField;
        
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Md5Hash {
            get {
                return this.md5HashField;
            }
            set {
                this.md5HashField = value;
            }
        }
        
        public bool IsValid {
            get {
                return this.isValidField;
            }
            set {
                this.isValidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileData {
            get {
                return this.fileDataField;
            }
            set {
                this.fileDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galsato.com/")]
    public enum FilesChangeReason {
        
        Unknown,
        
        New,
        
        Changed,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galsato.com/")]
    public class Files {
        
        private string[] fileNameField;
        
        private string[] mD5HashField;
        
        private string[] fileDataField;
        
        private FilesChangeReason[] changeReasonField;
        
        [System.Xml.Serialization.XmlElementAttribute("FileName")]
        public string[] FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MD5Hash")]
        public string[] MD5Hash {
            get {
                return this.mD5HashField;
            }
            set {
                this.mD5HashField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FileData")]
        public string[] FileData {
            get {
                return this.fileDataField;
            }
            set {
                this.fileDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ChangeReason")]
        public FilesChangeReason[] ChangeReason {
            get {
                return this.changeReasonField;
            }
            set {
                this.changeReasonField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galsato.com/")]
    public class CheckForUpdateResponseCheckForUpdateResult : ConfigResult {
    }
}

namespace MarketManager.Data.Update.UpdateService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void CheckForUpdateCompressedCompletedEventHandler(object sender, CheckForUpdateCompressedCompletedEventArgs e);
}
