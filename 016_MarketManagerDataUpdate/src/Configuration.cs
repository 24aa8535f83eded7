using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Update
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/UpdateConfiguration.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("Config", Namespace = "http://tempuri.org/UpdateConfiguration.xsd", IsNullable = false)]
    public class Configuration
    {
        private string urlField;
        private string mandatorField;

        public string Url
        {
            get
            {
                return this.urlField;
            }
            set
            {
                this.urlField = value;
            }
        }

        public string Mandator
        {
            get
            {
                return this.mandatorField;
            }
            set
            {
                this.mandatorField = value;
            }
        }
    }
}
