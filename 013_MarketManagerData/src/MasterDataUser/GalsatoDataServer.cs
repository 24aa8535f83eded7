using System;
using System.Xml.Serialization;

namespace MarketManager.Data.MasterDataUser
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserKunde {
		
		private int idField;
		
		private bool idFieldSpecified;
		
		private string valueField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserProdukt {
		
		private int idField;
		
		private bool idFieldSpecified;
		
		private string valueField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserCService {
		
		private int idField;
		
		private bool idFieldSpecified;
		
		private string emailField;
		
		private string valueField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string email {
			get {
				return this.emailField;
			}
			set {
				this.emailField = value;
			}
		}
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserAccount {
		
		private string loginField;
		
		private string passwdField;

		private int typeField;
		
		public string Login {
			get {
				return this.loginField;
			}
			set {
				this.loginField = value;
			}
		}
		
		public string Passwd {
			get {
				return this.passwdField;
			}
			set {
				this.passwdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserMandator {
		
		private galsatoUsersGalsatoUserMandatorData[] masterdataField;
		
		private galsatoUsersGalsatoUserMandatorServiceType[] servicesField;
		
		private int idField;
		
		private bool idFieldSpecified;
		
		private string nameField;
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Data", IsNullable=false)]
		public galsatoUsersGalsatoUserMandatorData[] Masterdata {
			get {
				return this.masterdataField;
			}
			set {
				this.masterdataField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute("ServiceType", IsNullable=false)]
		public galsatoUsersGalsatoUserMandatorServiceType[] Services {
			get {
				return this.servicesField;
			}
			set {
				this.servicesField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserMandatorData {
		
		private int typeField;
		
		private bool typeFieldSpecified;
		
		private string nameField;
		
		private int listIdField;
		
		private bool listIdFieldSpecified;
		
		private string valueField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool typeSpecified {
			get {
				return this.typeFieldSpecified;
			}
			set {
				this.typeFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int listId {
			get {
				return this.listIdField;
			}
			set {
				this.listIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool listIdSpecified {
			get {
				return this.listIdFieldSpecified;
			}
			set {
				this.listIdFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserMandatorServiceType {
		
		private galsatoUsersGalsatoUserMandatorServiceTypeService[] serviceField;
		
		private int idField;
		
		private bool idFieldSpecified;
		
		private string nameField;
		
		[System.Xml.Serialization.XmlElementAttribute("Service")]
		public galsatoUsersGalsatoUserMandatorServiceTypeService[] Service {
			get {
				return this.serviceField;
			}
			set {
				this.serviceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class galsatoUsersGalsatoUserMandatorServiceTypeService {
		
		private string codeField;
		
		private string nameField;
		
		private int idField;
		
		private bool idFieldSpecified;
		
		public string Code {
			get {
				return this.codeField;
			}
			set {
				this.codeField = value;
			}
		}
		
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool idSpecified {
			get {
				return this.idFieldSpecified;
			}
			set {
				this.idFieldSpecified = value;
			}
		}
	}

}
