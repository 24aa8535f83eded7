using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
	[GeneratedCode("xsd", "4.6.1055.0"), Serializable, DebuggerStepThrough, DesignerCategory("code")]
	public class InstrumentDateItem : IFinderElement
	{
		private static int counter = 0;
		private object syncObject = new object();
		private string instrument;

		public InstrumentData instrumentdata { get; set; }
		public QuoteData quotedata { get; set; }
		public string title { get; set; }
		[XmlElement(DataType = "date")]
		public DateTime date { get; set; }

		#region IFinderElement Members

		[XmlIgnore()]
		public string Instrument {
			get {
				lock(this.syncObject) {
					if(String.IsNullOrEmpty(this.instrument)) {
						if(counter == Int32.MaxValue) {
							counter = 0;
						}
						this.instrument = (++counter).ToString() + ".COMPANYDATE.MMF";
					}
					return this.instrument;
				}
			}
		}

		public string UnderlyingGalsatoCode {
			get {
				if(this.quotedata != null) {
					return this.quotedata.vwdcode;
				} else {
					return String.Empty;
				}
			}
		}

		public string Isin {
			get {
				if(this.instrumentdata != null) {
					return this.instrumentdata.isin;
				} else {
					return String.Empty;
				}
			}
		}

		public string Wkn {
			get {
				if(this.instrumentdata != null) {
					return this.instrumentdata.wkn;
				} else {
					return String.Empty;
				}
			}
		}

		public string CompanyName {
			get {
				if(this.instrumentdata != null) {
					return this.instrumentdata.name;
				} else {
					return String.Empty;
				}
			}
		}

		#endregion
	}
}
