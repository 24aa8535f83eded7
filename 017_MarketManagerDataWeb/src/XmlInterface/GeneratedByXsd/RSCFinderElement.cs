namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RSCFinderElement : IFinderElement {
        private string analysisidField;

        private System.DateTime dateField;

        private string recommendationField;

        private string headerField;

        private string sectorField;

        private string analystField;

        private string companyNameField;

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private RSCWebSim itemField;

        /// <remarks/>
        public string analysisid {
            get {
                return this.analysisidField;
            }
            set {
                this.analysisidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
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
        public string header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }

        /// <remarks/>
        public string analyst {
            get {
                return this.analystField;
            }
            set {
                this.analystField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("websim")]
        public RSCWebSim Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

		[XmlIgnore]
		public string Instrument {
			get {
				if(this.analysisid != null) {
					return this.analysisid + ".AI.MMF";
				}
				return string.Empty;
			}
		}

		#region IFinderElement Members

		public string Recommendation { get { return RSC_Finder.GetRecommendation(this.recommendation).ToString(); } }

		public string Isin { get { return this.instrumentdata != null ? this.instrumentdata.isin : null; } }

		public string Name {
			get {
				if(this.instrumentdata != null) {
					return this.instrumentdata.name;
				} else if(this.companyName != null) {
					return this.companyName;
				} else {
					return null;
				}
			}
		}

		public string UnderlyingGalsatoCode {
			get {
				if(this.quotedata != null) {
					return this.quotedata.vwdcode;
				} else {
					return string.Empty;
				}
			}
		}

		public string Raccfond {
			get {
				if(this.itemField != null) {
					if(this.itemField.raccfond != null) {
						return this.itemField.raccfond;
					}
				}
				return null;
			}
		}

		public string Racctecn {
			get {
				if(this.itemField != null) {
					if(this.itemField.racctecn != null) {
						return this.itemField.racctecn;
					}
				}
				return null;
			}
		}

		public string Category {
			get {
				if(this.itemField != null) {
					if(this.itemField.category != null) {
						switch(this.itemField.category) {
							case "ANA_FOND":
								return "Analisi Fondamentale";
							case "ANA_TECN":
								return "Analisi Tecnica";
							case "FAT_EFF":
								return "Fatti Effetti";
							case "STRATEGIE":
								return "Dati e Commenti";
							case "TRAD_INTRA":
								return "Strategia Operativa";
						}
					}
				}
				return null;
			}
		}

		#endregion
	}
}
