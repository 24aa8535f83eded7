namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	using System.Collections.Generic;
	using System.Xml.Serialization;


	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RSCAggregatedFinderElement : IFinderElement
	{
		private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private string sectorField;

        private RecommendationCount[] groupField;

        /// <remarks/>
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
        [System.Xml.Serialization.XmlElementAttribute("group")]
        public RecommendationCount[] group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
            }
        }

		#region IFinderElement Members

		public string Instrument { get { return this.quotedata == null ? null : this.quotedata.vwdcode; } }

        [XmlIgnore]
        public Dictionary<RSC_Finder.Recommendation, int> Values {
            get {
                Dictionary<RSC_Finder.Recommendation, int> result = new Dictionary<RSC_Finder.Recommendation, int>();
                if(this.group != null) {
                    foreach(var single in this.group) {
                        RSC_Finder.Recommendation r = RSC_Finder.GetRecommendation(single.recommendation);
                        int v;
                        if(result.TryGetValue(r, out v)) {
                            result[r] = v + int.Parse(single.count);
                        } else {
                            result.Add(RSC_Finder.GetRecommendation(single.recommendation), int.Parse(single.count));
                        }
                    }
                    foreach(var singleType in System.Enum.GetValues(typeof(RSC_Finder.Recommendation))) {
                        if(!result.ContainsKey((RSC_Finder.Recommendation)singleType)) {
                            result.Add((RSC_Finder.Recommendation)singleType, 0);
                        }
                    }
                }
                return result;
            }
        }

        public string Isin { get { return this.instrumentdata.isin; } }

        public string Name { get { return this.instrumentdata.name; } }

        #endregion
    }
}
