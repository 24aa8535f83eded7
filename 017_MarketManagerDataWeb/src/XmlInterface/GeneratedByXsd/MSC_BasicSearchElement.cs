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
	public class MSC_BasicSearchElement
	{
		public string typeName { get; set; }
		public InstrumentData instrumentdata { get; set; }
		public QuoteData referenceQuotedata { get; set; }

		[XmlElement("quotedata")]
		public QuoteData[] quotedata { get; set; }
		public MSC_BasicSearchElementUnderlying underlying { get; set; }
	}

	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable]
	[DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true)]
	public class MSC_BasicSearchElementUnderlying
	{
		[XmlAttribute(DataType = "IDREF")]
		public string idref { get; set; }
	}
}
