using System;
using System.Runtime.InteropServices;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
	/// <summary>
	/// Get Quote Information
	/// </summary>
	[Guid("ED772A70-9FDB-497A-8D51-152D30B0D3BA")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class QuoteInfoData : IQuotationData
	{
		/// <summary>
		/// Gets currency.
		/// </summary>		
		[ComVisible(true)]
		public string Currency { get; private set; }

		/// <summary>
		/// Gets name of market.
		/// </summary>
		[ComVisible(true)]
		public string MarketName { get; private set; }

		/// <summary>
		/// Gets code of market.
		/// </summary>
		[ComVisible(true)]
		public string MarketCode { get; private set; }

		/// <summary>
		/// Gets instrument code.
		/// </summary>
		[ComVisible(true)]
		public string GalsatoCode { get; private set; }

		/// <summary>
		/// Constructor of <see cref="QuoteInfoData"/>.
		/// </summary>
		/// <param name="quoteData">current quote information response.</param>
		public QuoteInfoData(QuoteData quoteData)
		{
			// Copies the four fields once at construction. Private setters keep the object
			// read-only afterwards. A null quoteData throws a NullReferenceException here.
			Currency = quoteData.currencyIso;
			MarketName = quoteData.marketName;
			MarketCode = quoteData.marketGalsato;
			// GalsatoCode is taken from the vwdcode field of the response.
			GalsatoCode = quoteData.vwdcode;
		}
	}
}
