/*
 * Wraps a page message, copying body fields 24, 214 and 219 into PDL, Title and Name; the
 * constructor that copies a MarketTalk parses at once.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSAPageUpdate.
	/// </summary>
	public class MSAPageUpdate : GALSATO.MarketServer.Core.MarketTalk
	{
		string m_strPDL;
		string m_strTitle;
		string m_strName;

		public MSAPageUpdate()
		{

		}

		public MSAPageUpdate ( GALSATO.MarketServer.Core.MarketTalk msUpdate) : base( msUpdate )
		{
			this.PreParseMessageFields();
		}

		/// <summary>
		/// GetField is called here without a fallback value, and the parse reports success
		/// unconditionally.
		/// </summary>
		public override bool PreParseMessageFields()
		{
			m_strPDL = this.Body.GetField( 24 );
			m_strTitle = this.Body.GetField( 214 );
			m_strName = this.Body.GetField( 219 );		
			return true;
		}
		//Properties
		/// <summary>
		/// PDL.
		/// </summary>
		public string PDL
		{
			get { return m_strPDL; }
			set { m_strPDL = value; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}
	}
}
