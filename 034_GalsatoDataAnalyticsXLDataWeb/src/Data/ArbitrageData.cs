/*
 * Data holder registered for COM under a fixed ProgId and GUID, with no generated class interface,
 * so COM clients reach it only through IArbitrageData. It carries an instrument's identifiers, an
 * array of quotation entries and a flag telling whether any data was found. Every member is a
 * read-write property over its own backing field.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsato.DataAnalyticsXL.Data.Web.Data
{
	[ProgId("ArbitrageData")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1C7E43C9-FFD2-469C-87DD-323FFB6E8D11")]
	[ComVisible(true)]
	public class ArbitrageData : IArbitrageData
	{
		/// <summary>
		/// Nothing here keeps this flag in step with QuoteData, so whoever fills the object sets
		/// both.
		/// </summary>
		private bool hasData;

		/// <summary>
		/// Get hasData.
		/// </summary>
		[ComVisible(true)]
		public bool HasData
		{
			get { return hasData; }
			set { hasData = value; }
		}

		private string isin;

		/// <summary>
		/// Get isin.
		/// </summary>
		[ComVisible(true)]
		public string Isin
		{
			get { return isin; }
			set { isin = value; }
		}

		private string name;

		/// <summary>
		/// Get name.
		/// </summary>
		[ComVisible(true)]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private string type;

		/// <summary>
		/// Get type.
		/// </summary>
		[ComVisible(true)]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		private string wkn;

		/// <summary>
		/// Get Wkn.
		/// </summary>
		[ComVisible(true)]
		public string Wkn
		{
			get { return wkn; }
			set { wkn = value; }
		}

		/// <summary>
		/// Starts null, so a client must check it before indexing.
		/// </summary>
		private IQuotationData[] quoteData = null;

		/// <summary>
		/// Get quote data.
		/// </summary>
		[ComVisible(true)]
		public IQuotationData[] QuoteData
		{
			get { return quoteData; }
			set { quoteData = value; }
		}
	}
}
