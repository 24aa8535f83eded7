namespace Galsato.Middleware.DataModel.Navigator {
    using System.Collections.Generic;
    using Galsato.Middleware.Common.DataModel.Navigator;
    using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
    using System.Xml.Serialization;

    public class GetAllPermissionsResponse : Response {
        public PermissionGroups PermissionsGroups { get; set; }

        public TerminalIdGroups UserPermissions { get; set; }

        public PermissionGroups ControlGroups { get; set; }

        public IdGroupCodes StructurePermission { get; set; }    
    }

    public class WatchList {
        public int Id { get; set; }

        public string Name { get; set; }

        public int GalsatoId { get; set; }

        public bool IsStandardWatchList { get; set; }

        public int Position { get; set; }

        public List<string> GalsatoCodes { get; set; }
    }

    public class WatchListResponse : Response {
        public List<WatchList> WatchLists { get; set; }

        public string ErrorMessage { get; set; }

        public bool CommandSucceeded { get; set; }
    }

    public class GetWatchListDetailsRequest : Request {
        public int WatchListId { get; set; }
    }

    public class GetWatchListsOfUserRequest : Request {
        public string UserId { get; set; }
    }

    public class CreateWatchListRequest : Request {
        public string WatchListName { get; set; }

        public string GalsatoId { get; set; }

        public bool IsStandardWatchList { get; set; }

        public List<string> GalsatoCodeList { get; set; }
    }

    public class CreateWatchListWithPositionRequest : Request{
        public string WatchListName { get; set; }

        public string GalsatoId { get; set; }

        public bool IsStandardWatchList { get; set; }

        public List<string> GalsatoCodeList { get; set; }

        public int WatchListPosition { get; set; }
    }

    public class UpdateWatchListEntriesRequest : Request {
        public int WatchListId { get; set; }

        public List<string> NewGalsatoCodes { get; set; }
    }

    public class UpdateWatchListNameRequest : Request {
        public int WatchListId { get; set; }

        public string NewWatchListName { get; set; }
    }

    public class UpdateWatchListPositionsRequest : Request {
        public string GalsatoId { get; set; }

        public List<WatchList> WatchListsWithModifiedOrder { get; set; }
    }

    public class DeleteWatchListRequest : Request {
        public int WatchListId { get; set; }
    }
}

namespace Galsato.Middleware.DataModel.Alert {
    using System.Xml.Serialization;
    using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

    public class DeleteAlertRequest : Request {
        [XmlElement(IsNullable=false)]
        public AlertUserInput InputDeleteData { get; set; }
    }

    public class DeleteAlertResponse : Response {
        [XmlElement(IsNullable=false)]
        public AlertReturnMessage DeleteAlertResult { get; set; }
    }

    public class GetAlertExecutionsRequest : Request {
        [XmlElement(IsNullable=false)]
        public GetAlertExecutionsInput InputGetAlertExecutionsdata { get; set; }
    }

    public class GetAlertExecutionsResponse : Response {
        public AlertReleaseInformation GetAlertExecutionsResult { get; set; }
    }

    public class GetAlertServerLanguagesRequest : Request {

    }

    public class GetAlertServerLanguagesResponse : Response {
        public GetAlertServerLanguagesResult LanguageList { get; set; }
    }

    public class GetAlertsRequest : Request {
        public GetAlertsInput InputGetAlerts { get; set; }
    }

    public class GetAlertsResponse : Response {
        public AlertReturnData AlertData { get; set; }
    }

    public class GetTextFieldOperatorsRequest : Request {
        public string Language { get; set; }
    }

    public class GetTextFieldOperatorsResponse : Response {
        public OperatorList OperatorList; 
    }

    public class GetTextFieldValuesRequest : Request {
        public string Language { get; set; }
    }

    public class GetTextFieldValuesResponse : Response {
        public FieldValueList FieldValues { get; set; }
    }

    public class GetUserInformationRequest : Request {
        public GetAlertUserInformationInput InputData { get; set; }

    }

    public class GetUserInformationsRequest : Request {
        [XmlElement(IsNullable=false)]
        public GetAlertUserInformationInput AlertUserInformationInput { get; set; }
    }

    public class GetUserInformationsResponse : Response {
        public AlertUserInformation UserInformation { get; set; }
    }

    public class GetUserPropertiesRequest : Request {
        public UserID UserId { get; set; }
    }

    public class GetUserPropertiesResponse : Response {
        public ReturnUserDataV2 UserData { get; set; }
    }

    public class InsertAlertRequest : Request {
        public AlertInsertData InsertAlertData { get; set; }
    }

    public class InsertAlertResponse : Response {
        public InsertAlertReturnMessage ReturnMessage { get; set; }
    }

    public class InsertUserRequest : Request {
        public UserInsertUpdateV2 InsertUserData { get; set; }
    }

    public class InsertUserResponse : Response {
        public ReturnMessage ReturnMessage { get; set; }
    }

    public class ReactivateAlertRequest : Request {
        [XmlElement(IsNullable=false)]
        public AlertUserInput InputReactivateData { get; set; }
    }

