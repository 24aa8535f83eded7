/*
 * One symbol search criterion: an ordered list of search elements all tested against the same
 * field, plus the logical operator that links this criterion to the one before it.
 * BuildSearchQuery wraps the elements' expressions in one bracket and treats its own first element
 * as the start of a sub-expression, just as MSASymbolSearch treats its first criterion.
 */
using System;

using GALSATO.MarketServer.Core;  // Where LogicalSearchOperator enum lives

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSASymbolSearchCriteria.
	/// </summary>
	public class MSASymbolSearchCriteria
	{
		string m_strSearchField;
		GALSATO.MarketServer.Core.enumLogicalSearchOperator m_LogicalOperator = GALSATO.MarketServer.Core.enumLogicalSearchOperator.OR;
		GALSATO.MarketServer.Core.MSLinkedList m_listSearchElements = new GALSATO.MarketServer.Core.MSLinkedList();

		public MSASymbolSearchCriteria( string strSearchField )
		{
			m_strSearchField = strSearchField;
		}

		public bool AddSearchElement ( MSASymbolSearchElement msaNewElement )
		{
			m_listSearchElements.Append( msaNewElement );
			return true;
		}

		public bool RemoveSearchElement ( MSASymbolSearchElement msaRemoveElement )
		{
			if ( m_listSearchElements.Contains( msaRemoveElement ) )
			{
				m_listSearchElements.Remove( msaRemoveElement );
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns false if msaPrevElement is absent; otherwise inserts the new element at
		/// msaPrevElement's index.
		/// </summary>
		public bool InsertSearchElement ( MSASymbolSearchElement msaPrevElement, MSASymbolSearchElement msaNewElement )
		{
			if ( !m_listSearchElements.Contains( msaPrevElement ) )
			{ return false;}

			int n = m_listSearchElements.IndexOf( msaPrevElement );
			m_listSearchElements.Insert( n, msaNewElement );
			return true;
		}

		public int Count
		{
			get { return m_listSearchElements.Count; }
		}

		public string SearchField
		{
			get { return m_strSearchField; }
		}

		public GALSATO.MarketServer.Core.enumLogicalSearchOperator LogicalOperator
		{
			get { return m_LogicalOperator; }
			set { m_LogicalOperator = value;}
		}

		//
		// Construct search query
		//
		public string BuildSearchQuery( bool fStartOfExpression )
		{
			string strBuild = "";
			// At the start of an expression only NOT or NAND show, as "!("; later criteria begin
			// with their operator's MTProtocol text.
			if( fStartOfExpression )
			{
				// Precede query with ! if an overall NOT applies.
				if( m_LogicalOperator == GALSATO.MarketServer.Core.enumLogicalSearchOperator.NOT |
					m_LogicalOperator == GALSATO.MarketServer.Core.enumLogicalSearchOperator.NAND )
				{
					// Negated
					strBuild = "!(";
				}
				else
				{
					// Normal, not negated
					strBuild = "(";
				}
			}
			else
			{
				strBuild = GALSATO.MarketServer.Core.MTProtocol.enum2string_LogicalSearchOperator( m_LogicalOperator ) + "(";
			}
			bool fFirstElement = true;
			foreach( MSASymbolSearchElement msaElem in m_listSearchElements )
			{
				strBuild += msaElem.BuildSearchQuery( m_strSearchField, fFirstElement );
				fFirstElement = false;
			}
			// Always closes with ") ", so an empty criterion renders as "() " or "!() " at the
			// start of an expression.
			strBuild += ") ";

			return strBuild;
		}
	}
}
