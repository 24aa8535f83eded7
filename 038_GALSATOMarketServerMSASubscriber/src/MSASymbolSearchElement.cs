/*
 * Holds one symbol search term with its comparison operator and the logical operator that joins it
 * to the previous term, and renders it against the field name supplied by MSASymbolSearchCriteria.
 * Operator text comes from MTProtocol.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSASymbolSearchElement.
	/// </summary>
	public class MSASymbolSearchElement
	{
		GALSATO.MarketServer.Core.enumLogicalSearchOperator m_LogicalOperator = GALSATO.MarketServer.Core.enumLogicalSearchOperator.OR;
		GALSATO.MarketServer.Core.enumSearchOperator m_SearchOperator = GALSATO.MarketServer.Core.enumSearchOperator.CONTAINS;
		string m_strSearchWord = "";

		public MSASymbolSearchElement( string strSearchWord, GALSATO.MarketServer.Core.enumLogicalSearchOperator LogicalOperator, GALSATO.MarketServer.Core.enumSearchOperator SearchOperator )
		{
			m_strSearchWord = strSearchWord;
			m_LogicalOperator = LogicalOperator;
			m_SearchOperator = SearchOperator;
		}

		/// <summary>
		/// For a first term, NOT or NAND give "!(" and other operators give "("; later terms start
		/// with the logical operator's text. E.g. "ABC" with field "(SECTYPE)" and EQUAL, as a
		/// first OR term, gives "((SECTYPE) " + EQUAL text + " ABC)". The word is inserted as
		/// given, with no quoting.
		/// </summary>
		public string BuildSearchQuery( string strField, bool fStartOfExpression )
		{
			string strBuild = "";
			if( fStartOfExpression )
			{
				if( 
					(m_LogicalOperator == GALSATO.MarketServer.Core.enumLogicalSearchOperator.NOT) ||
					(m_LogicalOperator == GALSATO.MarketServer.Core.enumLogicalSearchOperator.NAND) 
					)
				{
					strBuild = "!(";
				}
				else
				{
					strBuild = "(";
				}
			}
			else
			{
				strBuild = GALSATO.MarketServer.Core.MTProtocol.enum2string_LogicalSearchOperator( m_LogicalOperator ) + "(";
			}

			strBuild = strBuild + strField + " " + MTProtocol.enum2string_SearchOperator( m_SearchOperator ) + " " + m_strSearchWord + ")";

			return strBuild;
		}
		//
		// Properties
		//
		/// <summary>
		/// LogicalOperator.
		/// </summary>
		public GALSATO.MarketServer.Core.enumLogicalSearchOperator LogicalOperator
		{
			get { return m_LogicalOperator; }
			set { m_LogicalOperator = value; }
		}

		public GALSATO.MarketServer.Core.enumSearchOperator SearchOperator
		{
			get { return m_SearchOperator; }
			set { m_SearchOperator = value; }
		}

		public string SearchWord
		{
			get { return m_strSearchWord; }
			set { m_strSearchWord = value; }
		}


	}
}
