/*
 * Holds a user name and password pair; the public fields and the User and Password properties read
 * and write the same two strings, which start empty.
 */
namespace GALSATO.MarketServer.Core
{
	#region Misc constructs 
	public class MarketServerCredentials
	{
		// just a container for user name and password
		public string m_strUser = "";
		public string m_strPassword = "";

		public MarketServerCredentials(string strUser, string strPassword)
		{
			this.m_strUser = strUser ;
			this.m_strPassword = strPassword;
		}

		public MarketServerCredentials()
		{
		}

		public string User
		{
			get { return this.m_strUser; }
			set { this.m_strUser = value; }
		}

		public string Password
		{
			get { return this.m_strPassword; }
			set { this.m_strPassword = value; }
		}
	}
	#endregion
}
