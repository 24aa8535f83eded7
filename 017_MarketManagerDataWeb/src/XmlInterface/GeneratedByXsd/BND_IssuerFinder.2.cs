using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BND_IssuerFinder : BlockListType, IFinder, IFinderWithMetadata {
        
        private BndIssuerRating[] issuerRatingField;
        
        private FinderTypedMetaList[] metadataField;
        
        [System.Xml.Serialization.XmlElementAttribute("issuerRating")]
        public BndIssuerRating[] issuerRating {
            get {
                return this.issuerRatingField;
            }
            set {
                this.issuerRatingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("metadata")]
        public FinderTypedMetaList[] metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }

		[XmlIgnore]
		public IFinderElement[] Elements
		{
			get
			{
				IFinderElement[] ret = null;
				if (issuerRatingField == null)
				{
					ret = new IFinderElement[0];
				}
				else
				{
					ret = new IFinderElement[issuerRatingField.Length];
					for (int i = 0; i < issuerRatingField.Length; i++)
					{
						ret[i] = issuerRatingField[i];
					}
				}

				return ret;
			}
		}

		public int Total
		{
			get
			{
				int result = 0;
				if (Int32.TryParse(this.total, out result))
				{
					return result;
				}

				return -1;
			}
		}

		public FinderTypedMetaList[] Metadata
		{
			get { return this.metadata; }
		}
    }
}
