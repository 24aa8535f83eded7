namespace Galsato.Middleware.DataModel.Alert
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class FieldValueList {
    
        private FieldValueEntry[] fieldValuesField;
        
        private string versionField;
        
        [System.Xml.Serialization.XmlElementAttribute("fieldValues")]
        public FieldValueEntry[] fieldValues {
            get {
                return this.fieldValuesField;
            }
            set {
                this.fieldValuesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class OperatorEntry {
        
        private Operator operatorField;
        
        private string nameToShowField;
        
        private int sortField;
        
        private bool sortFieldSpecified;
        
        public Operator @operator {
            get {
                return this.operatorField;
            }
            set {
                this.operatorField = value;
            }
        }
        
        public string nameToShow {
            get {
                return this.nameToShowField;
            }
            set {
                this.nameToShowField = value;
            }
        }
        
        public int sort {
            get {
                return this.sortField;
            }
            set {
                this.sortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sortSpecified {
            get {
                return this.sortFieldSpecified;
            }
            set {
                this.sortFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class OperatorListEntry {
        
        private int indexField;
        
        private OperatorEntry[] defOpField;
        
        public int index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("defOp")]
        public OperatorEntry[] defOp {
            get {
                return this.defOpField;
            }
            set {
                this.defOpField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class OperatorList {
        
        private OperatorListEntry[] operatorsField;
        
        private string versionField;
        
        [System.Xml.Serialization.XmlElementAttribute("operators")]
        public OperatorListEntry[] operators {
            get {
                return this.operatorsField;
            }
            set {
                this.operatorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class UserStartUpOutput {
        
        private ReturnUserDataV2 userDataField;
        
        private AlertReturnData alertDataField;
        
        private AlertReleaseInformation alertExecutionsDataField;
        
        private OperatorList operatorsField;
        
        private FieldValueList fieldValuesField;
        
        public ReturnUserDataV2 UserData {
            get {
                return this.userDataField;
            }
            set {
                this.userDataField = value;
            }
        }
        
        public AlertReturnData AlertData {
            get {
                return this.alertDataField;
            }
            set {
                this.alertDataField = value;
            }
        }
        
        public AlertReleaseInformation AlertExecutionsData {
            get {
                return this.alertExecutionsDataField;
            }
            set {
                this.alertExecutionsDataField = value;
            }
        }
        
        public OperatorList Operators {
            get {
                return this.operatorsField;
            }
            set {
                this.operatorsField = value;
            }
        }
        
        public FieldValueList FieldValues {
            get {
                return this.fieldValuesField;
            }
            set {
                this.fieldValuesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class ReturnUserDataV2 {
        
        private UserDataRowV2[] userDataField;
        
        private ReturnMessage returnMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute("UserData")]
        public UserDataRowV2[] UserData {
            get {
                return this.userDataField;
            }
            set {
                this.userDataField = value;
            }
        }
        
        public ReturnMessage ReturnMessage {
            get {
                return this.returnMessageField;
            }
            set {
                this.returnMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class UserDataRowV2 {
        
        private string userIdField;
        
        private UserStatus userStatusField;
        
        private EMailAdress eMailAdressField;
        
        private string sMSField;
        
        private string languageField;
        
        private System.DateTime lastChangeDateField;
        
        private string lastChangeInfoField;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public UserStatus UserStatus {
            get {
                return this.userStatusField;
            }
            set {
                this.userStatusField = value;
            }
        }
        
        public EMailAdress EMailAdress {
            get {
                return this.eMailAdressField;
            }
            set {
                this.eMailAdressField = value;
            }
        }
        
        public string SMS {
            get {
                return this.sMSField;
            }
            set {
                this.sMSField = value;
            }
        }
        
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public System.DateTime LastChangeDate {
            get {
                return this.lastChangeDateField;
            }
            set {
                this.lastChangeDateField = value;
            }
        }
        
        public string LastChangeInfo {
            get {
                return this.lastChangeInfoField;
            }
            set {
                this.lastChangeInfoField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class ReturnMessage {
        
        private int returnCodeField;
        
        private string returnTextField;
        
        private long executionTimeField;
        
        public int ReturnCode {
            get {
                return this.returnCodeField;
            }
            set {
                this.returnCodeField = value;
            }
        }
        
        public string ReturnText {
            get {
                return this.returnTextField;
            }
            set {
                this.returnTextField = value;
            }
        }
        
        public long ExecutionTime {
            get {
                return this.executionTimeField;
            }
            set {
                this.executionTimeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReturnData {
        
        private AlertReturnDataRow[] dataRowField;
        
        private ReturnMessage returnMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute("DataRow")]
        public AlertReturnDataRow[] DataRow {
            get {
                return this.dataRowField;
            }
            set {
                this.dataRowField = value;
            }
        }
        
        public ReturnMessage ReturnMessage {
            get {
                return this.returnMessageField;
            }
            set {
                this.returnMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReturnDataRow {
        
        private string alertIDField;
        
        private AlertStatus alertStatusField;
        
        private System.DateTime dateTimeInsertedField;
        
        private System.DateTime lastChangeDateField;
        
        private string lastChangeInfoField;
        
        private AlertDefinition alertDefinitionField;
        
        private object itemField;
        
        public string AlertID {
            get {
                return this.alertIDField;
            }
            set {
                this.alertIDField = value;
            }
        }
        
        public AlertStatus AlertStatus {
            get {
                return this.alertStatusField;
            }
            set {
                this.alertStatusField = value;
            }
        }
        
        public System.DateTime DateTimeInserted {
            get {
                return this.dateTimeInsertedField;
            }
            set {
                this.dateTimeInsertedField = value;
            }
        }
        
        public System.DateTime LastChangeDate {
            get {
                return this.lastChangeDateField;
            }
            set {
                this.lastChangeDateField = value;
            }
        }
        
        public string LastChangeInfo {
            get {
                return this.lastChangeInfoField;
            }
            set {
                this.lastChangeInfoField = value;
            }
        }
        
        public AlertDefinition AlertDefinition {
            get {
                return this.alertDefinitionField;
            }
            set {
                this.alertDefinitionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AlertCharacterValues", typeof(AlertCharacterValues))]
        [System.Xml.Serialization.XmlElementAttribute("AlertNumericValues", typeof(AlertNumericValues))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertDefinition {
        
        private string userIdField;
        
        private string alertNameField;
        
        private System.DateTime dateValidToField;
        
        private bool dateValidToFieldSpecified;
        
        private string applicationIDField;
        
        private AlertType alertTypeField;
        
        private bool alertInformationTypeEMailField;
        
        private bool alertInformationTypeEMailFieldSpecified;
        
        private bool alertInformationTypeApplicationField;
        
        private bool alertInformationTypeApplicationFieldSpecified;
        
        private bool alertInformationTypeDesktopField;
        
        private bool alertInformationTypeDesktopFieldSpecified;
        
        private bool alertInformationTypeSoundField;
        
        private bool alertInformationTypeSoundFieldSpecified;
        
        private bool alertInformationTypeSMSField;
        
        private bool alertInformationTypeMobileField;
        
        private bool alertInformationTypeMobileFieldSpecified;
        
        private bool alertInformationTypeSMSFieldSpecified;
        
        private string alertInfoTextField;
        
        private Suspension suspensionField;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public string AlertName {
            get {
                return this.alertNameField;
            }
            set {
                this.alertNameField = value;
            }
        }
        
        public System.DateTime DateValidTo {
            get {
                return this.dateValidToField;
            }
            set {
                this.dateValidToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateValidToSpecified {
            get {
                return this.dateValidToFieldSpecified;
            }
            set {
                this.dateValidToFieldSpecified = value;
            }
        }
        
        public string ApplicationID {
            get {
                return this.applicationIDField;
            }
            set {
                this.applicationIDField = value;
            }
        }
        
        public AlertType AlertType {
            get {
                return this.alertTypeField;
            }
            set {
                this.alertTypeField = value;
            }
        }
        
        public bool AlertInformationTypeEMail {
            get {
                return this.alertInformationTypeEMailField;
            }
            set {
                this.alertInformationTypeEMailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeEMailSpecified {
            get {
                return this.alertInformationTypeEMailFieldSpecified;
            }
            set {
                this.alertInformationTypeEMailFieldSpecified = value;
            }
        }
        
        public bool AlertInformationTypeApplication {
            get {
                return this.alertInformationTypeApplicationField;
            }
            set {
                this.alertInformationTypeApplicationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeApplicationSpecified {
            get {
                return this.alertInformationTypeApplicationFieldSpecified;
            }
            set {
                this.alertInformationTypeApplicationFieldSpecified = value;
            }
        }
        
        public bool AlertInformationTypeDesktop {
            get {
                return this.alertInformationTypeDesktopField;
            }
            set {
                this.alertInformationTypeDesktopField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeDesktopSpecified {
            get {
                return this.alertInformationTypeDesktopFieldSpecified;
            }
            set {
                this.alertInformationTypeDesktopFieldSpecified = value;
            }
        }
        
        public bool AlertInformationTypeSound {
            get {
                return this.alertInformationTypeSoundField;
            }
            set {
                this.alertInformationTypeSoundField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeSoundSpecified {
            get {
                return this.alertInformationTypeSoundFieldSpecified;
            }
            set {
                this.alertInformationTypeSoundFieldSpecified = value;
            }
        }
        
        public bool AlertInformationTypeSMS {
            get {
                return this.alertInformationTypeSMSField;
            }
            set {
                this.alertInformationTypeSMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeSMSSpecified {
            get {
                return this.alertInformationTypeSMSFieldSpecified;
            }
            set {
                this.alertInformationTypeSMSFieldSpecified = value;
            }
        }
        
        public bool AlertInformationTypeMobile {
            get {
                return this.alertInformationTypeMobileField;
            }
            set {
                this.alertInformationTypeMobileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertInformationTypeMobileSpecified {
            get {
                return this.alertInformationTypeMobileFieldSpecified;
            }
            set {
                this.alertInformationTypeMobileFieldSpecified = value;
            }
        }
        
        public string AlertInfoText {
            get {
                return this.alertInfoTextField;
            }
            set {
                this.alertInfoTextField = value;
            }
        }
        
        public Suspension Suspension {
            get {
                return this.suspensionField;
            }
            set {
                this.suspensionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class Suspension {
        
        private bool doSuspendField;
        
        private bool doSuspendFieldSpecified;
        
        private System.Nullable<System.DateTime> suspendUntilField;
        
        private bool suspendUntilFieldSpecified;
        
        public bool DoSuspend {
            get {
                return this.doSuspendField;
            }
            set {
                this.doSuspendField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DoSuspendSpecified {
            get {
                return this.doSuspendFieldSpecified;
            }
            set {
                this.doSuspendFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> SuspendUntil {
            get {
                return this.suspendUntilField;
            }
            set {
                this.suspendUntilField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SuspendUntilSpecified {
            get {
                return this.suspendUntilFieldSpecified;
            }
            set {
                this.suspendUntilFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertCharacterValues {
        
        private string galsatoSymbolField;
        
        private string fieldIdField;
        
        private string initialValueField;
        
        private Operator boundaryOperatorField;
        
        private string boundaryValueField;
        
        private bool alertRestartField;
        
        private bool alertRestartFieldSpecified;
        
        public string galsatoSymbol {
            get {
                return this.galsatoSymbolField;
            }
            set {
                this.galsatoSymbolField = value;
            }
        }
        
        public string FieldId {
            get {
                return this.fieldIdField;
            }
            set {
                this.fieldIdField = value;
            }
        }
        
        public string InitialValue {
            get {
                return this.initialValueField;
            }
            set {
                this.initialValueField = value;
            }
        }
        
        public Operator BoundaryOperator {
            get {
                return this.boundaryOperatorField;
            }
            set {
                this.boundaryOperatorField = value;
            }
        }
        
        public string BoundaryValue {
            get {
                return this.boundaryValueField;
            }
            set {
                this.boundaryValueField = value;
            }
        }
        
        public bool AlertRestart {
            get {
                return this.alertRestartField;
            }
            set {
                this.alertRestartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertRestartSpecified {
            get {
                return this.alertRestartFieldSpecified;
            }
            set {
                this.alertRestartFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertNumericValues {
        
        private string galsatoSymbolField;
        
        private string fieldIdField;
        
        private string currencyField;
        
        private DataType dataTypeField;
        
        private double initialValueField;
        
        private double highBoundaryField;
        
        private bool highBoundaryFieldSpecified;
        
        private double highBoundaryPercentField;
        
        private bool highBoundaryPercentFieldSpecified;
        
        private double lowBoundaryField;
        
        private bool lowBoundaryFieldSpecified;
        
        private double lowBoundaryPercentField;
        
        private bool lowBoundaryPercentFieldSpecified;
        
        private bool lowBoundaryTrailingField;
        
        private bool lowBoundaryTrailingFieldSpecified;
        
        private AlertRestartType alertRestartTypeField;
        
        private bool alertRestartTypeFieldSpecified;
        
        private double alertRestartValueField;
        
        private bool alertRestartValueFieldSpecified;
        
        public string galsatoSymbol {
            get {
                return this.galsatoSymbolField;
            }
            set {
                this.galsatoSymbolField = value;
            }
        }
        
        public string FieldId {
            get {
                return this.fieldIdField;
            }
            set {
                this.fieldIdField = value;
            }
        }
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public DataType DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        public double InitialValue {
            get {
                return this.initialValueField;
            }
            set {
                this.initialValueField = value;
            }
        }
        
        public double HighBoundary {
            get {
                return this.highBoundaryField;
            }
            set {
                this.highBoundaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HighBoundarySpecified {
            get {
                return this.highBoundaryFieldSpecified;
            }
            set {
                this.highBoundaryFieldSpecified = value;
            }
        }
        
        public double HighBoundaryPercent {
            get {
                return this.highBoundaryPercentField;
            }
            set {
                this.highBoundaryPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HighBoundaryPercentSpecified {
            get {
                return this.highBoundaryPercentFieldSpecified;
            }
            set {
                this.highBoundaryPercentFieldSpecified = value;
            }
        }
        
        public double LowBoundary {
            get {
                return this.lowBoundaryField;
            }
            set {
                this.lowBoundaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LowBoundarySpecified {
            get {
                return this.lowBoundaryFieldSpecified;
            }
            set {
                this.lowBoundaryFieldSpecified = value;
            }
        }
        
        public double LowBoundaryPercent {
            get {
                return this.lowBoundaryPercentField;
            }
            set {
                this.lowBoundaryPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LowBoundaryPercentSpecified {
            get {
                return this.lowBoundaryPercentFieldSpecified;
            }
            set {
                this.lowBoundaryPercentFieldSpecified = value;
            }
        }
        
        public bool LowBoundaryTrailing {
            get {
                return this.lowBoundaryTrailingField;
            }
            set {
                this.lowBoundaryTrailingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LowBoundaryTrailingSpecified {
            get {
                return this.lowBoundaryTrailingFieldSpecified;
            }
            set {
                this.lowBoundaryTrailingFieldSpecified = value;
            }
        }
        
        public AlertRestartType AlertRestartType {
            get {
                return this.alertRestartTypeField;
            }
            set {
                this.alertRestartTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertRestartTypeSpecified {
            get {
                return this.alertRestartTypeFieldSpecified;
            }
            set {
                this.alertRestartTypeFieldSpecified = value;
            }
        }
        
        public double AlertRestartValue {
            get {
                return this.alertRestartValueField;
            }
            set {
                this.alertRestartValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertRestartValueSpecified {
            get {
                return this.alertRestartValueFieldSpecified;
            }
            set {
                this.alertRestartValueFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReleaseInformation {
        
        private AlertReleaseInformationRow[] dataRowField;
        
        private ReturnMessage returnMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute("DataRow")]
        public AlertReleaseInformationRow[] DataRow {
            get {
                return this.dataRowField;
            }
            set {
                this.dataRowField = value;
            }
        }
        
        public ReturnMessage ReturnMessage {
            get {
                return this.returnMessageField;
            }
            set {
                this.returnMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReleaseInformationRow {
        
        private string alertIDField;
        
        private string alertNameField;
        
        private string galsatoSymbolField;
        
        private string fieldIDField;
        
        private System.DateTime dateTimeReleasedField;
        
        private string releaseValueTypeField;
        
        private string releaseValueField;
        
        private string boundaryTypeField;
        
        private string boundaryValueField;
        
        private string releaseInfoTextField;
        
        private AlertReleaseMessage[] alertMessagesField;
        
        public string AlertID {
            get {
                return this.alertIDField;
            }
            set {
                this.alertIDField = value;
            }
        }
        
        public string AlertName {
            get {
                return this.alertNameField;
            }
            set {
                this.alertNameField = value;
            }
        }
        
        public string GalsatoSymbol {
            get {
                return this.galsatoSymbolField;
            }
            set {
                this.galsatoSymbolField = value;
            }
        }
        
        public string FieldID {
            get {
                return this.fieldIDField;
            }
            set {
                this.fieldIDField = value;
            }
        }
        
        public System.DateTime DateTimeReleased {
            get {
                return this.dateTimeReleasedField;
            }
            set {
                this.dateTimeReleasedField = value;
            }
        }
        
        public string ReleaseValueType {
            get {
                return this.releaseValueTypeField;
            }
            set {
                this.releaseValueTypeField = value;
            }
        }
        
        public string ReleaseValue {
            get {
                return this.releaseValueField;
            }
            set {
                this.releaseValueField = value;
            }
        }
        
        public string BoundaryType {
            get {
                return this.boundaryTypeField;
            }
            set {
                this.boundaryTypeField = value;
            }
        }
        
        public string BoundaryValue {
            get {
                return this.boundaryValueField;
            }
            set {
                this.boundaryValueField = value;
            }
        }
        
        public string ReleaseInfoText {
            get {
                return this.releaseInfoTextField;
            }
            set {
                this.releaseInfoTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AlertMessages")]
        public AlertReleaseMessage[] AlertMessages {
            get {
                return this.alertMessagesField;
            }
            set {
                this.alertMessagesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReleaseMessage {
        
        private string informationTypeField;
        
        private System.DateTime dateTimeMessageField;
        
        private string messageTargetField;
        
        private string messageTextField;
        
        private bool messageSuccessField;
        
        private string messageLogInfoTextField;
        
        public string InformationType {
            get {
                return this.informationTypeField;
            }
            set {
                this.informationTypeField = value;
            }
        }
        
        public System.DateTime DateTimeMessage {
            get {
                return this.dateTimeMessageField;
            }
            set {
                this.dateTimeMessageField = value;
            }
        }
        
        public string MessageTarget {
            get {
                return this.messageTargetField;
            }
            set {
                this.messageTargetField = value;
            }
        }
        
        public string MessageText {
            get {
                return this.messageTextField;
            }
            set {
                this.messageTextField = value;
            }
        }
        
        public bool MessageSuccess {
            get {
                return this.messageSuccessField;
            }
            set {
                this.messageSuccessField = value;
            }
        }
        
        public string MessageLogInfoText {
            get {
                return this.messageLogInfoTextField;
            }
            set {
                this.messageLogInfoTextField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class UserStartUpInput {
        
        private string userIdField;
        
        private string languageField;
        
        private GetAlertsInput loadAlertInputField;
        
        private GetAlertExecutionsInput loadAlertExecutionsInputField;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        public GetAlertsInput LoadAlertInput {
            get {
                return this.loadAlertInputField;
            }
            set {
                this.loadAlertInputField = value;
            }
        }
        
        public GetAlertExecutionsInput LoadAlertExecutionsInput {
            get {
                return this.loadAlertExecutionsInputField;
            }
            set {
                this.loadAlertExecutionsInputField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class GetAlertsInput {
        
        private string userIdField;
        
        private string alertIDField;
        
        private string applicationIDField;
        
        private string galsatoSymbolField;
        
        private int getWithStatusField;
        
        private bool getWithStatusFieldSpecified;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public string AlertID {
            get {
                return this.alertIDField;
            }
            set {
                this.alertIDField = value;
            }
        }
        
        public string ApplicationID {
            get {
                return this.applicationIDField;
            }
            set {
                this.applicationIDField = value;
            }
        }
        
        public string GalsatoSymbol {
            get {
                return this.galsatoSymbolField;
            }
            set {
                this.galsatoSymbolField = value;
            }
        }
        
        public int GetWithStatus {
            get {
                return this.getWithStatusField;
            }
            set {
                this.getWithStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetWithStatusSpecified {
            get {
                return this.getWithStatusFieldSpecified;
            }
            set {
                this.getWithStatusFieldSpecified = value;
            }
        }
    }
}
