/*
 * Carries one symbol search hit: a symbol, an ISIN, a name and a numeric security type. These are
 * set only by the constructor and then read through getter-only properties.
 */
namespace MarketManager.BaseTypes
{
	/// <summary>
	/// Summary description for SymbolSearchResult.
	/// </summary>
	public class SymbolSearchResult
	{
		private string strSymbol = "";
		private string strISIN = "";
		private string strNameLang = "";
		private int securityType = -1;

		public SymbolSearchResult(string symbol,  string isin, string name, int secType)
		{
			strSymbol = symbol;
			strISIN = isin;
			strNameLang = name;
			securityType = secType;
		}

		#region Properties
		public string Symbol
		{
			get{return strSymbol;}
		}
		public string ISIN
		{
			get{return strISIN;}
		}
		public string Name
		{
			get{return strNameLang;}
		}
		 
		public int SecurityType
		{
            get { return securityType; }
		}
		#endregion
	}
}
