using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable, DebuggerStepThrough]
	[DesignerCategory("code")]
	public class MSC_BasicQuoteSearchElement : IFinderElement
	{
		public string typeName { get; set; }
		public InstrumentData instrumentdata { get; set; }
		public QuoteData quotedata { get; set; }
		public MSC_BasicQuoteSearchElementUnderlying underlying { get; set; }

		public string Instrument {
			get {
				if(this.quotedata != null) {
					return this.quotedata.vwdcode;
				}
				return string.Empty;
			}
		}

		public string QuickSearchInstrumentdataType { get { return this.instrumentdata.type; } }
	}

	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true)]
	public class MSC_BasicQuoteSearchElementUnderlying
	{
		[XmlAttribute(DataType = "IDREF")]
		public string idref { get; set; }
	}
}
