namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;

	/// <remarks/>
	[GeneratedCode("xsd", "4.6.1055.0")]
	[Serializable, DebuggerStepThrough, DesignerCategory("code")]
	public class AlternativeInstrument
	{
		public InstrumentData instrumentdata { get; set; }
		public float weight { get; set; }
	}
}
