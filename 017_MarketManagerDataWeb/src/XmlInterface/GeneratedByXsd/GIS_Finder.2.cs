using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GIS_Finder : BlockListType, IFinder, IFinderWithMetadata {
        
        private GISFinderElement[] elementField;
        
        private FinderTypedMetaList[] metadataField;
        
        [System.Xml.Serialization.XmlElementAttribute("element")]
        public GISFinderElement[] element {
            get {
                return this.elementField;
            }
            set {
                this.elementField = value;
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
				if (element == null)
				{
					ret = new IFinderElement[0];
				}
				else
				{
					ret = new IFinderElement[element.Length];
					for (int i = 0; i < element.Length; i++)
					{
						ret[i] = element[i];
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
