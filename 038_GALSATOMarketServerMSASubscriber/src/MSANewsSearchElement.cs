/*
 * Holds one news search term with its comparison operator and the logical operator that joins it
 * to the term before it, and renders it as a bracketed expression over a field name the caller
 * supplies. Operator text comes from the Subscriber Utility converters, not from MTProtocol as in
 * the symbol search element.
 */
namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSANewsSearchElement.
	/// </summary>
	public class MSANewsSearchElement
	{
		/// <summary>
		/// OR and CONTAINS are only defaults; the one constructor overwrites all three fields.
		/// </summary>
		GALSATO.MarketServer.Core.enumLogicalSearchOperator m_LogicalOperator = GALSATO.MarketServer.Core.enumLogicalSearchOperator.OR;
		GALSATO.MarketServer.Core.enumSearchOperator m_SearchOperator = GALSATO.MarketServer.Core.enumSearchOperator.CONTAINS;
		string m_strSearchWord = "";

		public MSANewsSearchElement( string strSearchWord, GALSATO.MarketServer.Core.enumLogicalSearchOperator logicalOperator, GALSATO.MarketServer.Core.enumSearchOperator searchOperator )
		{
			m_strSearchWord = strSearchWord;
			m_LogicalOperator = logicalOperator;
			m_SearchOperator = searchOperator;
		}

		/// <summary>
		/// When fStartOfExpression is true, the logical operator is not written as a joiner: NOT or
		/// NAND give a leading "!(" and any other value gives "(". Otherwise the operator's text
		/// comes first, e.g. "gold" with CONTAINS as a later term gives the logical text + "(" +
		/// field + " " + contains text + " gold)".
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
				strBuild = GALSATO.MarketServer.Subscriber.Utility.enum2strSearchLogicalOperator( m_LogicalOperator ) + "(";
			}

			strBuild = strBuild + strField + " " + GALSATO.MarketServer.Subscriber.Utility.enum2strSearchOperator( m_SearchOperator ) + " " + m_strSearchWord + ")";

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


	}//end class
} //end namespace
