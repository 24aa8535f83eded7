using System;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GIS_IpoInstruments : BlockListType, IFinder {
        
        private IpoInstrument[] elementField;
        
        [System.Xml.Serialization.XmlElementAttribute("element")]
        public IpoInstrument[] element {
            get {
                return this.elementField;
            }
            set {
                this.elementField = value;
            }
        }

	    [XmlIgnore]
		public IFinderElement[] Elements
		{
			get
			{
				if (element == null)
				{
					return new IFinderElement[0];
				}

				IFinderElement[] ret = new IFinderElement[element.Length];
				for (int i = 0; i < element.Length; i++)
				{
					ret[i] = element[i];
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
    }

}