    public class ReactivateAlertResponse : Response {
        [XmlElement(IsNullable=false)]
        public InsertAlertReturnMessage ReactivateAlertResult { get; set; }
    }

    public class UpdateAlertRequest : Request {
        [XmlElement(IsNullable=false)]
        public AlertUpdateData AlertUpdateData { get; set; }
    }

    public class UpdateAlertResponse : Response {
        [XmlElement(IsNullable=false)]
        public AlertReturnMessage UpdateAlertResult { get; set; }
    }

    public class UpdateUserRequest : Request {
        public UserInsertUpdateV2 UserUserData { get; set; }
    }

    public class UpdateUserResponse : Response {

    }


    public class InitializeUserRequest : Request {
        public string UserId { get; set; }

        public System.DateTime DateFrom { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateFromSpecified { get; set; }

        public System.DateTime DateTo { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateToSpecified { get; set; }

        public bool GetNotConfirmed { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetNotConfirmedSpecified { get; set; }

        public EMailAdress EMailAdress { get; set; }

        public string SMSField { get; set; }

        public string Language { get; set; }

        public string ApplicationId { get; set; }

        public int GetWithStatus { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetWithStatusSpecified { get; set; }
    }

    public class InitializeUserResponse : Response {
        public GetAlertServerLanguagesResult LanguageList { get; set; }

        public AlertUserInformation UserInformation { get; set; }

        public AlertReturnData AlertData { get; set; }

        public ReturnUserDataV2 UserData { get; set; }

        public OperatorList TextFieldOperators { get; set; }

        public FieldValueList TextFieldValues { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class UserInsertUpdate {
        
        private string userIdField;
        
        private EMailAdress eMailAdressField;
        
        private string sMSField;
        
        private Language languageField;
        
        private bool languageFieldSpecified;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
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
        
        public Language Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LanguageSpecified {
            get {
                return this.languageFieldSpecified;
            }
            set {
                this.languageFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class EMailAdress {
        
        private string eMailAdress1Field;
        
        private string eMailAdress2Field;
        
        private string eMailAdress3Field;
        
        [System.Xml.Serialization.XmlElementAttribute("EMailAdress")]
        public string EMailAdress1 {
            get {
                return this.eMailAdress1Field;
            }
            set {
                this.eMailAdress1Field = value;
            }
        }
        
        public string EMailAdress2 {
            get {
                return this.eMailAdress2Field;
            }
            set {
                this.eMailAdress2Field = value;
            }
        }
        
        public string EMailAdress3 {
            get {
                return this.eMailAdress3Field;
            }
            set {
                this.eMailAdress3Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class ConfirmAlertUserInformationInput {
        
        private string userIdField;
        
        private string[] infoIdField;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("infoId")]
        public string[] infoId {
            get {
                return this.infoIdField;
            }
            set {
                this.infoIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class AlertUserInfoRow {
        
        private System.DateTime dateField;
        
        private string idField;
        
        private AlertUserInfoType typeField;
        
        private string headerField;
        
        private string textField;
        
        private bool confirmedField;
        
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public AlertUserInfoType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public string header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        public bool confirmed {
            get {
                return this.confirmedField;
            }
            set {
                this.confirmedField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class AlertUserInformation {
        
        private string userIdField;
        
        private AlertUserInfoRow[] infoDataField;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("infoData")]
        public AlertUserInfoRow[] infoData {
            get {
                return this.infoDataField;
            }
            set {
                this.infoDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.example/MetaData.xsd")]
    public class GetAlertUserInformationInput {
        
        private string userIdField;
        
        private System.DateTime dateFromField;
        
        private bool dateFromFieldSpecified;
        
        private System.DateTime dateToField;
        
        private bool dateToFieldSpecified;
        
        private bool getNotConfirmedField;
        
        private bool getNotConfirmedFieldSpecified;
        
        private bool autoConfirmField;
        
        private bool autoConfirmFieldSpecified;
        
        public string UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public System.DateTime DateFrom {
            get {
                return this.dateFromField;
            }
            set {
                this.dateFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateFromSpecified {
            get {
                return this.dateFromFieldSpecified;
            }
            set {
                this.dateFromFieldSpecified = value;
            }
        }
        
        public System.DateTime DateTo {
            get {
                return this.dateToField;
            }
            set {
                this.dateToField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateToSpecified {
            get {
                return this.dateToFieldSpecified;
            }
            set {
                this.dateToFieldSpecified = value;
            }
        }
        
        public bool GetNotConfirmed {
            get {
                return this.getNotConfirmedField;
            }
            set {
                this.getNotConfirmedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetNotConfirmedSpecified {
            get {
                return this.getNotConfirmedFieldSpecified;
            }
            set {
                this.getNotConfirmedFieldSpecified = value;
            }
        }
        
        public bool AutoConfirm {
            get {
                return this.autoConfirmField;
            }
            set {
                this.autoConfirmField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoConfirmSpecified {
            get {
                return this.autoConfirmFieldSpecified;
            }
            set {
                this.autoConfirmFieldSpecified = value;
            }
        }
    }
}
