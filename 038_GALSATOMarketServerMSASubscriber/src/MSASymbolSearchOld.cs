/*
 * Plain holder for a ready-made query string, a return field list and a result limit, all set
 * through the constructor and changeable through properties; unlike MSASymbolSearch it builds no
 * query text from criteria.
 */
namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSASymbolSearchOld.
	/// </summary>
	public class MSASymbolSearchOld
	{
		string m_strQuery;
		string m_strReturnFieldList;
		int    m_nMaxResults;

		public MSASymbolSearchOld( string strQuery, string strReturnFieldList, int nMaxResults )
		{
			this.Query = strQuery;
			this.ReturnFieldList = strReturnFieldList;
			this.MaxResults = nMaxResults; 
		}
		//Properties
		/// <summary>
		/// Query.
		/// </summary>
		public string Query
		{
			get { return m_strQuery; }
			set { m_strQuery = value; }
		}

		public string ReturnFieldList
		{
			get { return m_strReturnFieldList; }
			set { m_strReturnFieldList = value; }
		}

		public int MaxResults
		{
			get { return m_nMaxResults; }
			set { m_nMaxResults = value; }
		}

	}
}
