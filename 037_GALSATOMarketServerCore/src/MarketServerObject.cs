namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerObject.
	/// </summary>
	public class MarketServerObject
	{
		private string m_strName = "MarketserverObject";
		/// <summary>
		/// Prepended to the name to form QualifiedName; it is write-only and stays empty until set.
		/// </summary>
		private string m_strQualifyPrefix = "";	// Qualifier (galsato://, galsato+ssl://)

		public MarketServerObject() 
		{
		}

		public string QualifiedName
		{
			get { return m_strQualifyPrefix + m_strName; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string QualifyPrefix
		{
			set { m_strQualifyPrefix = value; }	// For setting the protocol (galsato://, galsato+ssl://)
		}
	}
}
