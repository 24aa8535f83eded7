/*
 * Collects symbol search criteria in order and renders them as query text. SearchString joins each
 * criterion's expression, and QueryAsText wraps that with the result limit and the requested
 * fields. An optional security list is turned into an extra criterion on (SECTYPE) only while the
 * string is built: it is appended after the user's criteria and removed again, so after a build
 * the stored list holds only added criteria.
 */
using System;
using GALSATO.MarketServer.Core;


namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSASymbolSearch.
	/// </summary>
	public class MSASymbolSearch
	{
		string m_strSecurityList;  // List of securities to look up
		string m_strReturnFieldList;
		/// <summary>
		/// -1 is the default limit and is written as max[-1] unless changed.
		/// </summary>
		int m_nMaxResults = -1;
		GALSATO.MarketServer.Core.MSLinkedList m_listSearchCriteria = new GALSATO.MarketServer.Core.MSLinkedList();
		string m_strName = "NewsSearch";

		public MSASymbolSearch( string strName )
		{
			m_strName = strName;
		}

		#region MSASymbolSearchCriteria
		public bool AddSearchCriteria ( MSASymbolSearchCriteria msaNewCriteria )
		{
			m_listSearchCriteria.Append( msaNewCriteria );
			return true;
		}

		public bool RemoveSearchCriteria ( MSASymbolSearchCriteria msaRemoveCriteria )
		{
			if ( m_listSearchCriteria.Contains( msaRemoveCriteria ) )
			{
				m_listSearchCriteria.Remove( msaRemoveCriteria );
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns false when msaPrevCriteria is not in the list; otherwise the new criterion is
		/// inserted at the index where msaPrevCriteria was found.
		/// </summary>
		public bool InsertSearchCriteria ( MSASymbolSearchCriteria msaPrevCriteria, MSASymbolSearchCriteria msaNewCriteria )
		{
			if ( !m_listSearchCriteria.Contains( msaPrevCriteria ) )
			{
				return false;
			}
			else
			{
				int n = m_listSearchCriteria.IndexOf( msaPrevCriteria );
				m_listSearchCriteria.Insert( n, msaNewCriteria );
				return true;
			}
		}
		#endregion//MSASymbolSearchCriteria

		#region Properties

		public string QueryAsText
		{
			get
			{
				return BuildSearchQuery();
			}
		}

		public string SearchString
		{
			get
			{
				return BuildSearchString();
			}
		}

		#endregion//Properties

		#region Private methods
		private string BuildSearchQuery()
		{
			string strSearchString;
			// A null ReturnFieldList formats as empty, giving e.g. "max[-1] resultfields[]
			// query[...]".
			strSearchString = string.Format( "max[{0}] resultfields[{1}] ", this.m_nMaxResults, this.ReturnFieldList );
			strSearchString = strSearchString + "query[" + BuildSearchString() + "]";
			return strSearchString;
		}

		private string BuildSearchString()
		{
			string strSearchString = "";

			// Handle the SECLIST string as a special case
			MSASymbolSearchCriteria msaSecList = new MSASymbolSearchCriteria( "(SECTYPE)" );
			// Each item of the split list becomes an EQUAL element joined by OR, and the whole
			// group joins the preceding criteria with AND.
			if( m_strSecurityList != null && m_strSecurityList.Length > 0 )
			{
				// Handle sec list here
				string [] eleSecList = m_strSecurityList.Split( MTProtocol.VMT_SEARCH_LIST_SEPARATORS );
				foreach( string sec in eleSecList )
				{
					MSASymbolSearchElement msaSearch = new MSASymbolSearchElement( sec, enumLogicalSearchOperator.OR, enumSearchOperator.EQUAL );
					msaSearch.LogicalOperator = enumLogicalSearchOperator.OR;
					msaSecList.AddSearchElement( msaSearch );
				}
			
				if( msaSecList.Count > 0 )
				{
					msaSecList.LogicalOperator = enumLogicalSearchOperator.AND;
					m_listSearchCriteria.Append( msaSecList );
				}
			}
			// Only the first criterion is built as the start of the expression, so its logical
			// operator counts only as NOT or NAND. If the security list is the only criterion, its
			// AND is not written.
			bool fStartNewExpression = true;
			foreach( MSASymbolSearchCriteria msaCriterium in m_listSearchCriteria )
			{
				string strExpression = msaCriterium.BuildSearchQuery( fStartNewExpression );
				strSearchString += strExpression;
				fStartNewExpression = false;
			}
			// Removes the temporary criterion so that repeated builds do not add it twice.
			if( msaSecList.Count > 0 )
			{
				m_listSearchCriteria.Remove( msaSecList );
			}
			return strSearchString;
		}

		#endregion


		public int MaxResults
		{
			get { return m_nMaxResults; }
			set { m_nMaxResults = value; }
		}

		public int CriteriaCount
		{
			get { return m_listSearchCriteria.Count; }
		}

		public string ReturnFieldList
		{
			get { return m_strReturnFieldList; }
			set { m_strReturnFieldList = value; }
		}

		#region Security List
		/// <summary>
		/// SecurityList.
		/// </summary>
		public string SecurityList
		{
			get { return m_strSecurityList; }
			set { m_strSecurityList = value; }
		}
		#endregion

	}
}
