namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RSCDetailedFinderElement
	{
		private string analysisidField;

        private System.DateTime dateField;

        private string recommendationField;

        private string previousRecommendationField;

        private string targetField;

        private string previousTargetField;

        private string targetCurrencyField;

        private string timeframeField;

        private string headerField;

        private string sectorField;

        private string analystField;

        private string companyNameField;

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        /// <remarks/>
        public string analysisid
        {
            get
            {
                return this.analysisidField;
            }
            set
            {
                this.analysisidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
		[System.Xml.Serialization.XmlElement(IsNullable = true)]
		public string recommendation {
            get {
                return this.recommendationField;
            }
            set {
                this.recommendationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string previousRecommendation
        {
            get
            {
                return this.previousRecommendationField;
            }
            set
            {
                this.previousRecommendationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string previousTarget
        {
            get
            {
                return this.previousTargetField;
            }
            set
            {
                this.previousTargetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string targetCurrency
        {
            get
            {
                return this.targetCurrencyField;
            }
            set
            {
                this.targetCurrencyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string timeframe
        {
            get
            {
                return this.timeframeField;
            }
            set
            {
                this.timeframeField = value;
            }
        }

        /// <remarks/>
        public string header
        {
            get
            {
                return this.headerField;
            }
            set
            {
                this.headerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sector
        {
            get
            {
                return this.sectorField;
            }
            set
            {
                this.sectorField = value;
            }
        }

        /// <remarks/>
        public string analyst
        {
            get
            {
                return this.analystField;
            }
            set
            {
                this.analystField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string companyName
        {
            get
            {
                return this.companyNameField;
            }
            set
            {
                this.companyNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstrumentData instrumentdata
        {
            get
            {
                return this.instrumentdataField;
            }
            set
            {
                this.instrumentdataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public QuoteData quotedata
        {
            get
            {
                return this.quotedataField;
            }
            set
            {
                this.quotedataField = value;
            }
        }
    }
}
